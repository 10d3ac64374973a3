namespace Evlebex.Protocol.Wire;

/// <summary>
/// Why an exchange ends early. Replaced tells the client overtaken by a later
/// session for the same identity to stop.
/// </summary>
public enum ByeReason
{
    /// <summary>
    /// Each value is carried in a Bye frame and should map to the matching ConnectionErrorKind on
    /// the other side.
    /// </summary>
    Declined,
    Removed,
    Shutdown,
    Timeout,
    UnsupportedVersion,
    Replaced,
}
