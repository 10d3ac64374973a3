namespace Evlebex.Protocol.Pairing;

/// <summary>The reasons a pairing link cannot be read: not a link at all, another prefix, or unreadable data.</summary>
public enum PairingLinkErrorKind
{
    /// <summary>
    /// A prefix that matches but names another version is UnsupportedVersion, not NotPairingLink.
    /// </summary>
    NotPairingLink,
    UnsupportedVersion,
    Invalid,
}
