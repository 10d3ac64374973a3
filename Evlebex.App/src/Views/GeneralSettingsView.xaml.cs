/*
 * Code-behind for the General settings view. It only loads its markup.
 */
using System.Windows.Controls;
using Evlebex.App.ViewModels;

namespace Evlebex.App.Views;

/// <summary>Settings → General.</summary>
public partial class GeneralSettingsView : UserControl
{
    public GeneralSettingsView()
    {
        InitializeComponent();
    }
}
