namespace Evlebex.AppModel;

/// <summary>The phases that need the receiver.</summary>
public static class PairingPhases
{
    /// <summary>True while the receiver is being prepared, while the code is up, while waiting for
    /// approval, and after a failure.</summary>
    public static bool NeedsReceiver(this PairingPhase phase) => phase switch
    {
        PairingPhase.Preparing or PairingPhase.WaitingForApproval or PairingPhase.ShowingCode
            or PairingPhase.Failed => true,
        _ => false,
    };
}
