namespace Evlebex.App.Tray;

/// <summary>
/// What the notification-area icon shows; the same set as the model's tray symbol. The lower-cased
/// name is the icon's file name.
/// </summary>
public enum TrayVisualState
{
    Normal,
    Attention,
    Paused,
    Typed,
    Problem,
}
