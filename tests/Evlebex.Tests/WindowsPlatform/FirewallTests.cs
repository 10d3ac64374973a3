using System.Runtime.InteropServices;
using Evlebex.Windows.Platform.Firewall;

namespace Evlebex.Tests.WindowsPlatform;

public sealed class FirewallTests
{
    private const string Program = @"C:\Program Files\Evlebex\Evlebex.exe";
    private const ushort Port = 52801;

    /// <summary>
    /// The defaults describe an enabled inbound TCP allow rule for the program, on every port, in
    /// the Private profile.
    /// </summary>
    private static FirewallRule Rule(bool allow = true, FirewallProfiles profiles = FirewallProfiles.Private,
        string application = Program, string ports = "*", int protocol = 6, bool inbound = true, string service = "") =>
        new("rule", true, inbound, allow, application, service, profiles, protocol, ports);

    private static FirewallStatus Evaluate(FirewallProfiles active, IEnumerable<FirewallRule> rules,
        FirewallProfileSettings? privateSettings = null, ushort? port = Port)
    {
        // Only Private gets settings, and only when they are given; other profiles have none in
        // the snapshot.
        var profiles = new Dictionary<FirewallProfiles, FirewallProfileSettings>();
        if (privateSettings is not null) profiles[FirewallProfiles.Private] = privateSettings;
        var reader = new FirewallStatusReader(Program, () => new FirewallPolicySnapshot(active, profiles, rules.ToList()));
        return reader.ReadAsync(port).GetAwaiter().GetResult();
    }

    [Fact]
    public void AProgramAllowRuleOnTheActiveProfileLetsTheListenerThrough()
    {
        var status = Evaluate(FirewallProfiles.Private, [Rule()]);
        Assert.Equal(new FirewallStatus(FirewallVerdict.Allowed, FirewallProfiles.Private, true, true, false), status);
        Assert.False(status.IsPublicNetwork);
    }

    [Fact]
    public void ABlockRuleWinsOverAnAllowRule()
    {
        // A matching block rule decides the verdict even when a matching allow rule is also
        // present.
        var status = Evaluate(FirewallProfiles.Private, [Rule(), Rule(allow: false)]);
        Assert.Equal((FirewallVerdict.NotAllowed, true), (status.Verdict, status.HasBlockRule));
    }

    [Fact]
    public void EveryActiveProfileMustLetItThrough()
    {
        // The rule covers only Private, so having Public active as well makes the check fail.
        var status = Evaluate(FirewallProfiles.Private | FirewallProfiles.Public, [Rule()]);
        Assert.Equal(FirewallVerdict.NotAllowed, status.Verdict);
        Assert.True(status.IsPublicNetwork);
    }

    [Theory]
    [InlineData(false, false, false, true)]   // a disabled profile blocks nothing
    [InlineData(true, true, false, false)]    // block-all overrides the allow rule
    [InlineData(true, false, true, true)]     // default inbound allow needs no rule
    public void ProfileSettingsOverrideOrStandInForRules(bool enabled, bool blockAll, bool defaultAllow, bool allowed)
    {
        // With block-all, the matching allow rule is present so it can be overridden. Otherwise
        // only another program's rule exists, and the profile settings alone decide.
        var rules = blockAll ? new[] { Rule() } : [Rule(application: @"C:\Other.exe")];
        var status = Evaluate(FirewallProfiles.Private, rules, new FirewallProfileSettings(enabled, blockAll, defaultAllow));
        Assert.Equal(allowed ? FirewallVerdict.Allowed : FirewallVerdict.NotAllowed, status.Verdict);
    }

    [Theory]
    [InlineData("52800-52810", 52801, FirewallVerdict.Allowed)]
    [InlineData("80,443", 52801, FirewallVerdict.NotAllowed)]
    [InlineData("*", 52801, FirewallVerdict.NotAllowed)]          // a program-less all-ports rule never decides
    [InlineData("52800-52810", null, FirewallVerdict.NotAllowed)]
    public void ProgramLessRulesApplyOnlyToTheirListedPorts(string ports, int? port, FirewallVerdict verdict)
    {
        // An empty application makes this a port rule; with no listening port, it cannot match.
        var status = Evaluate(FirewallProfiles.Private, [Rule(application: "", ports: ports)], port: (ushort?)port);
        Assert.Equal(verdict, status.Verdict);
    }

    [Theory]
    [InlineData(17, "", true, false)]     // UDP
    [InlineData(6, "svc", true, false)]   // a service rule
    [InlineData(6, "", false, false)]     // outbound
    [InlineData(256, "", true, true)]     // any protocol covers TCP
    public void OnlyInboundTcpProgramRulesCount(int protocol, string service, bool inbound, bool allowed)
    {
        var status = Evaluate(FirewallProfiles.Private, [Rule(protocol: protocol, service: service, inbound: inbound)]);
        Assert.Equal(allowed ? FirewallVerdict.Allowed : FirewallVerdict.NotAllowed, status.Verdict);
    }

    /// <summary>
    /// Null, or '*' with spaces around it, means all ports, and lists may contain spaces. Ranges
    /// include both ends, while a reversed range, a signed number or a name matches nothing.
    /// </summary>
    [Theory]
    [InlineData(null, 7, true)]
    [InlineData(" * ", 7, true)]
    [InlineData("80, 52801", 52801, true)]
    [InlineData("52800-52802", 52802, true)]
    [InlineData("90-80", 85, false)]
    [InlineData("-5,Rpc,+5", 5, false)]
    public void PortListsMatchNumbersAndRanges(string? ports, int port, bool included) =>
        Assert.Equal(included, FirewallPolicyEvaluator.PortsInclude(ports, (ushort)port));

    [Fact]
    public async Task NoActiveProfileOrAnUnreadablePolicyCannotTell()
    {
        // No active profile gives CannotTell, even with a matching allow rule.
        Assert.Equal(FirewallVerdict.CannotTell, Evaluate(FirewallProfiles.None, [Rule()]).Verdict);

        // A COM failure while reading the policy is reported with its HRESULT instead of being
        // thrown.
        var reader = new FirewallStatusReader(Program, () => throw new COMException("no policy", unchecked((int)0x80070005)));
        var status = await reader.ReadAsync(Port);
        Assert.Equal((FirewallVerdict.CannotTell, unchecked((int)0x80070005)), (status.Verdict, status.ErrorCode));
    }
}
