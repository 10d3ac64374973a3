namespace Evlebex.AppModel.Platform;

/// <summary>The platform's state of starting this application at sign-in (spec §12.4, lib-os-integration.md §7.4).</summary>
public enum LoginItemState
{
    /// <summary>It will start at sign-in.</summary>
    Enabled,
    /// <summary>It will not.</summary>
    Disabled,
    /// <summary>The platform is holding the registration until the user approves it.</summary>
    RequiresApproval,
    /// <summary>The platform has no such mechanism to use.</summary>
    Unavailable
}

/// <summary>The platform's wording for the running location's suitability, lib-desktop-model.md §5.4.</summary>
public enum LaunchLocation
{
    /// <summary>
    /// A location other than Normal is one the platform words as a problem for registering at
    /// sign-in.
    /// </summary>
    Normal,
    /// <summary>
    /// Temporary, Removable and Network each name a different reason this running copy may not be
    /// suitable to register.
    /// </summary>
    Temporary,
    Removable,
    Network
}

/// <summary>Register this application to start at sign-in on this platform. Throws on registration failure; the model records the diagnostic and the user's answer (spec §12.4).</summary>
public interface ILaunchAtLogin
{
    /// <summary>The current state, read at the time it is asked; the model caches it for the settings page.</summary>
    LoginItemState State { get; }

    /// <summary>Where this copy is running from, as the platform words a problem with it.</summary>
    LaunchLocation Location { get; }

    /// <summary>Registers or unregisters this exact running copy.</summary>
    void SetEnabled(bool enabled);
}
