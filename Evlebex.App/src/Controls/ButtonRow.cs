using System.Windows;
using System.Windows.Controls;

namespace Evlebex.App.Controls;

/// <summary>The buttons of a dialog, in a row at its right.</summary>
public class ButtonRow : StackPanel
{
    public ButtonRow()
    {
        Orientation = Orientation.Horizontal;
        HorizontalAlignment = HorizontalAlignment.Right;
    }
}
