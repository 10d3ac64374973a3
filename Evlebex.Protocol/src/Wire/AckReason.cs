namespace Evlebex.Protocol.Wire;

/// <summary>
/// The why of a rejection.
/// </summary>
public enum AckReason
{
    /// <summary>
    /// Sent only with AckResult.Rejected; each value explains why a scan was not typed.
    /// </summary>
    Paused,
    OutputOff,
    NoAccessibility,
    SecureInput,
    BlockedApp,
    TooLong,
    Empty,
    InvalidCharacters,
    DeviceDisabled,
    Cancelled,
    ReceiverError,
}
