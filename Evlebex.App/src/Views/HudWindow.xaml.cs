using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;
using Evlebex.App.Controls;
using Evlebex.App.Hud;
using Evlebex.App.Native;

namespace Evlebex.App.Views;

/// <summary>
/// The viewer. Not ContentDialog, not Snackbar: an overlay does not take the
/// foreground away from the application that is about to paste the code.
/// </summary>
public partial class HudWindow : Window
{
    // Motion durations; the reduced one applies when client-area animation
    // is turned off.
    private static readonly TimeSpan EntryTime = TimeSpan.FromMilliseconds(350);
    private static readonly TimeSpan ReducedTime = TimeSpan.FromMilliseconds(150);
    private static readonly TimeSpan ExitTime = TimeSpan.FromMilliseconds(200);
    private static readonly TimeSpan HideDelay = TimeSpan.FromMilliseconds(250);

    private HudContent? _content;
    /// <summary>
    /// Raised by every Present and Dismiss. A Dismiss timer hides the window only if no call came
    /// after it, and 0 means hidden.
    /// </summary>
    private int _showGeneration;

    public HudWindow()
    {
        InitializeComponent();
        SourceInitialized += OnSourceInitialized;
    }

    /// <summary>
    /// The content currently shown, for behavior tests.
    /// </summary>
    internal HudContent? Shown => _content;

    /// <summary>
    /// Whether the viewer is on screen, for behavior tests.
    /// </summary>
    internal bool IsShown => IsVisible && _showGeneration > 0;

    /// <summary>
    /// The Cancel button's click, as the presentation sees it.
    /// </summary>
    internal event EventHandler? CancelClicked;

    /// <summary>
    /// Shows content, restarting the entry animation when the viewer was gone.
    /// </summary>
    internal void Present(HudContent content)
    {
        // Read before _showGeneration is raised, because IsShown depends on it.
        var wasShown = IsShown;
        Apply(content);
        _showGeneration++;

        // EnsureHandle gives a handle even before the first Show, for the native calls below.
        var handle = new WindowInteropHelper(this).EnsureHandle();

        // Opacity is never left animating to zero: an animation beats the
        // local value and would outlive the clock.
        if (!IsVisible)
        {
            // Clears a running exit fade before resetting to 0, or the animation would keep
            // overriding the local value.
            Capsule.BeginAnimation(OpacityProperty, null);
            Capsule.Opacity = 0;
            Show();
        }

        // Measure before the placement: the window has no size at all on its
        // first Show, and new text needs a laid-out size before it is placed.
        UpdateLayout();
        Position(handle);
        // Without Cancel the overlay is click-through. With Cancel it must take clicks.
        SetClickThrough(handle, !content.IsCancellable);

        // Bring the window to the top of the topmost band on every present,
        // without activating it.
        PInvoke.SetWindowPos(
            new HWND(handle),
            HWND.HWND_TOPMOST,
            0,
            0,
            0,
            0,
            SET_WINDOW_POS_FLAGS.SWP_NOACTIVATE | SET_WINDOW_POS_FLAGS.SWP_NOMOVE | SET_WINDOW_POS_FLAGS.SWP_NOSIZE | SET_WINDOW_POS_FLAGS.SWP_SHOWWINDOW);

        if (!wasShown)
        {
            AnimateIn();
        }
        else
        {
            // An exit fade may be running from a Dismiss, so it is stopped and full opacity is
            // restored without replaying the entry.
            Capsule.BeginAnimation(OpacityProperty, null);
            Capsule.Opacity = 1;
        }

        Announce(content);
    }

    /// <summary>
    /// Re-applies content to a viewer that is already shown. Presenting again
    /// would repeat the entry motion and the announcement.
    /// </summary>
    internal void Update(HudContent content)
    {
        // No announcement and no z-order change. It only relays out and re-places for the new
        // text.
        Apply(content);
        UpdateLayout();
        Position(new WindowInteropHelper(this).Handle);
    }

    /// <summary>
    /// How urgently an announcement is processed, by the content's priority.
    /// </summary>
    internal static AutomationNotificationProcessing ProcessingFor(HudPriority priority) =>
        priority switch
        {
            HudPriority.High => AutomationNotificationProcessing.ImportantMostRecent,
            HudPriority.Medium => AutomationNotificationProcessing.MostRecent,
            _ => AutomationNotificationProcessing.All
        };

    private void Announce(HudContent content)
    {
        // The peer is created if none exists yet, so the first announcement is not lost.
        var peer = UIElementAutomationPeer.FromElement(this) ??
                   UIElementAutomationPeer.CreatePeerForElement(this);
        peer?.RaiseNotificationEvent(
            AutomationNotificationKind.ActionCompleted,
            ProcessingFor(content.Priority),
            content.Message,
            "EvlebexHud");
    }

    protected override AutomationPeer OnCreateAutomationPeer() => new HudPeer(this);

    /// <summary>
    /// A stable class name for UI Automation clients.
    /// </summary>
    private sealed class HudPeer(HudWindow owner) : WindowAutomationPeer(owner)
    {
        protected override string GetClassNameCore() => "HudWindow";
    }

