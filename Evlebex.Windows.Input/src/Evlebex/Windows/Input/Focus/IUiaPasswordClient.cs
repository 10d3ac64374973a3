namespace Evlebex.Windows.Input.Focus;

/// <summary>
/// Whether a password box has keyboard focus.
/// </summary>
internal interface IUiaPasswordClient
{
    /// <summary>
    /// Asked through UI Automation about the focused element.
    /// </summary>
    bool IsFocusedElementPassword();
}
