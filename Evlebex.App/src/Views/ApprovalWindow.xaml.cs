/*
 * Drives the pairing-code window and the host that owns it. Each keystroke in the code box goes to
 * the view model through SetTypedCode. If the view model keeps a different string, that string is
 * written back and the caret is moved. The host keeps at most one window: the first Show builds,
 * centres and binds it, and later Show calls only rebind it. Closes are reported only when they
 * are by hand. After a host close, focus goes back to the window that was in the foreground
 * before.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Evlebex.App.Native;
using Evlebex.App.ViewModels;
using Wpf.Ui.Controls;

namespace Evlebex.App.Views;

/// <summary>
/// The pairing approval window, where the typed code is entered. The host closes it. A close by hand is reported through <see cref="UserClosed"/>.
/// </summary>
public partial class ApprovalWindow : FluentWindow
{
    private ApprovalViewModel? _viewModel;
    /// <summary>
    /// Set only by CloseByHost, so OnClosing can tell a host close from a close by hand.
    /// </summary>
    private bool _closingByHost;
    /// <summary>
    /// True while OnCodeChanged is passing text to the view model and writing it back. This stops
    /// the nested TextChanged and the PropertyChanged echo from re-entering.
    /// </summary>
    private bool _applyingCode;

    public ApprovalWindow(bool excludeFromCapture)
    {
        InitializeComponent();
        // SourceInitialized is the first point where the window has a native handle for the
        // exclusion to act on.
        SourceInitialized += (_, _) => ScreenCaptureExclusion.Apply(this, excludeFromCapture);
        CodeBox.TextChanged += OnCodeChanged;
        Loaded += (_, _) => CodeBox.Focus();
    }

    /// <summary>Raised when the user closes the window by hand. The host decides what dismissal means.</summary>
    internal event EventHandler? UserClosed;

    internal bool IsExcludedFromCapture => ScreenCaptureExclusion.IsExcluded(this);

    internal Wpf.Ui.Controls.TextBox Field => CodeBox;

    internal void Bind(ApprovalViewModel viewModel)
    {
        // Bind is called again on a window that is already shown. Dropping the old handler keeps
        // only one view model subscribed.
        if (_viewModel is not null)
        {
            _viewModel.PropertyChanged -= OnViewModelChanged;
        }
        _viewModel = viewModel;
        DataContext = viewModel;
        viewModel.PropertyChanged += OnViewModelChanged;
        CodeBox.Text = viewModel.TypedCode;
        UpdateStatusGlyph();
        CodeBox.Focus();
    }

    /// <summary>The host's own close; it does not raise <see cref="UserClosed"/>.</summary>
    internal void CloseByHost()
    {
        _closingByHost = true;
        Close();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        base.OnClosing(e);
        if (!_closingByHost)
        {
            UserClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    private void OnCodeChanged(object sender, TextChangedEventArgs e)
    {
        if (_viewModel is null || _applyingCode)
        {
            return;
        }
        var text = CodeBox.Text;
        var caret = CodeBox.CaretIndex;
        _applyingCode = true;
        try
        {
            _viewModel.SetTypedCode(text);
            if (text != _viewModel.TypedCode)
            {
                // Counts the ASCII digits that were left of the caret. For example, if "12a3" with
                // the caret at 3 comes back as "123", two digits precede the caret, so it lands at
                // 2. It is clamped to the new length.
                var digitsBeforeCaret = text.Take(caret).Count(char.IsAsciiDigit);
                CodeBox.Text = _viewModel.TypedCode;
                CodeBox.CaretIndex = Math.Min(digitsBeforeCaret, CodeBox.Text.Length);
            }
        }
        finally
        {
            _applyingCode = false;
        }
    }

    private void OnViewModelChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Takes changes made elsewhere in the view model. It is skipped during this window's own
        // write-back, and when the text already matches, so no loop forms.
        if (e.PropertyName == nameof(ApprovalViewModel.TypedCode) && !_applyingCode && _viewModel is not null && CodeBox.Text != _viewModel.TypedCode)
        {
            CodeBox.Text = _viewModel.TypedCode;
        }
        if (e.PropertyName == nameof(ApprovalViewModel.StatusSymbol))
        {
            UpdateStatusGlyph();
        }
    }

    private void UpdateStatusGlyph()
    {
        // Only the Hint status hides the glyph. With no view model bound, the comparison is false
        // and the glyph shows.
        StatusGlyph.Visibility = _viewModel?.StatusKind == ApprovalStatusKind.Hint ? Visibility.Collapsed : Visibility.Visible;
    }
}

/// <summary>The shell's approval-window host. It builds the window, excludes it from capture, shows it in the foreground, and restores focus on close.</summary>
public sealed class ApprovalWindowHost : IApprovalWindowHost
{
    private readonly bool _excludeFromCapture;
    private ApprovalWindow? _window;
    private global::Windows.Win32.Foundation.HWND _previousForeground;

    public ApprovalWindowHost(bool excludeFromCapture)
    {
        _excludeFromCapture = excludeFromCapture;
    }

    /// <summary>Raised when the user closes the window by hand (close button / alt+F4).</summary>
    public event EventHandler? UserClosed;

    internal ApprovalWindow? Window => _window;

    public void Show(ApprovalViewModel approval)
    {
        if (_window is null)
        {
            // Saved only when a new window is built, so a rebind keeps the handle from before the
            // first Show.
            _previousForeground = global::Windows.Win32.PInvoke.GetForegroundWindow();
            // The monitor is read before the new window exists, so it is the monitor of the app
            // that had focus.
            var monitor = Monitors.OfForegroundWindow();
            _window = new ApprovalWindow(_excludeFromCapture);
            _window.UserClosed += OnUserClosed;
            _window.Bind(approval);
            WindowPlacement.CenterOn(_window, monitor);
        }
        else
        {
            _window.Bind(approval);
        }
        ForegroundWindow.Bring(_window);
    }

    public void Close()
    {
        var window = _window;
        if (window is null)
        {
            return;
        }
        // Cleared and unhooked first, so this close cannot reach OnUserClosed, and a Show during
        // the close builds a new window.
        _window = null;
        window.UserClosed -= OnUserClosed;
        // Read before closing. Focus is handed back only if the approval window held it and the
        // saved handle is non-null and still a live window.
        var wasForeground = ForegroundWindow.IsForeground(window);
        window.CloseByHost();
        if (wasForeground && _previousForeground != global::Windows.Win32.Foundation.HWND.Null && global::Windows.Win32.PInvoke.IsWindow(_previousForeground))
        {
            global::Windows.Win32.PInvoke.SetForegroundWindow(_previousForeground);
        }
    }

    private void OnUserClosed(object? sender, EventArgs? e)
    {
        if (sender is ApprovalWindow window)
        {
            window.UserClosed -= OnUserClosed;
        }
        // After a close by hand, the next Show builds a new window instead of rebinding the closed
        // one.
        _window = null;
        UserClosed?.Invoke(this, EventArgs.Empty);
    }
}
