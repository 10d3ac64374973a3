namespace Evlebex.App.Startup;

/// <summary>Where an unhandled fault was caught.</summary>
internal enum CrashSource
{
    /// <summary>On the UI thread, through the dispatcher.</summary>
    UiThread,
    /// <summary>On another thread; the process ends.</summary>
    OtherThread,
    /// <summary>In a task nobody observed; only noted.</summary>
    UnobservedTask
}
