using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Evlebex.App.Controls;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Core.Pipeline;
using Evlebex.Localization;
using Evlebex.Protocol;
using Wpf.Ui.Controls;

namespace Evlebex.App.ViewModels;

/// <summary>
/// Backs the small window that shows the pairing code.
///
/// This decides what the window is saying - a fresh code to scan, a phone that is waiting for
/// approval, a phone that has paired, a code that ran out - and what the window can do about it:
/// copy the pairing link, make a new code, or go away. The code, the countdown and the state of
/// the phone all come from <see cref="IPairingSession"/>, so the number on screen is the number
/// the phone must type.
/// </summary>
public sealed class PairingViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// Long enough to read that the link is on the clipboard, short enough that the confirmation
    /// has gone before anyone reaches for the Clipboard again.
    /// </summary>
    public static readonly TimeSpan CopiedTime = TimeSpan.FromSeconds(2);

    /// <summary>
    /// How long the "Couldn't copy" message stays up. Longer than <see cref="CopiedTime"/>, since
    /// nothing else in the window says that the copy did not happen.
    /// </summary>
    public static readonly TimeSpan CopyFailedTime = TimeSpan.FromSeconds(5);

    /// <summary>How long the window stays up after the phone has paired, before putting itself away.</summary>
    public static readonly TimeSpan CloseDelay = TimeSpan.FromSeconds(2);

    /// <summary>
    /// Asks the window to close. The window closes itself in response.
    /// </summary>
    public event EventHandler? CloseRequested;

    private readonly IPairingService _service;
    private readonly IPairingLinkClipboard _clipboard;
    private readonly IClock _clock;
    private readonly bool _closesWhenPaired;

    private IPairingSession? _session;
    private PairingPanel _panel = new PairingBusyPanel(Strings.Get("pairing.getting_ready"));
    private TimeSpan _remaining;
    private bool _copied;
    private bool _copyFailed;

    /// <summary>
    /// The "Copied" / "Couldn't copy" message is forgotten after <see cref="CopiedTime"/> /
    /// <see cref="CopyFailedTime"/>, unless someone has pressed copy again in the meantime -
    /// whichever outcome that produced is what stays up, not whichever press armed the timer
    /// first.
    /// </summary>
    private int _copiedGeneration;

    /// <summary>
    /// Bumped by <see cref="Refresh"/> whenever the phase changes, so a countdown that is still
    /// sleeping finds out it is no longer needed instead of ticking on underneath a different
    /// phase.
    /// </summary>
    private int _tickGeneration;

    private bool _disposed;

    public PairingViewModel(
        IPairingService service,
        IPairingLinkClipboard clipboard,
        IClock clock,
        bool closesWhenPaired)
    {
        ArgumentNullException.ThrowIfNull(service);
        ArgumentNullException.ThrowIfNull(clipboard);
        ArgumentNullException.ThrowIfNull(clock);

        _service = service;
        _clipboard = clipboard;
        _clock = clock;
        _closesWhenPaired = closesWhenPaired;

        CopyLink = new RelayCommand(CopyTheLink, () => CanCopy);
        Regenerate = new RelayCommand(() => _session?.Regenerate(), () => CanRegenerate);
        Close = new RelayCommand(() => CloseRequested?.Invoke(this, EventArgs.Empty));
    }

    public string Title => Strings.Get("pairing.pair_iphone");

    public string Subtitle => Strings.Get("pairing.scan_this_code_with_evlebex_for_iphone_pairing");

    public string RegenerateText => Strings.Get("pairing.regenerate");

    public string CancelText => Strings.Get("alert.cancel");

    public string DoneText => Strings.Get("pairing.done");

    public string CopyToolTip => Strings.Get("pairing.copy_the_pairing_link_then_tap_paste_on_the");

    public string CopyText => Strings.Get(_copied ? "pairing.copied" : "pairing.copy_link");

    public SymbolRegular CopyIcon => _copied ? SymbolRegular.Checkmark24 : SymbolRegular.Copy24;

    /// <summary>
    /// The "Couldn't copy" message, shown only while the copy has failed and there is still a
    /// code on screen whose link could be copied.
    /// </summary>
    public string CopyFailedText => _copyFailed && CanCopy ? Strings.Get("pairing.copy_failed") : "";

    /// <summary>
    /// The pairing session, or <c>null</c> until <see cref="Start"/> has been called.
    /// </summary>
    public IPairingSession? Session => _session;

    public PairingPanel Panel
    {
        get => _panel;
        private set => Set(ref _panel, value);
    }

    public TimeSpan Remaining
    {
        get => _remaining;
        private set => Set(ref _remaining, value);
    }

    public TimeSpan Total => ProtocolInfo.PairingTtl;

    public bool IsFinished => _session?.Phase == PairingPhase.Paired;

    public bool CanCopy =>
        _session is { Phase: PairingPhase.ShowingCode } and var session && session.Link is not null;

    /// <summary>
    /// Regenerate is allowed from a shown code and from every end state except Paired, and never
    /// while a code is being prepared or a phone awaits approval.
    /// </summary>
    public bool CanRegenerate => _session is { } session
        && session.Phase is not (PairingPhase.Preparing or PairingPhase.WaitingForApproval or PairingPhase.Paired);

    public RelayCommand CopyLink { get; }
    public RelayCommand Regenerate { get; }
    public ICommand Close { get; }

    /// <summary>
    /// Begins a pairing session and starts showing what it reports.
    ///
    /// Until this runs the window shows a "getting ready" <see cref="PairingBusyPanel"/>.
    /// </summary>
    public void Start()
    {
        // The handler is attached after Begin returns, so Refresh runs once here to show whatever
        // phase the session already reached.
        _session = _service.Begin();
        _session.PropertyChanged += OnSessionChanged;
        Refresh();
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        // Bumping the tick generation stops any countdown that is still sleeping; it sees the new
        // value on waking and returns without touching Remaining.
        _tickGeneration += 1;

        if (_session is { } session)
        {
            session.PropertyChanged -= OnSessionChanged;
            // Ends the service session only if Start ran; a view model disposed before Start has
            // nothing to end.
            _service.End();
        }
    }

    /// <summary>
    /// What to put in place of the pairing code, or - while there is no code to show - what is
    /// happening instead, which is always worth saying plainly rather than leaving the area
    /// empty.
    /// </summary>
    public static PairingPanel PanelFor(IPairingSession session)
    {
        ArgumentNullException.ThrowIfNull(session);

        switch (session.Phase)
        {
            // A ShowingCode phase with no link yet falls through to the default "getting ready"
            // panel instead of drawing an empty code.
            case PairingPhase.ShowingCode when session.Link is { } link:
                return new PairingCodePanel(
                    link,
                    new[]
                    {
                        Strings.Get("pairing.open_evlebex_on_your_iphone"),
                        Strings.Get("pairing.tap_computer_then_scan_pairing_code"),
                        Strings.Get("pairing.point_the_camera_at_this_code"),
                        Strings.Get("pairing.type_the_6_digit_code_from_the_iphone_into_the"),
                    },
                    Strings.Get("pairing.the_code_works_once_for_5_minutes"),
                    session.Hosts.Count == 0
                        ? null
                        : Strings.Format(
                            "pairing.this_mac_port",
                            string.Join(", ", session.Hosts.Take(3)),
                            session.Port.ToString(CultureInfo.InvariantCulture)));

            case PairingPhase.WaitingForApproval:
                return new PairingBusyPanel(
                    Strings.Get("pairing.waiting_for_approval"),
                    Strings.Get("pairing.type_the_6_digit_code_shown_on_the_iphone_into"));

            case PairingPhase.Paired:
                return new PairingMessagePanel(
                    SymbolRegular.Checkmark24,
                    Filled: false,
                    BadgeTint.Accent,
                    Strings.Format("pairing.paired_with", session.PairedDeviceName ?? ""),
                    Strings.Get("pairing.scans_from_this_iphone_are_typed_into_the_app_in"));

            case PairingPhase.Declined:
                return new PairingMessagePanel(
                    SymbolRegular.Dismiss24,
                    Filled: false,
                    BadgeTint.Danger,
                    Strings.Get("pairing.pairing_was_declined"),
                    Strings.Get("pairing.click_regenerate_to_try_again"));

            case PairingPhase.Expired:
                return new PairingMessagePanel(
                    SymbolRegular.Clock24,
                    Filled: false,
                    BadgeTint.Warning,
                    Strings.Get("pairing.this_code_expired"),
                    Strings.Get("pairing.codes_work_for_5_minutes_and_only_once_click"));

            case PairingPhase.Failed:
                return new PairingMessagePanel(
                    SymbolRegular.ErrorCircle24,
                    Filled: true,
                    BadgeTint.Warning,
                    Strings.Get("pairing.evlebex_couldnt_start_listening_for_iphone"),
                    Strings.Get("pairing.check_that_this_mac_is_connected_to_a_network"));

            case PairingPhase.SaveFailed:
                return new PairingMessagePanel(
                    SymbolRegular.ErrorCircle24,
                    Filled: true,
                    BadgeTint.Warning,
                    Strings.Get("pairing.evlebex_couldnt_save_the_pairing"),
                    Strings.Get("pairing.make_sure_your_login_keychain_is_unlocked_then"));

            default:
                return new PairingBusyPanel(Strings.Get("pairing.getting_ready"));
        }
    }

    private void OnSessionChanged(object? sender, PropertyChangedEventArgs e) => Refresh();

    private void Refresh()
    {
        // Session events can still arrive after Dispose or before Start; both leave the window as
        // it is.
        if (_session is not { } session || _disposed)
        {
            return;
        }

        // Panel and Remaining are set before the notifications below so bindings that re-read
        // CanCopy and the rest see the new phase.
        Panel = PanelFor(session);
        Remaining = RemainingOf(session);

        // These are computed from the session rather than stored, so they are raised by hand on
        // every session change.
        OnPropertyChanged(nameof(IsFinished));
        OnPropertyChanged(nameof(CanCopy));
        OnPropertyChanged(nameof(CopyFailedText));
        OnPropertyChanged(nameof(CanRegenerate));
        // Commands re-query CanExecute only when told, so without this the buttons would keep the
        // enablement of the previous phase.
        CopyLink.NotifyCanExecuteChanged();
        Regenerate.NotifyCanExecuteChanged();

        if (session.Phase == PairingPhase.ShowingCode)
        {
            // The generation is bumped before the new tick starts, so any tick still sleeping for
            // an earlier code sees a mismatch when it wakes and returns instead of running
            // alongside this one.
            TickAsync(unchecked(++_tickGeneration));
        }
        else
        {
            // A tick already running for the old code must stop.
            _tickGeneration += 1;
        }

        // Only windows created to close on pairing put themselves away; otherwise the paired
        // message stays until the person closes it.
        if (session.Phase == PairingPhase.Paired && _closesWhenPaired)
        {
            // Refresh can run more than once while paired, so the close can be scheduled more
            // than once; CloseSoonAsync checks that the pairing is still finished before asking.
            CloseSoonAsync();
        }
    }

    /// <summary>
    /// How long the code on screen has left. There is no code to time out while none is shown,
    /// so that is zero.
    /// </summary>
    private TimeSpan RemainingOf(IPairingSession? session)
    {
        if (session is not { Phase: PairingPhase.ShowingCode, ExpiresAt: { } expiresAt })
        {
            return TimeSpan.Zero;
        }

        // Clamped at zero so a code whose expiry has passed but whose phase has not yet moved on
        // shows 0:00 rather than a negative time. For example, expiry 10:05:00 read at 10:05:03
        // gives minus three seconds, shown as zero.
        return AtLeastZero(expiresAt - _clock.UtcNow);
    }

    private static TimeSpan AtLeastZero(TimeSpan value) => value < TimeSpan.Zero ? TimeSpan.Zero : value;

    /// <summary>
    /// Carries the countdown along while the code is on screen.
    ///
    /// Each tick re-reads the session rather than counting down on its own, so the figure can
    /// never drift away from what the session reports.
    /// </summary>
    private async Task TickAsync(int generation)
    {
        while (generation == _tickGeneration && _session is { } session)
        {
            await _clock.DelayAsync(TimeSpan.FromSeconds(1), CancellationToken.None);

            // Re-checked after the sleep, since the phase may have changed or the view model been
            // disposed while this tick was waiting.
            if (generation != _tickGeneration || _disposed)
            {
                return;
            }

            Remaining = RemainingOf(session);
        }
    }

    private async Task CloseSoonAsync()
    {
        await _clock.DelayAsync(CloseDelay, CancellationToken.None);

        // Checked again after the delay because the window may have been disposed, or the session
        // may have left Paired (for example after a regenerate), in the meantime.
        if (!_disposed && IsFinished)
        {
            CloseRequested?.Invoke(this, EventArgs.Empty);
        }
    }

    private void CopyTheLink()
    {
        // No link means nothing to copy; the command is normally disabled then, but this covers a
        // press racing a phase change.
        if (_session?.Link is not { } link)
        {
            return;
        }

        if (!TryCopy(link))
        {
            // Not silent: the window says why, rather than implying the link is on the
            // clipboard when it is not. TryCopy has already swallowed the failure, so there is
            // nothing to catch here, only a different message.
            _copied = false;
            _copyFailed = true;
            NotifyCopy();
            // Each press takes a new generation, so only the timer armed by the latest press
            // clears the message; an earlier timer finds a newer generation and leaves the latest
            // outcome up.
            ForgetCopiedAsync(unchecked(++_copiedGeneration), CopyFailedTime);
            return;
        }

        _copied = true;
        _copyFailed = false;
        NotifyCopy();
        ForgetCopiedAsync(unchecked(++_copiedGeneration), CopiedTime);
    }

    private bool TryCopy(string link)
    {
        try
        {
            return _clipboard.Copy(link);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException
                                                    and not AccessViolationException)
        {
            return false;
        }
    }

    private async Task ForgetCopiedAsync(int generation, TimeSpan delay)
    {
        await _clock.DelayAsync(delay, CancellationToken.None);

        if (generation == _copiedGeneration && !_disposed)
        {
            _copied = false;
            _copyFailed = false;
            NotifyCopy();
        }
    }

    private void NotifyCopy()
    {
        OnPropertyChanged(nameof(CopyText));
        OnPropertyChanged(nameof(CopyIcon));
        OnPropertyChanged(nameof(CopyFailedText));
    }
}
