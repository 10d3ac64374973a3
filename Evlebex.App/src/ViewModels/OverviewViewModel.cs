/*
 * Turns the AppModel into one OverviewSnapshot for the overview page to bind to, along with row
 * records for the connected and recent lists. The snapshot is built once in the constructor and
 * then rebuilt whole each time the model raises Changed, so every value on the page comes from the
 * same reading of the model. The commands are created once and reused by each rebuild, so the
 * buttons in a new snapshot keep the same command objects. Dispose detaches from Changed; until it
 * runs, the model's event keeps this view model reachable.
 */
using System.Windows.Input;
using Evlebex.App.Formatting;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Core.Log;
using Evlebex.Localization;
using Evlebex.AppModel;

namespace Evlebex.App.ViewModels;

/// <summary>One device currently paired and connected.</summary>
public sealed record ConnectedRow(string Title, string Platform, string AutomationName)
{
    /// <summary>
    /// Returns the automation name, so anything that shows the row as plain text gets that name
    /// rather than the record's member dump.
    /// </summary>
    public override string ToString() => AutomationName;
}

/// <summary>One of the overview's last few scans.</summary>
public sealed record RecentScanRow(string Time, string Code, string Device, Wpf.Ui.Controls.SymbolRegular Symbol, Controls.BadgeTint Tint, string Result, string AutomationName)
{
    public override string ToString() => AutomationName;
}

/// <summary>The overview page. Everything it shows comes from <see cref="Model.AppModel"/>, so it
/// repaints the moment the model does.</summary>
public sealed class OverviewViewModel : ObservableObject, IDisposable
{
    private readonly AppModel _model;
    private readonly IShellNavigator _navigator;
    /// <summary>
    /// The zone that scan times are shown in. It falls back to the local zone when the caller
    /// passes none.
    /// </summary>
    private readonly TimeZoneInfo _zone;
    private readonly RelayCommand _pair;
    private readonly RelayCommand _togglePause;
    private readonly RelayCommand _restart;
    private readonly RelayCommand _openFirewall;
    /// <summary>
    /// The latest snapshot. It is replaced whole on each change and never edited in place.
    /// </summary>
    private OverviewSnapshot _view;

    /// <summary>How many rows the recent list holds.</summary>
    public const int RecentScanCount = 6;

    public OverviewViewModel(AppModel model, IShellNavigator navigator, TimeZoneInfo? zone = null)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(navigator);

        _model = model;
        _navigator = navigator;
        _zone = zone ?? TimeZoneInfo.Local;

        _pair = new RelayCommand(_navigator.PresentPairing);
        // Reads Paused when the command runs, not when it is created, so this one command both
        // pauses and resumes.
        _togglePause = new RelayCommand(() => _model.SetPaused(!_model.Settings.Paused));
        // The task from the restart is discarded, so the command returns at once without waiting
        // for the receiver.
        _restart = new RelayCommand(() => _ = _model.RestartReceiverAsync());
        _openFirewall = new RelayCommand(_model.OpenFirewallSettings);
        ChangeOutput = new RelayCommand(() => _navigator.ShowSettings(SettingsTab.Output));
        ShowAll = new RelayCommand(() => _navigator.Show(ShellPageId.Log));

