// Stands in for Wpf.Ui.Controls.TextBox of the WPF-UI package.
namespace Wpf.Ui.Controls;

/// <summary>A text box.</summary>
public class TextBox : System.Windows.Controls.TextBox
{
}
