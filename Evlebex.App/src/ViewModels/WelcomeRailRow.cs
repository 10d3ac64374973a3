using Evlebex.Localization;

namespace Evlebex.App.ViewModels;

/// <summary>
/// One step as the welcome walk lays its rail out. A record so the WPF template can bind the
/// current and done states.
/// </summary>
public sealed record WelcomeRailRow(int Number, string Title, bool IsCurrent, bool IsDone)
{
    /// <summary>A check mark is shown for a step that is done, except on the current one.</summary>
    public bool ShowsCheck => IsDone && !IsCurrent;

    /// <summary>The spoken form of the row: a step that is done is its title said with
    /// "completed", and one that is not is said as its title.</summary>
    public string AutomationName => IsDone
        ? Strings.Format("tray.recent_scan_label", Title, Strings.Get("welcome.completed"))
        : Title;

    public override string ToString() => AutomationName;
}
