namespace Evlebex.Windows.Input.Keyboard;

/// <summary>
/// The window and layout that keys are pressed at.
/// </summary>
internal interface IForegroundContext
{
    nint GetKeyboardLayout();

    /// <summary>
    /// Input sent to a higher-integrity window is blocked by Windows.
    /// </summary>
    bool IsTargetHigherIntegrity();
}
