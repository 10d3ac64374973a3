using Evlebex.Core.Output;

namespace Evlebex.Windows.Input.Keyboard;

/// <summary>One key's identity on both sides of the injection: the virtual key code and the scan code it travels as.</summary>
internal readonly record struct KeySpec(ushort VirtualKey, bool IsExtended, ushort ScanCode);

/// <summary>
/// The keys Evlebex can be asked to press.
/// </summary>
internal static class KeyTable
{
    /// <summary>
    /// The scan codes here are fallbacks, used by the injector only when the layout gives none;
    /// IsExtended marks keys of the navigation block.
    /// </summary>
    public static KeySpec For(OutputKey key) => key switch
    {
        OutputKey.Enter => new KeySpec(0x0D, false, 0x1C),
        OutputKey.Tab => new KeySpec(0x09, false, 0x0F),
        OutputKey.Space => new KeySpec(0x20, false, 0x39),
        OutputKey.Escape => new KeySpec(0x1B, false, 0x01),
        OutputKey.Backspace => new KeySpec(0x08, false, 0x0E),
        OutputKey.ForwardDelete => new KeySpec(0x2E, true, 0x53),
        OutputKey.Left => new KeySpec(0x25, true, 0x4B),
        OutputKey.Right => new KeySpec(0x27, true, 0x4D),
        OutputKey.Down => new KeySpec(0x28, true, 0x50),
        OutputKey.Up => new KeySpec(0x26, true, 0x48),
        OutputKey.Home => new KeySpec(0x24, true, 0x47),
        OutputKey.End => new KeySpec(0x23, true, 0x4F),
        OutputKey.PageUp => new KeySpec(0x21, true, 0x49),
        OutputKey.PageDown => new KeySpec(0x22, true, 0x51),
        _ => throw new ArgumentOutOfRangeException(nameof(key), key, "Not a key Evlebex can press."),
    };
}
