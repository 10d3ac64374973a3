namespace Evlebex.Protocol.Wire;

/// <summary>Whether a session is established by pairing or by resuming a stored pairing.</summary>
public enum ConnectMode
{
    /// <summary>
    /// Resume requires a TrustedDevice already stored for the key; Pair creates one after approval.
    /// </summary>
    Pair,
    Resume,
}
