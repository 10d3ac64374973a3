// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.UI.Input.KeyboardAndMouse SendInput types, hand-written in its style, with INPUT's full union
// so that sizeof(INPUT) is 40 on x64 (28 on x86), as SendInput's cbSize check requires.
// Shared by Evlebex.Windows.Input and Evlebex.Windows.Platform.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Runtime.InteropServices;

namespace Windows.Win32.UI.Input.KeyboardAndMouse;

/// <summary>One synthesized keystroke, mouse motion or button click for SendInput.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct INPUT
{
    internal INPUT_TYPE type;
    internal _Anonymous_e__Union Anonymous;

    [StructLayout(LayoutKind.Explicit)]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        internal MOUSEINPUT mi;

        [FieldOffset(0)]
        internal KEYBDINPUT ki;

        [FieldOffset(0)]
        internal HARDWAREINPUT hi;
    }
}

/// <summary>A simulated mouse event.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct MOUSEINPUT
{
    internal int dx;
    internal int dy;
    internal int mouseData;
    internal MOUSE_EVENT_FLAGS dwFlags;
    internal uint time;
    internal nuint dwExtraInfo;
}

/// <summary>A simulated keyboard event.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct KEYBDINPUT
{
    internal VIRTUAL_KEY wVk;
    internal ushort wScan;
    internal KEYBD_EVENT_FLAGS dwFlags;
    internal uint time;
    internal nuint dwExtraInfo;
}

/// <summary>A simulated message from an input device other than a keyboard or mouse.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct HARDWAREINPUT
{
    internal uint uMsg;
    internal ushort wParamL;
    internal ushort wParamH;
}

/// <summary>The kind of an INPUT.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum INPUT_TYPE : uint
{
    INPUT_MOUSE = 0U,
    INPUT_KEYBOARD = 1U,
    INPUT_HARDWARE = 2U,
}

/// <summary>Keystroke flags of a KEYBDINPUT.</summary>
[Flags]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum KEYBD_EVENT_FLAGS : uint
{
    KEYEVENTF_EXTENDEDKEY = 0x00000001,
    KEYEVENTF_KEYUP = 0x00000002,
    KEYEVENTF_UNICODE = 0x00000004,
    KEYEVENTF_SCANCODE = 0x00000008,
}

/// <summary>Mouse motion and button flags of a MOUSEINPUT.</summary>
[Flags]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum MOUSE_EVENT_FLAGS : uint
{
    MOUSEEVENTF_MOVE = 0x00000001,
    MOUSEEVENTF_LEFTDOWN = 0x00000002,
    MOUSEEVENTF_LEFTUP = 0x00000004,
    MOUSEEVENTF_RIGHTDOWN = 0x00000008,
    MOUSEEVENTF_RIGHTUP = 0x00000010,
    MOUSEEVENTF_MIDDLEDOWN = 0x00000020,
    MOUSEEVENTF_MIDDLEUP = 0x00000040,
    MOUSEEVENTF_XDOWN = 0x00000080,
    MOUSEEVENTF_XUP = 0x00000100,
    MOUSEEVENTF_WHEEL = 0x00000800,
    MOUSEEVENTF_HWHEEL = 0x00001000,
    MOUSEEVENTF_MOVE_NOCOALESCE = 0x00002000,
    MOUSEEVENTF_VIRTUALDESK = 0x00004000,
    MOUSEEVENTF_ABSOLUTE = 0x00008000,
}

/// <summary>Virtual-key codes.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum VIRTUAL_KEY : ushort
{
    VK_BACK = 0x08,
    VK_TAB = 0x09,
    VK_RETURN = 0x0D,
    VK_SHIFT = 0x10,
    VK_CONTROL = 0x11,
    VK_MENU = 0x12,
    VK_CAPITAL = 0x14,
    VK_ESCAPE = 0x1B,
    VK_SPACE = 0x20,
    VK_LEFT = 0x25,
    VK_UP = 0x26,
    VK_RIGHT = 0x27,
    VK_DOWN = 0x28,
    VK_INSERT = 0x2D,
    VK_DELETE = 0x2E,
    VK_V = 0x56,
    VK_LWIN = 0x5B,
    VK_RWIN = 0x5C,
    VK_NUMLOCK = 0x90,
    VK_LSHIFT = 0xA0,
    VK_RSHIFT = 0xA1,
    VK_LCONTROL = 0xA2,
    VK_RCONTROL = 0xA3,
    VK_LMENU = 0xA4,
    VK_RMENU = 0xA5,
    VK_PACKET = 0xE7,
}
