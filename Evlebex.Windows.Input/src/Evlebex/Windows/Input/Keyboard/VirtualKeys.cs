/*
 * Names the virtual-key codes that keyboard output sends, as constants ordered by value. The three
 * ScanCode members are scan codes rather than virtual keys, so they belong in an input's scan-code
 * field and must not be mixed with the others.
 */
namespace Evlebex.Windows.Input.Keyboard;

/// <summary>
/// The virtual keys that keyboard output needs to name.
/// </summary>
internal static class VirtualKeys
{
    public const ushort Back = 0x08;

    public const ushort Tab = 0x09;

    public const ushort Return = 0x0D;

    public const ushort Shift = 0x10;

    public const ushort Control = 0x11;

    public const ushort Menu = 0x12;

    public const ushort Capital = 0x14;

    public const ushort Escape = 0x1B;

    public const ushort Space = 0x20;

    public const ushort Prior = 0x21;

    public const ushort Next = 0x22;

    public const ushort End = 0x23;

    public const ushort Home = 0x24;

    public const ushort Left = 0x25;

    public const ushort Up = 0x26;

    public const ushort Right = 0x27;

    public const ushort Down = 0x28;

    public const ushort Delete = 0x2E;

    public const ushort V = 0x56;

    public const ushort LeftWindows = 0x5B;

    public const ushort RightWindows = 0x5C;

    public const ushort Numpad0 = 0x60;

    public const ushort Divide = 0x6F;

    public const ushort NumLock = 0x90;

    public const ushort LeftShift = 0xA0;

    /// <summary>
    /// LeftShiftScanCode and LeftShift name one key in different numberings, so their values
    /// differ: 0x2A against 0xA0.
    /// </summary>
    public const ushort LeftShiftScanCode = 0x2A;

    public const ushort ControlScanCode = 0x1D;

    public const ushort VScanCode = 0x2F;
}
