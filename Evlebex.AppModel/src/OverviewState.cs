namespace Evlebex.AppModel;

/// <summary>What the overview shows as the computer's current condition.</summary>
public enum OverviewState
{
    /// <summary>
    /// The ordering is kept as declared; reordering changes every stored or compared numeric value.
    /// </summary>
    ReceiverError,
    NetworkBlocked,
    NeedsPairing,
    Paused,
    Waiting,
    Ready
}
