namespace Evlebex.Protocol.Addressing;

using System.Globalization;
using System.Text;

/// <summary>The verdict for one entry in the "unicast address hints" setting.</summary>
public enum ManualAddressVerdict
{
    /// <summary>Parseable and in an accepted host form.</summary>
    Allowed,
    /// <summary>Parseable, but not an accepted local address.</summary>
    NotLocal,
    /// <summary>Not parseable at all.</summary>
    Invalid,
}

/// <summary>
/// Classification and parsing of user-entered peer addresses, for discovery
/// with no multicast at all. IPv4 must sit in RFC 1918 private or Tailscale
/// space, IPv6 in unique-local or link-local space. A well-formed host name is
/// told apart from unparseable text, though it is never accepted.
/// </summary>
public static class ManualAddress
{
    /// <summary>
    /// Classifies a single entry the way the settings screen shows it.
    /// </summary>
    public static ManualAddressVerdict GetVerdict(string text, ushort defaultPort)
    {
        ArgumentNullException.ThrowIfNull(text);
        if (!TryParseAddress(text, defaultPort, out string host, out ushort port))
        {
            return ManualAddressVerdict.Invalid;
        }
        // Bracketed hosts are literals only, and a bracketed IPv4 literal is not
        // legal in the first place.
        bool bracketed = FoundationWhitespace.Trim(text).StartsWith('[');
        // A bracketed host that is not a literal is invalid; only an unbracketed one may be judged
        // as a name.
        if (HostAddress.Parse(host) is not HostAddress address)
        {
            return bracketed ? ManualAddressVerdict.Invalid : GetNameVerdict(host);
        }
        if (bracketed && address.IsIPv4)
        {
            return ManualAddressVerdict.Invalid;
        }
        return (address.Zone is null ? address.Unmapped : address).IsAllowedPairingHost
            ? ManualAddressVerdict.Allowed
            : ManualAddressVerdict.NotLocal;
    }

    /// <summary>
    /// Resolves the configured hints to the host endpoints they denote, skipping
    /// every entry that <see cref="GetVerdict"/> does not accept, and duplicates.
    /// An IPv6 entry keeps its scope.
    /// </summary>
    public static IReadOnlyList<HostEndpoint> GetEndpoints(IEnumerable<string> entries, ushort port)
    {
        ArgumentNullException.ThrowIfNull(entries);
        var endpoints = new List<HostEndpoint>();
        foreach (string entry in entries)
        {
            // The entry is parsed again after the verdict to recover its host and port.
            if (GetVerdict(entry, port) != ManualAddressVerdict.Allowed ||
                !TryParseAddress(entry, port, out string host, out ushort entryPort) ||
                HostAddress.Parse(host) is not HostAddress address)
            {
                continue;
            }
            // Resolved endpoints use the unmapped form so a mapped and a plain IPv4 entry collapse
            // into one.
            HostEndpoint resolved = new(address.Zone is null ? address.Unmapped : address, entryPort);
            if (!endpoints.Contains(resolved))
            {
                endpoints.Add(resolved);
            }
        }
        return endpoints;
    }

    /// <summary>
    /// Splits one hint entry into its host and port. The host part can be an IPv4
    /// or IPv6 address in literal notation, an address with an appended port
    /// number (which is itself optionally cloaked in [] characters). An entry
    /// with no brackets and more than one colon is treated as a bare IPv6
    /// literal (which cannot be confused for an ip+port pair, since the port
    /// number part cannot have colons). If no port is specified, the
    /// defaultPort parameter is used instead.
    /// </summary>
    public static bool TryParseAddress(string text, ushort defaultPort, out string host, out ushort port)
    {
        ArgumentNullException.ThrowIfNull(text);
        string entry = FoundationWhitespace.Trim(text);
        host = entry;
        port = defaultPort;
        if (entry.StartsWith('['))
        {
            int close = entry.IndexOf(']', StringComparison.Ordinal);
            if (close < 0)
            {
                return false;
            }
            host = entry[1..close];
            string rest = entry[(close + 1)..];
            if (rest.Length > 0 && (rest[0] != ':' || !TryParsePort(rest[1..], out port)))
            {
                return false;
            }
        }
        else if (entry.Count(c => c == ':') == 1)
        {
            string[] parts = entry.Split(':');
            if (!TryParsePort(parts[1], out port))
            {
                return false;
            }
            host = parts[0];
        }
        // Port 0 is rejected even when it comes from defaultPort.
        return host.Length > 0 && !host.Any(char.IsWhiteSpace) && port > 0;
    }

    /// <summary>
    /// One decimal port number with an optional leading '+'.
    /// </summary>
    private static bool TryParsePort(string text, out ushort port)
    {
        port = 0;
        string digits = text.StartsWith('+') ? text[1..] : text;
        if (digits.Length == 0 || digits.Any(c => c is < '0' or > '9'))
        {
            return false;
        }
        // The digit check runs first because NumberStyles.None still rejects signs and spaces,
        // while ushort.TryParse rejects values above 65535.
        return ushort.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out port);
    }

    /// <summary>
    /// Classifies a host that is not an IP literal. A name of at most 253 bytes
    /// (a trailing dot aside) whose labels are all well formed, and whose last
    /// label is not all digits, is well-formed but never local; anything else
    /// is invalid.
    /// </summary>
    private static ManualAddressVerdict GetNameVerdict(string host)
    {
        string name = host.EndsWith('.') ? host[..^1] : host;
        if (Encoding.UTF8.GetByteCount(name) > 253)
        {
            return ManualAddressVerdict.Invalid;
        }
        string[] labels = name.Split('.');
        if (!labels.All(IsLabel) || IsAllDecimalDigits(labels[^1]))
        {
            return ManualAddressVerdict.Invalid;
        }
        // Well-formed but not resolvable from a local network.
        return ManualAddressVerdict.NotLocal;
    }

    /// <summary>
    /// Whether every character is in Unicode category Nd, not only ASCII digits.
    /// </summary>
    private static bool IsAllDecimalDigits(string label) =>
        label.EnumerateRunes().All(rune => Rune.GetUnicodeCategory(rune) == UnicodeCategory.DecimalDigitNumber);

    /// <summary>
    /// One label: 1-63 UTF-8 bytes of letters, marks, numbers, '-' or '_'.
    /// </summary>
    private static bool IsLabel(string label)
    {
        int byteCount = Encoding.UTF8.GetByteCount(label);
        if (byteCount is < 1 or > 63)
        {
            return false;
        }
        foreach (Rune rune in label.EnumerateRunes())
        {
            UnicodeCategory category = Rune.GetUnicodeCategory(rune);
            // Categories up to OtherNumber are the letters, marks and numbers; anything past them
            // is allowed only as '-' or '_'.
            if ((uint)category > (uint)UnicodeCategory.OtherNumber)
            {
                if (rune.Value is not ('-' or '_'))
                {
                    return false;
                }
            }
        }
        return true;
    }
}
