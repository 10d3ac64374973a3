using System.ComponentModel;
using System.Windows.Input;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.AppModel;
using Evlebex.Core.Pipeline;
using Evlebex.Localization;

namespace Evlebex.App.ViewModels;

/// <summary>
/// The first run: let the phone find this computer (Network), pair it (Pair), then scan into the
/// app's own field (Try it). Finishing saves <c>WelcomeCompleted</c> and raises <see cref="Finished"/>.
/// </summary>
/// <remarks>
/// A pairing code is shown only while the Pair step is on screen and the window is not hidden, so
/// no code renders off screen.
/// </remarks>
public sealed class WelcomeViewModel : ObservableObject, IDisposable
{
    private static readonly WelcomeStep[] Steps = [WelcomeStep.Network, WelcomeStep.Pair, WelcomeStep.TryIt];

    private readonly AppModel _model;
    private readonly IPairingService _pairingService;
    private readonly IPairingLinkClipboard _clipboard;
    private readonly IClock _clock;
    private readonly ITryIt _tryIt;
    private readonly IStartupEntry _startup;
    private readonly IAlertPresenter _alerts;
    private readonly IUiDispatcher _dispatcher;
    private WelcomeStep _step;
    private PairingViewModel? _pairing;
    private bool _openAtLogin;
    private bool _suspended;
    private bool _isActive = true;

    public WelcomeViewModel(
        AppModel model,
        IPairingService pairing,
        IPairingLinkClipboard clipboard,
        IClock clock,
        ITryIt tryIt,
        IStartupEntry startup,
        IAlertPresenter alerts,
        IUiDispatcher dispatcher)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(pairing);
        ArgumentNullException.ThrowIfNull(clipboard);
        ArgumentNullException.ThrowIfNull(clock);
        ArgumentNullException.ThrowIfNull(tryIt);
        ArgumentNullException.ThrowIfNull(startup);
        ArgumentNullException.ThrowIfNull(alerts);
        ArgumentNullException.ThrowIfNull(dispatcher);
        _model = model;
        _pairingService = pairing;
        _clipboard = clipboard;
        _clock = clock;
        _tryIt = tryIt;
        _startup = startup;
        _alerts = alerts;
        _dispatcher = dispatcher;

        Continue = new RelayCommand(OnContinue);
        Back = new RelayCommand(() => GoTo(Steps[Math.Max(0, Index - 1)]), () => Index > 0);
        PairLater = new RelayCommand(() => GoTo(WelcomeStep.TryIt));
        PairAnother = new RelayCommand(RestartPairing);
        OpenFirewall = new RelayCommand(_model.OpenFirewallSettings);

