using Windows.Win32;

namespace Evlebex.Windows.Input.Focus;

/// <summary>The thread and process that own a window.</summary>
internal readonly record struct WindowOwner(uint ThreadId, int ProcessId)
{
    public static WindowOwner None { get; } = new(0, 0);
    /// <summary>
    /// Both IDs must be nonzero; None fails this check.
    /// </summary>
    public bool Exists => ThreadId != 0 && ProcessId != 0;
}
