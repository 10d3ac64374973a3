namespace Evlebex.Protocol.Limits;

/// <summary>
/// The stable strings in the receiver's refusal messages. The Receiver's
/// serving specification fixes them, the Sender compares them literally, and
/// the case and spacing are part of the contract.
/// </summary>
public static class RefusalReasons
{
    /// <summary>
    /// Each value is compared literally by the Sender, so changing case, spacing or wording breaks
    /// refusal handling.
    /// </summary>
    public const string NotLocal = "not local";
    public const string Throttled = "throttled";
    public const string TooManySessions = "too many sessions";
    public const string PairingNotSaved = "pairing could not be saved";
}
