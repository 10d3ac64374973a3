using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Evlebex.App.Views;

/// <summary>The About page. It renders the app icon at the page's DPI.</summary>
public partial class AboutPage : UserControl
{
    public AboutPage()
    {
        InitializeComponent();
        // Runs on Loaded because the DPI is known only once the page is in a visual tree.
        Loaded += (_, _) => Icon.Source = AppIcon.Header(64, VisualTreeHelper.GetDpi(this).DpiScaleX);
    }
}
