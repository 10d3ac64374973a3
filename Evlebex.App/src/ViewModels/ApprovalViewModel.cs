using System.Windows.Input;
using Evlebex.App.Controls;
using Evlebex.App.Formatting;
using Evlebex.App.Mvvm;
using Evlebex.Core.Pipeline;
using Evlebex.Localization;
using Evlebex.Protocol;
using Evlebex.Protocol.Receiver;
using Wpf.Ui.Controls;

namespace Evlebex.App.ViewModels;

/// <summary>
/// The contents of the approval panel: who is asking, the code typed from the iPhone, the buttons and the
/// countdown until the request closes. The host owns the window; everything on screen is decided here.
///
/// Every piece of wording is resolved through the shared catalogue.
/// </summary>
public sealed class ApprovalViewModel : ObservableObject, IDisposable
{
    private readonly ApprovalSubject _subject;
    private readonly IApprovalEntry _entry;
    private readonly IClock _clock;
    private readonly Action<bool> _resolve;
    private readonly DateTimeOffset _deadline;

    private TimeSpan _remaining;
    private bool _disposed;

    /// <summary>
    /// Open an approval over a pairing request, checking the typed code with the protocol's entry.
    /// </summary>
    /// <remarks>
    /// The caller says whether the request is restating a paired name, because only the settings model
    /// knows.
    /// </remarks>
    public ApprovalViewModel(
        PairingRequest request, bool duplicateName, DateTimeOffset deadline, IClock clock, Action<bool> resolve)
        : this(ApprovalSubject.Of(request), duplicateName, ProtocolApprovalEntry.For(request),
               deadline, clock, resolve)
    {
    }

    /// <summary>
    /// Open an approval over any subject and any entry. The pairing request form delegates here.
    /// </summary>
    public ApprovalViewModel(
        ApprovalSubject subject, bool duplicateName, IApprovalEntry entry,
        DateTimeOffset deadline, IClock clock, Action<bool> resolve)
    {
        ArgumentNullException.ThrowIfNull(subject);
        ArgumentNullException.ThrowIfNull(entry);
        ArgumentNullException.ThrowIfNull(clock);
        ArgumentNullException.ThrowIfNull(resolve);

        _subject = subject;
        _entry = entry;
        _clock = clock;
        _resolve = resolve;
        _deadline = deadline;

        DuplicateName = duplicateName;
        AllowCommand = new RelayCommand(Allow, () => CanAllow);
        DenyCommand = new RelayCommand(Deny);

        // The countdown is computed once before the first tick, so the view shows a real value
        // straight away rather than zero; a deadline already passed gives zero and the loop below
        // never runs.
        _remaining = Remaining();
        // Deliberately not awaited: the loop runs on after the constructor returns and stops on
        // disposal or when the time left reaches zero.
        TickAsync();
    }

    /// <summary>Available only while the entry allows it.</summary>
    public RelayCommand AllowCommand { get; }

    /// <summary>Always available.</summary>
    public ICommand DenyCommand { get; }

    /// <summary>
    /// The iPhone is asking under a name another paired device already uses, so the view shows a warning row.
    /// </summary>
    public bool DuplicateName { get; }

    public string WindowTitle => Strings.Get("approval.allow_iphone");

    /// <summary>Names the iPhone and says what allowing it will mean here.</summary>
    public string Title => Strings.Format("approval.allow_to_send_scans", _subject.DeviceName, _subject.ShortId);

    public string Subtitle => Strings.Get("approval.scans_from_this_iphone_will_be_typed_on_this_mac");

    public string DeviceIdLabel => Strings.Get("approval.device_id");

    /// <summary>Grouped so it can be read and compared.</summary>
    public string DeviceId => DeviceText.Grouped(_subject.DeviceId);

    public string AddressLabel => Strings.Get("approval.address");
    public string Address => _subject.Host;

    public string VersionLabel => Strings.Get("approval.version");

    /// <summary>Platform and version, or empty when the iPhone sent neither.</summary>
    public string Version => DeviceText.Platform(_subject.Platform, _subject.AppVersion) ?? "";

    public string DuplicateNameText => Strings.Get("approval.a_device_with_this_name_is_already_paired");

