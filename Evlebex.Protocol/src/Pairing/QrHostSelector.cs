/*
 * Chooses which local addresses go into a pairing QR code, and reports when none qualify. An
 * address qualifies when its adapter is not excluded, it passes IsNetworkAddress, and the phone's
 * ManualAddress check allows it on the default port. Select orders the qualifying addresses by
 * role and family, then by interface, drops repeated hosts and caps the count.
 */
using Evlebex.Protocol.Addressing;

namespace Evlebex.Protocol.Pairing;

public static class QrHostSelector
{
    private const int PairingPort = ProtocolInfo.DefaultPort;

    public static IReadOnlyList<string> Select(IEnumerable<InterfaceAddress> addresses)
    {
        ArgumentNullException.ThrowIfNull(addresses);
        var all = addresses.ToList();
        var hosts = new List<string>();
        // Groups are visited in this order: primary IPv4, hotspot IPv4, primary IPv6, hotspot
        // IPv6. Every IPv4 host therefore comes before any IPv6 host.
        foreach (var (role, ipv6) in new[] { (AdapterRole.Primary, false), (AdapterRole.Hotspot, false), (AdapterRole.Primary, true), (AdapterRole.Hotspot, true) })
        {
            foreach (var host in all
                         .Select((address, index) => (address, index))
                         .Where(pair => pair.address.Role == role && pair.address.IsIPv6 == ipv6 && IsQrCandidate(pair.address))
                         .OrderBy(pair => pair.address.Interface, NaturalComparer.Instance)
                         .ThenBy(pair => pair.index)
                         .Select(pair => pair.address.Address))
            {
                // A host that shows up again later keeps only its first position, which has the
                // higher priority.
                if (!hosts.Contains(host)) hosts.Add(host);
            }
        }

        // The cap applies after removing duplicates, so the hosts dropped are the lowest-priority
        // ones.
        return hosts.Take(ProtocolInfo.MaxQrHosts).ToList();
    }

    public static bool IsQrCandidate(InterfaceAddress address)
    {
        ArgumentNullException.ThrowIfNull(address);
        return address.Role != AdapterRole.Excluded && IsNetworkAddress(address)
               && IsAcceptedByPhone(address.Address);
    }

    /// <summary>
    /// Would the phone's <see cref="Addressing.ManualAddress"/> check let this host through?
    /// </summary>
    public static bool IsAcceptedByPhone(string host) =>
        ManualAddress.GetVerdict(host, PairingPort) == ManualAddressVerdict.Allowed;

    /// <summary>
    /// Is this a routable peer address — not an IPv6 link-local, temporary or deprecated address, nor
    /// <c>::</c> or <c>::1</c>, nor an IPv4 address in 0/8, 127/8 or 169.254/16?
    /// </summary>
    public static bool IsNetworkAddress(InterfaceAddress address)
    {
        ArgumentNullException.ThrowIfNull(address);
        // A zone suffix is cut off before parsing: "fe80::1%eth0" becomes "fe80::1".
        var text = address.Address[..(address.Address.Contains('%', StringComparison.Ordinal)
                                          ? address.Address.IndexOf('%', StringComparison.Ordinal)
                                          : address.Address.Length)];
        // Bracketed text is never parsed, so an entry such as "[::1]" is not treated as a network
        // address.
        HostAddress parsed = text.Contains('[', StringComparison.Ordinal) ? null : HostAddress.Parse(text);
        if (parsed is null || parsed.IsIPv4 == address.IsIPv6) return false;

        return address.IsIPv6
                   ? !address.IsTemporary && !address.IsDeprecated && !parsed.IsLinkLocal
                       && parsed.Bytes[..15].IndexOfAnyExcept((byte)0) >= 0
                   : parsed.Bytes[0] is not (0 or 127) && (parsed.Bytes[0] != 169 || parsed.Bytes[1] != 254);
    }

    /// <summary>
    /// True when there are routable addresses but the phone accepts none of them.
    /// </summary>
    public static bool HasOnlyNonLocalAddresses(IEnumerable<InterfaceAddress> addresses)
    {
        ArgumentNullException.ThrowIfNull(addresses);
        var routable = addresses.Where(address => address.Role != AdapterRole.Excluded && IsNetworkAddress(address)).ToList();
        // An empty or entirely non-routable list returns false; the method reports only when
        // routable addresses exist and the phone rejects all of them.
        return routable.Count > 0 && !routable.Any(address => IsAcceptedByPhone(address.Address));
    }
}
