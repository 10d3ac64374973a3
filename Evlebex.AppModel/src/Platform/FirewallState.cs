namespace Evlebex.AppModel.Platform;

/// <summary>Whether this application is allowed to accept incoming connections (spec §12.2).</summary>
public enum FirewallState
{
    /// <summary>The state has not been determined.</summary>
    Unknown,
    /// <summary>Incoming connections are allowed.</summary>
    Allowed,
    /// <summary>Incoming connections are refused.</summary>
    Blocked
}

/// <summary>Follows the platform firewall about this application (lib-desktop-model.md §8.6).</summary>
public interface IFirewallMonitor
{
    /// <summary>Queries the platform; a platform reporting "cannot tell" is <see cref="FirewallState.Unknown" />, and a very short wait merely returns a result that will arrive later (spec §12.2).</summary>
    Task<FirewallState> QueryAsync(CancellationToken cancellationToken);

    /// <summary>Raised when the platform reports a change. It may be delayed from the change itself; it never causes the underlying change, only another query.</summary>
    event Action? Changed;
}
