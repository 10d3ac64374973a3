using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;

namespace Evlebex.Windows.Platform.Firewall;

/// <summary>
/// Inbound policy for each profile in effect, plus the rules on the path between the network and us.
/// </summary>
/// <param name="ActiveProfiles">
/// Which of Domain, Private and Public apply to the connections being checked.
/// </param>
/// <param name="Profiles">
/// Settings per profile. A profile without an entry is treated as enabled with default settings.
/// </param>
/// <param name="Rules">
/// The rules to evaluate; direction and profile scoping are part of the evaluation rather than the data.
/// </param>
internal sealed record FirewallPolicySnapshot(
    FirewallProfiles ActiveProfiles,
    IReadOnlyDictionary<FirewallProfiles, FirewallProfileSettings> Profiles,
    IReadOnlyList<FirewallRule> Rules);

/// <summary>
/// Decides whether a specific executable on a specific port can reach us, from a policy snapshot.
/// Pure over its inputs: no COM, no registry, no allocation of OS handles.
/// </summary>
/// <remarks>
/// Block overrides allow, and a disabled profile blocks nothing. The connection is allowed only if
/// every active profile lets it through.
/// </remarks>
internal static class FirewallPolicyEvaluator
{
    private const int Tcp = 6;
    private const int AnyProtocol = 256;

    public static FirewallStatus Evaluate(FirewallPolicySnapshot policy, string executablePath, ushort? port)
    {
        ArgumentNullException.ThrowIfNull(policy);

        var program = Normalise(executablePath);

        // Fixed order keeps the iteration over single flags, ignoring any other bits in
        // ActiveProfiles.
        var active = new[] { FirewallProfiles.Domain, FirewallProfiles.Private, FirewallProfiles.Public }
            .Where(profile => policy.ActiveProfiles.HasFlag(profile))
            .ToList();

        // With no active profile nothing can be evaluated, so no settings or rules are reported as
        // involved.
        if (active.Count == 0)
            return new FirewallStatus(FirewallVerdict.CannotTell, FirewallProfiles.None,
                false, false, false, 0);

        var anyEnabled = false;
        var hasAllowRule = false;
        var hasBlockRule = false;
        var allAllowIt = true;

        foreach (var profile in active)
        {
            // A missing entry counts as enabled, with block-all off and default inbound deny.
            var settings = policy.Profiles.GetValueOrDefault(profile)
                ?? new FirewallProfileSettings(true, false, false);

            var applicable = policy.Rules
                .Where(rule => rule.Enabled && rule.Inbound && (rule.Profiles & profile) != 0 && Applies(rule, program, port))
                .ToList();

            var blocks = applicable.Any(rule => !rule.Allow);
            var allows = applicable.Any(rule => rule.Allow);

            anyEnabled |= settings.Enabled;
            hasBlockRule |= blocks;
            hasAllowRule |= allows;

            // A disabled profile lets everything through; otherwise block-all and any matching
            // block rule win over allows, and with no matching allow rule the profile's default
            // inbound action decides.
            var allowsIt = !settings.Enabled
                || !settings.BlockAllInbound && !blocks && (allows || settings.DefaultInboundAllow);

            // One profile refusing the connection makes the whole verdict NotAllowed, since every
            // active profile must let it through.
            allAllowIt &= allowsIt;
        }

        FirewallProfiles activeProfiles = active.Aggregate(FirewallProfiles.None, (all, profile) => all | profile);
        return new FirewallStatus(allAllowIt 
            ? FirewallVerdict.Allowed 
            : FirewallVerdict.NotAllowed, activeProfiles, anyEnabled, hasAllowRule,
            hasBlockRule, 0);
    }

    /// <summary>
    /// Whether a TCP rule applies to the program and port. Service rules are ignored, and a rule
    /// naming no program only applies when it names specific ports.
    /// </summary>
    private static bool Applies(FirewallRule rule, string program, ushort? port)
    {
        var tcp = rule.Protocol is Tcp or AnyProtocol;

        if (!tcp || !string.IsNullOrEmpty(rule.ServiceName))
            return false;

        if (!string.IsNullOrEmpty(rule.ApplicationName))
        {
            if (!string.Equals(Normalise(rule.ApplicationName), program, StringComparison.OrdinalIgnoreCase))
                return false;

            // With no port to check, a matching program rule applies whatever ports it lists.
            return port is not { } value || PortsInclude(rule.LocalPorts, value);
        }

        // A program-less rule covering all ports is skipped, so a broad port rule never decides on
        // its own; with no port given, such a rule never applies.
        if (port is { } number && !IsAllPorts(rule.LocalPorts))
            return PortsInclude(rule.LocalPorts, number);

        return false;
    }

    private static bool IsAllPorts([NotNullWhen(false)] string? localPorts) =>
        string.IsNullOrWhiteSpace(localPorts) || localPorts.Trim() == "*";

    internal static bool PortsInclude(string? localPorts, ushort port)
    {
        if (IsAllPorts(localPorts))
            return true;

        foreach (var entry in localPorts.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            // At most two parts, so "80-90" gives low 80 and high 90; a single number is a range
            // of one.
            var bounds = entry.Split('-', 2, StringSplitOptions.TrimEntries);

            // NumberStyles.None rejects signs and spaces, so malformed entries such as "-5" or
            // "Rpc" are skipped rather than matched.
            if (!int.TryParse(bounds[0], NumberStyles.None, CultureInfo.InvariantCulture, out var low))
                continue;

            var high = low;
            if (bounds.Length == 2 && !int.TryParse(bounds[1], NumberStyles.None, CultureInfo.InvariantCulture, out high))
                continue;

            // A reversed range like "90-80" never matches.
            if (port >= low && port <= high)
                return true;
        }

        return false;
    }

    private static string Normalise(string path)
    {
        try
        {
            return Path.GetFullPath(Environment.ExpandEnvironmentVariables(path.Trim()));
        }
        catch (Exception ex) when (ex is ArgumentException or NotSupportedException or PathTooLongException)
        {
            // An unresolvable path is compared as given, so it still matches a rule spelled the
            // same way.
            return path;
        }
    }
}
