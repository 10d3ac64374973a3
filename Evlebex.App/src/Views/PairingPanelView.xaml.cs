using System.Windows.Controls;

namespace Evlebex.App.Views;

/// <summary>The QR code and the pairing code that phones scan and type.</summary>
public partial class PairingPanelView : UserControl
{
    /// <summary>Creates the panel.</summary>
    public PairingPanelView() => InitializeComponent();
}