    public string Prompt => Strings.Get("approval.enter_the_6_digit_code_shown_on_the_iphone");

    public string CodeFieldName => Strings.Get("approval.verification_code");
    public string Placeholder => "000000";

    public string DenyText => Strings.Get("approval.deny");
    public string AllowText => Strings.Get("approval.allow");

    public string TypedCode => _entry.TypedCode;

    public bool CanAllow => _entry.CanAllow;

    /// <summary>What the status line is saying, as a kind the view can colour.</summary>
    public ApprovalStatusKind StatusKind =>
        _entry.CodeMatches
            ? ApprovalStatusKind.Match
            : _entry.WrongAttempts > 0 ? ApprovalStatusKind.Wrong : ApprovalStatusKind.Hint;

    public string StatusText => StatusKind switch
    {
        ApprovalStatusKind.Match => Strings.Get("approval.the_code_matches"),
        ApprovalStatusKind.Wrong => Strings.Plural("approval.wrong_code_tries_left", _entry.AttemptsLeft),
        _ => Strings.Get("approval.only_allow_an_iphone_you_recognise"),
    };

    /// <summary>A check mark when the code lines up, a cross when it does not, nothing until it is worth saying.</summary>
    public SymbolRegular StatusSymbol => StatusKind switch
    {
        ApprovalStatusKind.Match => SymbolRegular.Checkmark12,
        ApprovalStatusKind.Wrong => SymbolRegular.DismissCircle16,
        _ => SymbolRegular.Empty,
    };

    public BadgeTint StatusTint =>
        StatusKind == ApprovalStatusKind.Wrong ? BadgeTint.Danger : BadgeTint.Accent;

    public string ClosesIn => Strings.Format("approval.closes_in", AppFormats.Countdown(_remaining));

    /// <summary>
    /// Hands the typed text to the entry and refreshes the status; the request is denied when the entry
    /// reports so.
    /// </summary>
    public void SetTypedCode(string text)
    {
        ArgumentNullException.ThrowIfNull(text);

        // The entry's answer means the request must be denied, so it is kept and acted on only
        // after the view has been told about every change.
        bool triesUsedUp = _entry.SetTypedCode(text);

        // Every property that reads the entry is raised by hand, because the entry itself raises
        // nothing; a new property derived from it must be added here as well.
        OnPropertyChanged(nameof(TypedCode));
        OnPropertyChanged(nameof(CanAllow));
        OnPropertyChanged(nameof(StatusKind));
        OnPropertyChanged(nameof(StatusText));
        OnPropertyChanged(nameof(StatusSymbol));
        OnPropertyChanged(nameof(StatusTint));
        // Without this the Allow button keeps the enabled state it had before the text changed.
        AllowCommand.NotifyCanExecuteChanged();

        if (triesUsedUp)
        {
            _resolve(false);
        }
    }

    /// <summary>
    /// Only sets a flag; a delay already running still finishes, and the tick loop checks the flag
    /// after it.
    /// </summary>
    public void Dispose() => _disposed = true;

    private void Allow()
    {
        // Checked again at execution, because the command can be run by a caller that skipped the
        // CanExecute test.
        if (_entry.CanAllow)
        {
            _resolve(true);
        }
    }

    private void Deny() => _resolve(false);

    private TimeSpan Remaining()
    {
        // Clamped at zero so the countdown never shows a negative time, for example when the clock
        // moves past the deadline between ticks.
        TimeSpan left = _deadline - _clock.UtcNow;
        return left < TimeSpan.Zero ? TimeSpan.Zero : left;
    }

    private async Task TickAsync()
    {
        while (!_disposed && _remaining > TimeSpan.Zero)
        {
            await _clock.DelayAsync(TimeSpan.FromSeconds(1), CancellationToken.None);
            // The delay may end after disposal; returning here keeps a disposed model from raising
            // changes.
            if (_disposed)
            {
                return;
            }

            // Recomputed from the deadline each second rather than subtracting one second, so a
            // slow or late delay does not make the countdown drift.
            _remaining = Remaining();
            OnPropertyChanged(nameof(ClosesIn));
        }
    }
}
