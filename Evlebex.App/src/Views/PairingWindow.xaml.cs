using System.Windows;
using Evlebex.App.Native;
using Evlebex.App.ViewModels;
using Wpf.Ui.Controls;

namespace Evlebex.App.Views;

/// <summary>The standalone "Pair a phone" window: the pairing panel alone.</summary>
public partial class PairingWindow : FluentWindow
{
    readonly PairingViewModel _viewModel;

    /// <summary>Creates the window around a pairing view model, excluding it from capture as asked.</summary>
    public PairingWindow(PairingViewModel viewModel, bool excludeFromCapture)
    {
        ArgumentNullException.ThrowIfNull(viewModel);
        _viewModel = viewModel;
        DataContext = viewModel;
        InitializeComponent();
        viewModel.CloseRequested += (_, _) => Close();
        // Capture exclusion needs the native window handle, which exists only from
        // SourceInitialized on.
        SourceInitialized += (_, _) => ScreenCaptureExclusion.Apply(this, excludeFromCapture);
        // Repaints the window once its first frame has rendered.
        WindowRepaint.AfterFirstFrame(this);
        // Pairing starts only once the window has loaded, and the view model is disposed when the
        // window closes.
        Loaded += (_, _) => viewModel.Start();
        Closed += (_, _) => viewModel.Dispose();
    }

    internal PairingViewModel ViewModel => _viewModel;

    internal bool IsExcludedFromCapture => ScreenCaptureExclusion.IsExcluded(this);
}