        _model.Changed += OnModelChanged;
        _tryIt.Changed += OnTryItChanged;
    }

    /// <summary>Raised once, when the last step is done.</summary>
    public event EventHandler? Finished;

    /// <summary>True until the welcome finishes.</summary>
    public bool IsActive
    {
        get => _isActive;
        private set => Set(ref _isActive, value);
    }

    public WelcomeStep Step => _step;

    public bool IsNetworkStep => _step == WelcomeStep.Network;

    public bool IsPairStep => _step == WelcomeStep.Pair;

    public bool IsTryItStep => _step == WelcomeStep.TryIt;

    /// <summary>The steps as the rail lists them.</summary>
    public IReadOnlyList<WelcomeRailRow> Rail =>
    [
        .. Steps.Select((step, index) => new WelcomeRailRow(index + 1, TitleOf(step), step == _step, index < Index)),
    ];

    /// <summary>The inline pairing panel; null outside the Pair step and while suspended.</summary>
    public PairingViewModel? Pairing
    {
        get => _pairing;
        private set => Set(ref _pairing, value);
    }

    /// <summary>True while a pairing code is on screen, so the window keeps out of screen captures.</summary>
    public bool ShowsPairingCode => _pairing?.Panel is PairingCodePanel;

    /// <summary>True once a phone is paired, by this welcome or before it.</summary>
    public bool IsPaired => _model.Devices.Count > 0 || _pairing?.IsFinished == true;

    /// <summary>Whether the try-it field has focus; only then may the app type into itself.</summary>
    public bool FieldFocused
    {
        set => _tryIt.SetFieldFocused(value);
    }

    /// <summary>Applied when the welcome finishes.</summary>
    public bool OpenAtLogin
    {
        get => _openAtLogin;
        set => Set(ref _openAtLogin, value);
    }

    public bool CanChangeStartup => _startup.State != StartupState.Unavailable;

    public ICommand Continue { get; }

    public RelayCommand Back { get; }

    public ICommand PairLater { get; }

    public ICommand PairAnother { get; }

    public ICommand OpenFirewall { get; }

    public string Title => Strings.Get("welcome.welcome_to_evlebex");

    public string Subtitle => Strings.Get("welcome.scan_with_your_iphone_type_into_any_app_on_this");

    public string PrivacyNote => Strings.Get("welcome.end_to_end_encrypted_with_no_server_account_or");

    public string ContinueText => Strings.Get("welcome.continue");

    public string BackText => Strings.Get("welcome.back");

    public string NetworkHeading => Strings.Get("welcome.let_your_iphone_find_this_mac");

    public string NetworkText => Strings.Get("welcome.evlebex_receives_scans_directly_over_your_local");

    public string NetworkNote => Strings.Get("welcome.when_you_continue_macos_asks_whether_evlebex");

    public bool FirewallBlocked => _model.Status.Firewall == FirewallState.Blocked;

    /// <summary>What the firewall allows; empty while that is not known.</summary>
    public string FirewallText => _model.Status.Firewall switch
    {
        FirewallState.Allowed => Strings.Get("welcome.firewall_allowed"),
        FirewallState.Blocked => Strings.Get("welcome.firewall_blocked"),
        _ => "",
    };

    public string PairHint => Strings.Get("welcome.scan_the_code_with_evlebex_for_iphone_then");

    public string PairLaterText => Strings.Get("welcome.pair_later");

    public string PairAnotherText => Strings.Get("welcome.pair_another_iphone");

    public string PairedText => Strings.Get("welcome.your_iphone_is_paired");

    /// <summary>"Counter iPhone can send scans to this PC", naming the phone paired last.</summary>
    public string PairedNote =>
        (_pairing?.Session?.PairedDeviceName ?? _model.Devices.LastOrDefault()?.Name) is { } name
            ? Strings.Format("welcome.can_send_scans_to_this_mac", name)
            : "";

    public string TryItHeading => Strings.Get("welcome.try_it");

    public string TryItText => IsPaired
        ? Strings.Get("welcome.click_the_field_below_then_scan_any_barcode_with")
        : Strings.Get("welcome.pair_your_iphone_first_to_try_a_scan");

    public string TryItPlaceholder => Strings.Get("welcome.scans_appear_here");

    /// <summary>"It works!" with the code typed into the field; empty until one arrives.</summary>
    public string TryItResult => _tryIt.TypedCode is { Length: > 0 } code
        ? Strings.Format("welcome.it_works_evlebex_typed", code)
        : "";

    public string OpenAtLoginText => Strings.Get("general.open_evlebex_when_i_log_in");

    private int Index => Array.IndexOf(Steps, _step);

    /// <summary>Moves to a step; the pairing code is shown only on the Pair step.</summary>
    public void GoTo(WelcomeStep step)
    {
        _step = step;
        UpdatePairing();
        Back.NotifyCanExecuteChanged();
        OnPropertyChanged(string.Empty);
    }

    /// <summary>The window was hidden: the pairing code stops showing.</summary>
    public void Suspend()
    {
        _suspended = true;
        UpdatePairing();
    }

    /// <summary>The window is shown again: a Pair step shows a code again.</summary>
    public void Resume()
    {
        _suspended = false;
        UpdatePairing();
    }

    public void Dispose()
    {
        _model.Changed -= OnModelChanged;
        _tryIt.Changed -= OnTryItChanged;
        _tryIt.SetFieldFocused(false);
        EndPairing();
    }

    private static string TitleOf(WelcomeStep step) => step switch
    {
        WelcomeStep.Network => Strings.Get("welcome.local_network"),
        WelcomeStep.Pair => Strings.Get("pairing.pair_iphone"),
        _ => Strings.Get("welcome.try_it"),
    };

    private void OnContinue()
    {
        if (_step != WelcomeStep.TryIt)
        {
            GoTo(Steps[Index + 1]);
            return;
        }

        Finish();
    }

    private void Finish()
    {
        // Launch at login is asked for only when wanted; a refusal offers the settings page, as
        // the General settings do.
        if (_openAtLogin && !_startup.TrySet(true) && _alerts.Show(AppAlerts.StartupFailed()) == AlertOutcome.Primary)
        {
            _startup.OpenSettings();
        }

        EndPairing();
        _model.UpdateSettings(settings => settings with { WelcomeCompleted = true });
        IsActive = false;
        Finished?.Invoke(this, EventArgs.Empty);
    }

    private void UpdatePairing()
    {
        bool wanted = _isActive && !_suspended && _step == WelcomeStep.Pair;
        if (wanted && _pairing is null)
        {
            StartPairing();
        }
        else if (!wanted)
        {
            EndPairing();
        }
    }

    private void StartPairing()
    {
        // The inline panel stays after pairing, so the person sees the result and continues.
        PairingViewModel pairing = new(_pairingService, _clipboard, _clock, closesWhenPaired: false);
        pairing.PropertyChanged += OnPairingChanged;
        Pairing = pairing;
        pairing.Start();
        OnPropertyChanged(nameof(ShowsPairingCode));
    }

    private void RestartPairing()
    {
        EndPairing();
        UpdatePairing();
    }

    private void EndPairing()
    {
        if (_pairing is not { } pairing)
        {
            return;
        }

        pairing.PropertyChanged -= OnPairingChanged;
        Pairing = null;
        pairing.Dispose();
        OnPropertyChanged(nameof(ShowsPairingCode));
    }

    private void OnPairingChanged(object? sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(nameof(ShowsPairingCode));
        OnPropertyChanged(nameof(IsPaired));
        OnPropertyChanged(nameof(PairedNote));
    }

    // The model raises Changed on the UI thread.
    private void OnModelChanged(object? sender, EventArgs e) => OnPropertyChanged(string.Empty);

    // The try-it source may raise Changed on any thread.
    private void OnTryItChanged(object? sender, EventArgs e)
    {
        if (_dispatcher.CheckAccess())
        {
            OnPropertyChanged(nameof(TryItResult));
        }
        else
        {
            _dispatcher.Post(() => OnPropertyChanged(nameof(TryItResult)));
        }
    }
}
