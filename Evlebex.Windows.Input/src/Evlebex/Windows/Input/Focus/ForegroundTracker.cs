using Evlebex.Core.Targets;

namespace Evlebex.Windows.Input.Focus;

/// <summary>
/// Turns OS foreground changes into resolved app identities.
/// An identity is cached only after successfully resolving the exact foreground window.
/// </summary>
internal sealed class ForegroundTracker
{
    private readonly IWindowApi _windows;
    private readonly AppIdentityResolver _resolver;
    private volatile CachedApp? _cached;

    public ForegroundTracker(IWindowApi windows, AppIdentityResolver resolver)
    {
        _windows = windows;
        _resolver = resolver;
    }

    /// <summary>Receives resolved foreground identities; null means none is available.</summary>
    public event Action<AppIdentity?>? Changed;

    public AppIdentity? Current => IdentityOf(_windows.GetForegroundWindow());

    public AppIdentity? IdentityOf(nint window)
    {
        if (window == 0)
        {
            return null;
        }

        var cached = _cached;
        // Handles are reused, so a matching handle alone is not enough; the owner process must
        // also still match the cached one.
        if (cached is null || cached.Window != window || _windows.GetOwner(window).ProcessId != cached.OwnerProcessId)
        {
            return Resolve(window);
        }

        return cached.Identity;
    }

    /// <summary>Resolves the new foreground window and raises its identity.</summary>
    public void OnForegroundChanged(nint window)
    {
        // A zero handle raises null without clearing the cache, so a later IdentityOf for the same
        // window can still hit it.
        var identity = window == 0 ? null : Resolve(window);
        Changed?.Invoke(identity);
    }

    private AppIdentity? Resolve(nint window)
    {
        // The owner is read before resolving, so the cache keys the identity to the process that
        // owned the window at lookup time.
        var owner = _windows.GetOwner(window);
        var identity = _resolver.ResolveWindow(window);
        if (identity is not null)
        {
            // Failed resolutions leave the previous entry in place, so a miss never evicts a good
            // identity.
            _cached = new CachedApp(window, owner.ProcessId, identity);
        }

        return identity;
    }

    private sealed record CachedApp(nint Window, int OwnerProcessId, AppIdentity Identity);
}
