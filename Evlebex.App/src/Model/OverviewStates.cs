using Evlebex.AppModel;

namespace Evlebex.App.Model;

/// <summary>
/// Picks what the window's overview pane shows.
/// </summary>
public static class OverviewStates
{
    public static OverviewState Resolve(AppStatus status, bool paused, int deviceCount, int connectedCount)
    {
        ArgumentNullException.ThrowIfNull(status);

        // A dead receiver or a blocked network outranks everything below: nothing pairs and nothing
        // scans while either holds.
        if (status.ReceiverFailed)
        {
            return OverviewState.ReceiverError;
        }

        if (status.NetworkBlocked)
        {
            return OverviewState.NetworkBlocked;
        }

        // No devices: pairing. Devices but paused: paused. Else ready only when at least one is
        // connected.
        return deviceCount == 0
            ? OverviewState.NeedsPairing
            : paused
                ? OverviewState.Paused
                : connectedCount == 0 ? OverviewState.Waiting : OverviewState.Ready;
    }
}
