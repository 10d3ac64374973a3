namespace Evlebex.Protocol.Addressing;

/// <summary>
/// Decides whether a peer looks local: either it is in an always-local range
/// (loopback, link-local, IPv4 private space, Tailscale's 100.64.0.0/10 or
/// IPv6 unique-local, which carries fd7a:115c:a1e0::/48), or it shares a
/// subnet with one of this computer's interfaces.
/// </summary>
public static class PeerFilter
{
    /// <summary>
    /// Whether a peer at <paramref name="remote"/> reached
    /// through <paramref name="local"/> looks local (on-link).
    /// </summary>
    public static bool IsLocal(HostAddress remote, HostAddress? local, IEnumerable<LocalInterface> interfaces)
    {
        ArgumentNullException.ThrowIfNull(remote);
        ArgumentNullException.ThrowIfNull(interfaces);
        // Unmapping first lets a dual-stack socket's mapped IPv4 peer match IPv4 interfaces.
        remote = remote.Unmapped;
        // Always-local peers pass before anything depends on the interface list.
        if (remote.IsAlwaysLocalPeer)
        {
            return true;
        }
        // Each interface is checked against its own configured netmask.
        HostAddress? unmappedLocal = local?.Unmapped;
        foreach (LocalInterface candidate in interfaces)
        {
            // Interfaces of the other address family are skipped, along with masks too short to
            // mark a local subnet.
            if (candidate.Address.IsIPv4 != remote.IsIPv4 || !PeerFilter.IsUsableNetmask(candidate.Netmask))
            {
                continue;
            }
            // When the local address is known, only the interface holding that exact address is
            // compared, so a peer cannot match through another interface's subnet.
            if (unmappedLocal is not null && !unmappedLocal.Bytes.SequenceEqual(candidate.Address.Bytes))
            {
                // Only the interface the peer was reached through counts.
                continue;
            }
            if (remote.IsSameSubnet(candidate.Address, candidate.Netmask))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Whether a netmask can identify a local subnet: at least /8 for IPv4 and
    /// /48 for IPv6; shorter masks are not local.
    /// </summary>
    public static bool IsUsableNetmask(HostAddress mask)
    {
        ArgumentNullException.ThrowIfNull(mask);
        // PrefixLength counts only leading ones, so a non-contiguous mask is judged by its first
        // run.
        return mask.IsIPv4 ? mask.PrefixLength >= 8 : mask.PrefixLength >= 48;
    }
}
