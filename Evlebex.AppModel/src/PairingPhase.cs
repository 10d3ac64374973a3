/*
 * Names the phases a pairing can be in, including its outcomes.
 */
namespace Evlebex.AppModel;

/// <summary>Where a pairing stands.</summary>
public enum PairingPhase
{
    Preparing,
    ShowingCode,
    WaitingForApproval,
    Paired,
    Declined,
    Expired,
    Failed,
    SaveFailed
}
