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
        OutputKey.Enter => new KeySpec(VirtualKeys.Return, false, 0x1C),
        OutputKey.Tab => new KeySpec(VirtualKeys.Tab, false, 0x0F),
        OutputKey.Space => new KeySpec(VirtualKeys.Space, false, 0x39),
        OutputKey.Escape => new KeySpec(VirtualKeys.Escape, false, 0x01),
        OutputKey.Backspace => new KeySpec(VirtualKeys.Back, false, 0x0E),
        OutputKey.ForwardDelete => new KeySpec(VirtualKeys.Delete, true, 0x53),
        OutputKey.Left => new KeySpec(VirtualKeys.Left, true, 0x4B),
        OutputKey.Right => new KeySpec(VirtualKeys.Right, true, 0x4D),
        OutputKey.Down => new KeySpec(VirtualKeys.Down, true, 0x50),
        OutputKey.Up => new KeySpec(VirtualKeys.Up, true, 0x48),
        OutputKey.Home => new KeySpec(VirtualKeys.Home, true, 0x47),
        OutputKey.End => new KeySpec(VirtualKeys.End, true, 0x4F),
        OutputKey.PageUp => new KeySpec(VirtualKeys.Prior, true, 0x49),
        OutputKey.PageDown => new KeySpec(VirtualKeys.Next, true, 0x51),
        _ => throw new ArgumentOutOfRangeException(nameof(key), key, "Not a key Evlebex can press."),
    };
}
