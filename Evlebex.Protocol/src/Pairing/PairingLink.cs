using System.Globalization;
using System.Linq;
using Evlebex.Protocol.Addressing;

namespace Evlebex.Protocol.Pairing;

/// <summary>
/// Version is set only for UnsupportedVersion and carries the number the link asked for.
/// </summary>
public readonly record struct PairingLinkError(PairingLinkErrorKind Kind, long Version = 0);

/// <summary>The pairing link a computer shows once as a copyable URL and an identical QR code.</summary>
public sealed class PairingPayload : IEquatable<PairingPayload>
{
    public const int MaxHosts = ProtocolInfo.MaxQrHosts;

    private readonly byte[] _computerKey;
    private readonly byte[] _secret;

    public PairingPayload(ReadOnlySpan<byte> computerKey, ReadOnlySpan<byte> secret, IEnumerable<string> hosts, ushort port, string computerName)
    {
        ArgumentNullException.ThrowIfNull(hosts);
        ArgumentNullException.ThrowIfNull(computerName);
        // The key and secret spans are copied into private arrays, so later changes to the
        // caller's buffers do not reach the payload.
        _computerKey = computerKey.ToArray();
        _secret = secret.ToArray();
        Hosts = hosts.ToArray();
        Port = port;
        ComputerName = computerName;
    }

    public ReadOnlyMemory<byte> ComputerKey => _computerKey;
    public ReadOnlyMemory<byte> Secret => _secret;
    public IReadOnlyList<string> Hosts { get; }
    public ushort Port { get; }
    public string ComputerName { get; }

    public string ComputerId => ProtocolInfo.Fingerprint(_computerKey);

    public string ToLink()
    {
        var hosts = string.Join(',', Hosts.Select(PercentEncoding.Encode));
        var port = Port.ToString(CultureInfo.InvariantCulture);
        // The host list is comma-separated, matching the split in FilterHosts.
        return $"evlebex://pair?v=1&k={Base64Url.Encode(_computerKey)}&s={Base64Url.Encode(_secret)}&h={hosts}&p={port}&n={PercentEncoding.Encode(ComputerName)}";
    }

    public static bool TryParse(string text, out PairingPayload? payload, out PairingLinkError error, Func<ReadOnlyMemory<byte>, bool>? isUsablePublicKey = null)
    {
        ArgumentNullException.ThrowIfNull(text);
        payload = null;
        error = default;

        var query = ReadQuery(FoundationWhitespace.Trim(text));
        if (query == null)
        {
            error = new PairingLinkError(PairingLinkErrorKind.NotPairingLink);
            return false;
        }

        if (!query.TryGetValue("v", out var vText) || !long.TryParse(vText, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var version))
        {
            error = new PairingLinkError(PairingLinkErrorKind.Invalid);
            return false;
        }
        // Any version above 1 is reported as unsupported along with its number; zero or negative
        // versions fall through to Invalid below.
        if (version > 1)
        {
            error = new PairingLinkError(PairingLinkErrorKind.UnsupportedVersion, version);
            return false;
        }

        // Callers may pass their own key check; otherwise PublicKeyRules decides which X25519 keys
        // are usable.
        var usableKey = isUsablePublicKey ?? (key => PublicKeyRules.IsUsableX25519PublicKey(key.Span));
        // Checks run in order and stop at the first failure: a version of exactly 1, a decodable
        // and usable key, a 32-byte secret, and a port from 1 to 65535, so p=0 or p=70000 is
        // Invalid. Missing h or n parameters are allowed.
        if (version != 1 ||
            !query.TryGetValue("k", out var kText) || !Base64Url.TryDecode(kText, out var key) || !usableKey(key) ||
            !query.TryGetValue("s", out var sText) || !Base64Url.TryDecode(sText, out var secret) || secret.Length != 32 ||
            !query.TryGetValue("p", out var pText) || !ushort.TryParse(pText, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var port) || port < 1)
        {
            error = new PairingLinkError(PairingLinkErrorKind.Invalid);
            return false;
        }

        payload = new PairingPayload(
            key,
            secret,
            FilterHosts(query.GetValueOrDefault("h", "")),
            port,
            ProtocolInfo.SanitizeName(query.GetValueOrDefault("n", ""), ProtocolInfo.MaxComputerNameLength));
        return true;
    }

