namespace Evlebex.Protocol.Wire;

/// <summary>
/// What became of an item the Receiver accepted: typed, logged, a repeat, or
/// rejected.
/// </summary>
public enum AckResult
{
    /// <summary>
    /// Any value but Rejected means the Receiver accepted the item.
    /// </summary>
    Typed,
    Logged,
    Duplicate,
    Rejected,
}
