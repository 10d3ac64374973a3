namespace Evlebex.AppModel;

/// <summary>The phases that need the receiver.</summary>
public static class PairingPhases
{
    /// <summary>True while connecting to or waiting for the phone, while the code is up, and
    /// after a failure.</summary>
    public static bool NeedsReceiver(this PairingPhase phase) => phase switch
    {
        PairingPhase.ConnectingToPhone or PairingPhase.WaitingForPhone or PairingPhase.ShowingCode
            or PairingPhase.Failed => true,
        _ => false,
    };
}
