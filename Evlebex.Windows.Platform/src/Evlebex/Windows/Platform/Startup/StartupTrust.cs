using System.Runtime.CompilerServices;

namespace Evlebex.Windows.Platform.Startup;

/// <summary>
/// Numeric values are fixed at 0 to 3; keep them stable if the state is stored or compared as a
/// number.
/// </summary>
public enum LaunchAtLoginState
{
    /// <summary>Registration present but the source is missing, moved, or
    /// unreadable — the entry can't be trusted, even if StartupApproved says
    /// enabled.</summary>
    Disabled = 0,

    /// <summary>Registration present, source reachable, not blocked.</summary>
    Enabled = 1,

    /// <summary>The user turned us off in StartupApproved (Task Manager's
    /// Startup tab or Windows settings) — the gesture we must not override.</summary>
    DisabledByUser = 2,

    /// <summary>No packaged identity — this caller can't manage registration
    /// (the unpackaged state).</summary>
    Unavailable = 3
}

public enum LaunchAtLoginOutcome { Done, Refused, Failed }

/// <summary>
/// Lets launch-at-login reason about where the executable lives, since a temporary, removable or
/// network path may be gone at the next login.
/// </summary>
public enum LaunchLocation { Normal, Temporary, Removable, Network }
