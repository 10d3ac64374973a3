// Stands in for Wpf.Ui.Controls.Button of the WPF-UI package.
namespace Wpf.Ui.Controls;

/// <summary>A button.</summary>
public class Button : System.Windows.Controls.Button
{
}
