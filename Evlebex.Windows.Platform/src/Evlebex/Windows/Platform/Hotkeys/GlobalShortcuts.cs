/*
 * Defines combinable hotkey modifier flags and the three results a shortcut registration can
 * report.
 */
using System.Runtime.CompilerServices;

namespace Evlebex.Windows.Platform.Hotkeys;

[Flags]
public enum HotkeyModifiers
{
    None = 0,
    Alt = 0x0001,
    Control = 0x0002,
    Shift = 0x0004,
    Windows = 0x0008
}

public enum HotkeyStatus { Registered, AlreadyInUse, Failed }