    private void OnSourceInitialized(object? sender, EventArgs e)
    {
        // Styles are set here, after the handle exists and before the window is first shown.
        var handle = new WindowInteropHelper(this).Handle;

        // NOACTIVATE so clicking Cancel never steals the foreground; TOOLWINDOW
        // keeps an overlay out of Alt+Tab and the taskbar; TOPMOST keeps it
        // above ordinary windows.
        const nint exNoActivate = 0x08000000;
        const nint exToolWindow = 0x00000080;
        const nint exTopmost = 0x00000008;

        var style = PInvoke.GetWindowLongPtr(
            new HWND(handle), WINDOW_LONG_PTR_INDEX.GWL_EXSTYLE);
        // OR keeps the styles WPF already set.
        PInvoke.SetWindowLongPtr(
            new HWND(handle),
            WINDOW_LONG_PTR_INDEX.GWL_EXSTYLE,
            style | exNoActivate | exToolWindow | exTopmost);

        // Clicks must not activate the window either: WM_MOUSEACTIVATE is
        // answered here.
        HwndSource.FromHwnd(handle)?.AddHook(WndProc);
    }

    /// Answers every mouse activation with MA_NOACTIVATE.
    private static nint WndProc(nint hwnd, int message, nint wParam, nint lParam, ref bool handled)
    {
        const int mouseActivate = 0x0021;

        if (message == mouseActivate)
        {
            // Handled so WPF's own processing does not activate the window.
            handled = true;
            return 3;
        }

        return IntPtr.Zero;
    }

    /// <summary>
    /// Shows the content's glyph, message and Cancel button.
    /// </summary>
    private void Apply(HudContent content)
    {
        _content = content;

        Glyph.Symbol = content.Symbol;
        Glyph.Filled = content.Filled;
        Glyph.SetResourceReference(Control.ForegroundProperty, content.Style switch
        {
            HudStyle.Success => "Brand.MintBrush",
            HudStyle.Warning => "Brand.WarningBrush",
            _ => "Brand.AccentBrush"
        });

        // The token is what gets grouped and split; SetName reads out the
        // joined message, so it stays whole for Narrator.
        var (prefix, token, suffix) = content.Parts();
        Message.Prefix = prefix;
        Message.Code = token;
        Message.Suffix = suffix;
        CancelButton.Visibility = content.IsCancellable ? Visibility.Visible : Visibility.Collapsed;
        // The name is set on the window so the whole message is read, not the split parts.
        AutomationProperties.SetName(this, content.Message);
    }

    /// <summary>
    /// Placement works in physical pixels of the foreground window's monitor.
    /// </summary>
    private void Position(IntPtr handle)
    {
        var monitor = Monitors.OfForegroundWindow();
        // Device-independent size is turned into physical pixels, so at scale 1.5 a 300-wide
        // layout is placed as 450.
        var width = (int)Math.Round(ActualWidth * monitor.Scale);
        var height = (int)Math.Round(ActualHeight * monitor.Scale);
        var (left, top) = HudPlacement.Place(monitor.WorkArea, width, height, monitor.Scale);

        // The window stays in the topmost band and is never activated.
        PInvoke.SetWindowPos(
            new HWND(handle),
            HWND.HWND_TOPMOST,
            left,
            top,
            width,
            height,
            SET_WINDOW_POS_FLAGS.SWP_NOACTIVATE);
    }

    /// <summary>
    /// Lets clicks pass through the viewer when there is nothing to cancel.
    /// </summary>
    private static void SetClickThrough(IntPtr handle, bool clickThrough)
    {
        const nint exTransparent = 0x00000020;

        var style = PInvoke.GetWindowLongPtr(
            new HWND(handle), WINDOW_LONG_PTR_INDEX.GWL_EXSTYLE);
        var updated = clickThrough ? style | exTransparent : style & ~exTransparent;
        // The style is written only when the bit actually changes.
        if (updated != style)
        {
            PInvoke.SetWindowLongPtr(new HWND(handle), WINDOW_LONG_PTR_INDEX.GWL_EXSTYLE, updated);
        }
    }

    private void AnimateIn()
    {
        // Reduced motion keeps a shorter fade and drops the slide.
        var time = SystemParameters.ClientAreaAnimation ? EntryTime : ReducedTime;
        var ease = new CubicEase { EasingMode = EasingMode.EaseOut };

        Capsule.BeginAnimation(OpacityProperty, new DoubleAnimation(0, 1, time) { EasingFunction = ease });
        if (SystemParameters.ClientAreaAnimation)
        {
            // A short slide down into place.
            Slide.BeginAnimation(
                TranslateTransform.YProperty,
                new DoubleAnimation(-24, 0, time) { EasingFunction = ease });
        }
        else
        {
            // A finished clock holds its value and outlives it.
            Slide.BeginAnimation(TranslateTransform.YProperty, null);
            Slide.Y = 0;
        }
    }

    private void OnCancelClick(object sender, RoutedEventArgs e) =>
        CancelClicked?.Invoke(this, EventArgs.Empty);

    internal void Dismiss()
    {
        // Calling this on a hidden window is a no-op and starts no timer.
        if (!IsVisible)
        {
            return;
        }

        // The captured generation lets a later Present or Dismiss cancel this hide.
        var generation = ++_showGeneration;

        var time = SystemParameters.ClientAreaAnimation ? ExitTime : ReducedTime;
        Capsule.BeginAnimation(
            OpacityProperty,
            new DoubleAnimation(0, time) { EasingFunction = new QuadraticEase { EasingMode = EasingMode.EaseIn } });

        // The 250 ms delay outlasts the 200 ms fade, so the window hides after it is transparent.
        var timer = new System.Windows.Threading.DispatcherTimer { Interval = HideDelay };
        timer.Tick += (_, _) =>
        {
            timer.Stop();
            if (generation == _showGeneration)
            {
                _showGeneration = 0;
                Hide();
            }
        };
        timer.Start();
    }
}
