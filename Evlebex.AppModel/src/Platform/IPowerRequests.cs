namespace Evlebex.AppModel.Platform;

/// <summary>Holds a platform power-management assertion (spec §9.8, lib-os-integration.md §7.3). Idempotent: a second call while one is held does nothing. Quiet when the platform refuses or has no such mechanism.</summary>
public interface IPowerRequests
{
    /// <summary>Returns a token to release the assertion, or null when none was taken.</summary>
    IDisposable? Begin(bool preventSystemSleep, string reason);
}