    public static IReadOnlyList<string> FilterHosts(string list)
    {
        ArgumentNullException.ThrowIfNull(list);
        var accepted = new List<string>();
        foreach (var raw in list.Split(',', StringSplitOptions.RemoveEmptyEntries))
        {
            // Entries that HostAddress.Parse rejects, or that are not allowed pairing hosts, are
            // skipped silently.
            var host = HostAddress.Parse(raw);
            if (host is { IsAllowedPairingHost: true })
            {
                var canonical = host.ToString();
                if (!accepted.Contains(canonical))
                {
                    accepted.Add(canonical);
                }
                // The cap counts distinct accepted hosts, so duplicates do not use up the MaxHosts
                // slots.
                if (accepted.Count == MaxHosts)
                {
                    break;
                }
            }
        }
        return accepted;
    }

    public bool Equals(PairingPayload? other) =>
        other is not null &&
        _computerKey.AsSpan().SequenceEqual(other._computerKey) &&
        _secret.AsSpan().SequenceEqual(other._secret) &&
        Hosts.SequenceEqual(other.Hosts) &&
        Port == other.Port &&
        string.Equals(ComputerName, other.ComputerName, StringComparison.Ordinal);

    public override bool Equals(object? obj) => Equals(obj as PairingPayload);

    /// <summary>
    /// The hash uses only the port, the name and the host count, all of which Equals compares, so
    /// equal payloads hash alike.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(Port, ComputerName, Hosts.Count);

    public override string ToString() => $"PairingPayload (computer {ComputerId}, port {Port}, {Hosts.Count} hosts)";

    private static Dictionary<string, string>? ReadQuery(string link)
    {
        var scheme = link.IndexOf("://", StringComparison.Ordinal);
        // The scheme must be non-empty and equal "evlebex" in any letter case.
        if (scheme <= 0 || !link[..scheme].Equals("evlebex", StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }

        var rest = link[(scheme + 3)..];
        var fragment = rest.IndexOf('#', StringComparison.Ordinal);
        if (fragment >= 0)
        {
            rest = rest[..fragment];
        }

        // Well-formedness is judged on the whole link; if the check fails, keys, values and the
        // host are used without percent-decoding, and a null decode becomes an empty string.
        var wellFormed = PercentEncoding.IsWellFormed(link);
        string Decode(string raw) => wellFormed ? PercentEncoding.Decode(raw) ?? "" : raw;

        var questionMark = rest.IndexOf('?', StringComparison.Ordinal);
        var authority = questionMark < 0 ? rest : rest[..questionMark];
        var slash = authority.IndexOf('/', StringComparison.Ordinal);
        if (!IsPairHost(slash < 0 ? authority : authority[..slash], Decode))
        {
            return null;
        }

        var result = new Dictionary<string, string>(StringComparer.Ordinal);
        if (questionMark < 0)
        {
            return result;
        }
        foreach (var pair in rest[(questionMark + 1)..].Split('&'))
        {
            var equals = pair.IndexOf('=', StringComparison.Ordinal);
            // TryAdd keeps the first value when a key repeats, so "v=1&v=2" reads as version 1; a
            // pair without '=' gets an empty value.
            result.TryAdd(
                Decode(equals < 0 ? pair : pair[..equals]),
                equals < 0 ? "" : Decode(pair[(equals + 1)..]));
        }
        return result;
    }

    private static bool IsPairHost(string authority, Func<string, string> decode)
    {
        // Userinfo up to the last '@' is dropped, and a trailing all-digit port is stripped unless
        // the host is bracketed, so "pair:8080" matches but "pair:x" does not.
        var host = authority[(authority.LastIndexOf('@') + 1)..];
        var colon = host.LastIndexOf(':');
        if (colon >= 0 && !host.StartsWith('['))
        {
            if (!host[(colon + 1)..].All(c => c is >= '0' and <= '9'))
            {
                return false;
            }
            host = host[..colon];
        }
        return decode(host).Equals("pair", StringComparison.OrdinalIgnoreCase);
    }
}
