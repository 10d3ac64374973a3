using Evlebex.AppModel.Platform;
using Evlebex.Windows.Platform.Firewall;

namespace Evlebex.Windows.Host.Adapters;

/// <summary>
/// Reads the inbound rules reachability depends on: the block-all default profiles and the
/// rules that permit the receiver. Unreadable policy is reported as unknown rather than
/// sent down a guided path the machine may not need.
/// </summary>
internal sealed class FirewallMonitorAdapter : IFirewallMonitor
{
    private readonly Func<ushort?, Task<FirewallStatus>> _read;
    private readonly Func<ushort?> _listeningPort;

    public FirewallMonitorAdapter(
        Func<ushort?, Task<FirewallStatus>> read,
        Func<ushort?> listeningPort,
        Action<Action> subscribe)
    {
        _read = read;
        _listeningPort = listeningPort;
        // Changed is raised through this lambda. A source that fires before the caller subscribes
        // is not lost; it simply has no listeners.
        subscribe(() => Changed?.Invoke());
    }

    public event Action? Changed;

    /// <summary>
    /// Any failure other than cancellation or out-of-memory is reported as Unknown. Cancellation
    /// propagates so the caller can tell an abandoned query from unreadable policy.
    /// </summary>
    public async Task<FirewallState> QueryAsync(CancellationToken cancellationToken)
    {
        try
        {
            // The port is read on every query, so a restart on a new port is probed against its
            // own rules.
            return StateOf(await _read(_listeningPort()).WaitAsync(cancellationToken).ConfigureAwait(false));
        }
        catch (Exception exception) when (exception is not OperationCanceledException
            and not OutOfMemoryException)
        {
            return FirewallState.Unknown;
        }
    }

    /// <summary>Applicable permissive cover is clear; verified policy that forbids is blocking.</summary>
    internal static FirewallState StateOf(FirewallStatus status) => status.Verdict switch
    {
        FirewallVerdict.Allowed => FirewallState.Allowed,
        FirewallVerdict.NotAllowed => FirewallState.Blocked,
        _ => FirewallState.Unknown,
    };
}
