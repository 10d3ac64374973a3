namespace Evlebex.AppModel.Platform;

/// <summary>Which alert to show; the presenter owns the wording (spec §11.1, lib-desktop-model.md §8.1).</summary>
public enum AlertKind
{
    /// <summary>Settings are unreadable: running with defaults, and saving is blocked (spec §9.6).</summary>
    StorageUnreadable,
    /// <summary>The receiving ledger cannot be prepared; a shown, visible fault (spec §9.6, §15.5).</summary>
    LedgerUnavailable,
    /// <summary>Settings could not be saved; the setting is back where it was.</summary>
    SaveFailed,
    /// <summary>Launch-at-login needs Applications; spec §12.4.</summary>
    LoginItemUnsuitableLocation,
    /// <summary>Registration with the login-item service failed.</summary>
    LoginItemFailed,
    /// <summary>Shown once, when closing the window does not end the app (spec §9.5).</summary>
    CloseNotice,
    /// <summary>Per-event listening is unavailable from this location; spec §9.4.</summary>
    LocationAdvisory
}

/// <summary>What an alert may offer (gui-main-window.md, gui-mac.md §7.2).</summary>
public enum AlertChoice
{
    /// <summary>Acknowledges a notice; the default wherever there is a single safe answer.</summary>
    Ok,
    /// <summary>Re-reads a file that could not be read.</summary>
    TryAgain,
    /// <summary>Ends the application.</summary>
    Quit,
    /// <summary>Opens the system's login-item settings.</summary>
    OpenSettings,
    /// <summary>Backs out without changing anything.</summary>
    Cancel
}

/// <summary>What a platform's alert presenter needs from the model — a request, never a window.</summary>
/// <remarks>The tests observe alerts through the fake presenter (lib-desktop-model.md §11.1), which is why this is shared rather than duplicated per platform.</remarks>
public sealed record AlertRequest(AlertKind Kind, int ErrorCode = 0)
{
    /// <summary>What the user may do about it; the first is the default (gui-mac.md §7.2).</summary>
    public IReadOnlyList<AlertChoice> Choices =>
        Kind switch
        {
            AlertKind.StorageUnreadable or AlertKind.LedgerUnavailable => [AlertChoice.TryAgain, AlertChoice.Quit],
            AlertKind.LoginItemFailed => [AlertChoice.OpenSettings, AlertChoice.Cancel],
            AlertKind.CloseNotice => [AlertChoice.Ok, AlertChoice.Quit],
            _ => [AlertChoice.Ok]
        };

    /// <summary>Whether this alert blocks the application from doing anything useful.</summary>
    public bool IsCritical => Kind is AlertKind.StorageUnreadable or AlertKind.LedgerUnavailable;

    /// <summary>The choice Escape selects — never one that changes anything.</summary>
    public AlertChoice DismissChoice =>
        Kind switch
        {
            AlertKind.StorageUnreadable or AlertKind.LedgerUnavailable => AlertChoice.Quit,
            AlertKind.LoginItemFailed => AlertChoice.Cancel,
            _ => AlertChoice.Ok
        };
}

/// <summary>Where a platform's alert presenter lives. The model never sees a window (lib-desktop-model.md §8.3).</summary>
public interface IAlertPresenter
{
    /// <summary>Shows the alert and resolves to the choice the user made.</summary>
    Task<AlertChoice> ShowAsync(AlertRequest request);
}
