namespace Evlebex.App.Tray;

/// <summary>The screen edge the taskbar sits on.</summary>
public enum TaskbarEdge
{
    Left,
    Top,
    Right,
    Bottom,
}
