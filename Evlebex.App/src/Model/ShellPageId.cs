namespace Evlebex.App.Model;

/// <summary>The pages of the main window, in sidebar order.</summary>
public enum ShellPageId
{
    Overview,
    Devices,
    Log,
    Settings,
    About
}

/// <summary>Which scans the log shows.</summary>
public enum ResultFilter
{
    All,
    Typed,
    NotTyped,
    Rejected
}
