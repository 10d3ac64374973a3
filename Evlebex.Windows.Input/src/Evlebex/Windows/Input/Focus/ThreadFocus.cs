namespace Evlebex.Windows.Input.Focus;

/// <summary>Snapshot of another thread's focus and foreground handles.</summary>
internal readonly record struct ThreadFocus(nint FocusWindow, nint ActiveWindow);