        // View has a value before any Changed event can replace it.
        _view = Build();
        _model.Changed += OnModelChanged;
    }

    /// <summary>Opens settings on its output section.</summary>
    public ICommand ChangeOutput { get; }
    /// <summary>Opens the log page.</summary>
    public ICommand ShowAll { get; }
    /// <summary>The pairing action.</summary>
    public ICommand Pair => _pair;

    /// <summary>The page title.</summary>
    public string Title => Strings.Get("main.overview");

    /// <summary>The Pair iPhone button's label.</summary>
    public string PairText => Strings.Get("main.pair_iphone");

    /// <summary>Everything the page shows, ready to bind.</summary>
    public OverviewSnapshot View
    {
        get => _view;
        private set => Set(ref _view, value);
    }

    public void Dispose()
    {
        _model.Changed -= OnModelChanged;
    }

    private void OnModelChanged(object? sender, EventArgs e)
    {
        View = Build();
    }

    private OverviewSnapshot Build()
    {
        AppModel model = _model;
        string hotkey = model.Settings.PauseHotkey;
        StatePresentation state = StatePresentation.For(model.State, model.Connected.Count, hotkey);
        DailyTotals totals = model.Today;
        bool hasPairedDevices = model.Devices.Count > 0;

        // Takes the first RecentScanCount entries in the order the log holds them. A log with
        // fewer entries gives fewer rows, and an empty log gives none.
        List<RecentScanRow> recent = model.Log
            .Take(RecentScanCount)
            .Select(Row)
            .ToList();

        // The how-it-works panel shows only when no devices are paired. Today and Recent also show
        // without paired devices once there is something to show: with no devices and 2 rejected
        // scans today, the Today tiles still appear. CanShowAll also needs a non-empty log, while
        // ShowAllVisible depends only on whether the log page is available.
        return new OverviewSnapshot
        {
            State = state,
            Action = ActionFor(model.State, hotkey),
            ShowHowItWorks = !hasPairedDevices,
            ShowToday = hasPairedDevices || totals.Typed + totals.NotTyped + totals.Rejected > 0,
            ShowConnected = hasPairedDevices,
            ShowRecent = hasPairedDevices || model.Log.Count > 0,
            Today =
            [
                new TileInfo(Strings.Get("overview.typed"), AppFormats.Number(totals.Typed),
                    ResultStyle.Symbol(OutcomeCategory.Typed), ResultStyle.Tint(OutcomeCategory.Typed)),
                new TileInfo(Strings.Get("overview.notTyped"), AppFormats.Number(totals.NotTyped),
                    ResultStyle.Symbol(OutcomeCategory.NotTyped), ResultStyle.Tint(OutcomeCategory.NotTyped)),
                new TileInfo(Strings.Get("overview.rejected"), AppFormats.Number(totals.Rejected),
                    ResultStyle.Symbol(OutcomeCategory.Rejected), ResultStyle.Tint(OutcomeCategory.Rejected))
            ],
            Connected = [.. model.Connected.Select(device => new ConnectedRow(
                DeviceText.Title(device), DeviceText.Platform(device), Strings.Format("overview.connected", DeviceText.Title(device))))],
            NoIphoneConnected = Strings.Get("tray.no_iphone_connected_right_now"),
            Preview = OutputPreviewText.For(model.Settings),
            InputMethodNotice = OutputPreviewText.InputMethodNotice(model.Status.InputMethod, model.Settings),
            HasInputMethodNotice = OutputPreviewText.InputMethodNotice(model.Status.InputMethod, model.Settings) != null,
            CanChangeOutput = _navigator.IsAvailable(ShellPageId.Settings),
            Recent = recent,
            CanShowAll = model.Log.Count > 0 && _navigator.IsAvailable(ShellPageId.Log),
            ShowAllVisible = _navigator.IsAvailable(ShellPageId.Log)
        };
    }

    /// <summary>
    /// Each problem state gets a primary, text-only button for its own fix, and Paused gets a
    /// primary Resume. Every other state falls to a secondary Pause button whose tooltip names the
    /// pause hotkey.
    /// </summary>
    private ActionButton ActionFor(OverviewState state, string hotkey)
    {
        switch (state)
        {
            case OverviewState.ReceiverError:
                return new ActionButton(Strings.Get("overview.restart_receiver"), Wpf.Ui.Controls.SymbolRegular.Empty, true, _restart);
            case OverviewState.NetworkBlocked:
                return new ActionButton(Strings.Get("overview.open_local_network_settings"), Wpf.Ui.Controls.SymbolRegular.Empty, true, _openFirewall);
            case OverviewState.NeedsPairing:
                return new ActionButton(Strings.Get("main.pair_iphone"), Wpf.Ui.Controls.SymbolRegular.Empty, true, _pair);
            case OverviewState.Paused:
                return new ActionButton(Strings.Get("overview.resume"), Wpf.Ui.Controls.SymbolRegular.Play24, true, _togglePause);
            default:
                return new ActionButton(Strings.Get("overview.pause"), Wpf.Ui.Controls.SymbolRegular.Pause24, false, _togglePause, Strings.Format("overview.pause_typing", hotkey));
        }
    }

    private RecentScanRow Row(LogEntry entry)
    {
        // The time is formatted in _zone, so a caller can pass a fixed zone in place of the local
        // one.
        string time = AppFormats.LongTime(entry.Date, _zone);
        string result = LogText.Result(entry.OutcomeCategory);
        // The automation name joins the time, the code passed through SpokenCode.Spell rather than
        // given raw, the device and the result, in the same order as the visible columns.
        return new RecentScanRow(
            time,
            entry.Code,
            entry.DeviceName,
            ResultStyle.Symbol(entry.OutcomeCategory),
            ResultStyle.Tint(entry.OutcomeCategory),
            result,
            $"{time}, {SpokenCode.Spell(entry.Code)}, {entry.DeviceName}, {result}");
    }
}
