namespace Evlebex.Core.Pipeline;

/// <summary>
/// Notes kept beside a scan in the log, explaining why output was changed or stopped.
/// </summary>
public enum LogNoteKind
{
    Interrupted,
    /// <summary>
    /// The value was pasted instead of typed because of the input-method setting.
    /// </summary>
    PastedForInputMethod,
    BlockedList,
    NotAllowed,
    FocusElsewhere,
    OwnApp,
    AppSwitched,
    ElevatedTarget,
    SecureDesktop,
    ModifierHeld,
    /// <summary>
    /// The clipboard changed while the value was on it, so it was left alone.
    /// </summary>
    ClipboardNotRestored,
}

/// <summary>Why typing stopped for every reason but running out of characters.</summary>
public enum StopReason
{
    /// <summary>
    /// Each reason but Cancelled describes a change outside the typing itself.
    /// </summary>
    TargetChanged,
    FocusChanged,
    /// <summary>Secure input is on or a password box has the focus.</summary>
    SecureInput,
    Paused,
    Cancelled,
    DeviceDisabled,
    ModifierHeld,
    /// <summary>Input was reported blocked.</summary>
    InputBlocked,
    /// <summary>Input was not sent for another reason.</summary>
    InputFailed,
}

public enum SecureInputKind
{
    /// <summary>Secure input is on.</summary>
    SecureInput,
    /// <summary>A UAC prompt or the lock screen, its own desktop.</summary>
    SecureDesktop,
}
