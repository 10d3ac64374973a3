/*
 * Named keys that output can send, Enter through Page Down.
 */
namespace Evlebex.Core.Output;

public enum OutputKey
{
    Enter,
    Tab,
    Space,
    Escape,
    Backspace,
    ForwardDelete,
    Up,
    Down,
    Left,
    Right,
    Home,
    End,
    PageUp,
    PageDown,
}
