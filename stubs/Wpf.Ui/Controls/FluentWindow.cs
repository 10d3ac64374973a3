// Stands in for Wpf.Ui.Controls.FluentWindow of the WPF-UI package: a plain window with the system chrome.
using System.Windows;

namespace Wpf.Ui.Controls;

/// <summary>A window; the system title bar shows its title and icon.</summary>
public class FluentWindow : Window
{
}
