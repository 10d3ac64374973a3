namespace Evlebex.Protocol.Pairing;

/// <summary>
/// How the Receiver serves each network: the one the LAN actually uses, a
/// hotspot's gateway, or nothing at all.
/// </summary>
public enum AdapterRole
{
    /// <summary>
    /// Declaration order matters only if these values are stored or compared as numbers.
    /// </summary>
    Primary,
    Hotspot,
    Excluded,
}
