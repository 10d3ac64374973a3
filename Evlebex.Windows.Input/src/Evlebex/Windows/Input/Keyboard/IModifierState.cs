namespace Evlebex.Windows.Input.Keyboard;

/// <summary>
/// Whether the user is holding a modifier.
/// </summary>
internal interface IModifierState
{
    /// <summary>
    /// Typing while the user holds a modifier would change what the keys produce.
    /// </summary>
    bool IsAnyModifierDown();
}
