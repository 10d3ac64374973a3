namespace Evlebex.Windows.Input.Keyboard;

/// <summary>
/// How to read a key event.
/// </summary>
[Flags]
internal enum InputEventFlags : uint
{
    None = 0,

    Extended = 1 << 0,

    KeyUp = 1 << 1,

    /// <summary>
    /// With this flag the event holds a character rather than a virtual key.
    /// </summary>
    Unicode = 1 << 2,
}
