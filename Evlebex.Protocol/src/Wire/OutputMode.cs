namespace Evlebex.Protocol.Wire;

/// <summary>
/// What the receiver does with accepted scan data; the values appear in
/// 3.1 Note Receiver state (13).
/// </summary>
public enum OutputMode
{
    /// <summary>
    /// The numbers are sent in Receiver state notes, so existing values must not be renumbered.
    /// </summary>
    Type = 0,
    Paste = 1,
    Off = 2,
}
