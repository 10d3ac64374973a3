using System.Runtime.CompilerServices;
using System.Windows.Input;
using Evlebex.App.Controls;
using Evlebex.App.Formatting;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using Evlebex.Localization;
using Wpf.Ui.Controls;

namespace Evlebex.App.ViewModels;

/// <summary>
/// One recent scan as the tray flyout shows it. The time column shows the copied mark while the
/// row's code is the one just put on the clipboard.
/// </summary>
public sealed record TrayScanRow(
    Guid Id,
    string Code,
    SymbolRegular Symbol,
    BadgeTint Tint,
    string Time,
    string AutomationName)
{
    /// <summary>
    /// Screen readers and any control that shows the row as text read this name, so it carries the
    /// spelled code and the result rather than the record's default dump.
    /// </summary>
    public override string ToString() => AutomationName;
}

/// <summary>
/// Everything the tray flyout shows, rebuilt whole whenever the model changes or the copied mark
/// comes or goes.
/// </summary>
public sealed record TrayFlyoutSnapshot
{
    public required StatePresentation State { get; init; }

    /// <summary>The small line under the title.</summary>
    public required string Subtitle { get; init; }

    public bool IsPaused { get; init; }

    /// <summary>What follows each scan. The custom choice is only offered when the current
    /// setting is none of the presets.</summary>
    public IReadOnlyList<AfterScanSegment> Segments { get; init; } = Array.Empty<AfterScanSegment>();
    /// <summary>
    /// Always one of the flyout's own segment instances, so a selector comparing by reference finds
    /// it in Segments.
    /// </summary>
    public required AfterScanSegment SelectedSegment { get; init; }

    public IReadOnlyList<string> Connected { get; init; } = Array.Empty<string>();

    /// <summary><c>tray.no_iphone_paired_yet</c> when nothing has ever been paired, otherwise
    /// <c>tray.no_iphone_connected</c>.</summary>
    public string NoConnected { get; init; } = "";

    public IReadOnlyList<TrayScanRow> Recent { get; init; } = Array.Empty<TrayScanRow>();

    public string Footer { get; init; } = "";

    public bool CanOpenSettings { get; init; }
}

/// <summary>
/// The tray flyout: pause, the after-each-scan choice, who is connected, the latest scans, and
/// pair / open / settings / quit.
/// </summary>
public sealed class TrayFlyoutViewModel : ObservableObject, IDisposable
{
    /// <summary>The newest this many scans are shown.</summary>
    public const int RecentScanCount = 5;

    /// <summary>How long the copied mark stays.</summary>
    public static readonly TimeSpan CopiedTime = TimeSpan.FromSeconds(2);

    private readonly AppModel _model;
    private readonly IShellNavigator _navigator;
    private readonly IClipboardText _clipboard;
    private readonly IClock _clock;
    private readonly TimeZoneInfo _zone;

    /// <summary>
    /// Built in the constructor before Changed is subscribed, so View is never null when first
    /// bound.
    /// </summary>
    private TrayFlyoutSnapshot _view;

    /// <summary>Which scan's code was last copied, while its mark is shown.</summary>
    private Guid? _copied;

    /// <summary>Bumped with each copy, so an earlier countdown knows it has been superseded and
    /// ends quietly.</summary>
    private int _copiedGeneration;

    /// <summary>
    /// Made once and reused by every Build, so the selected segment stays the same object across
    /// rebuilds.
    /// </summary>
    private readonly AfterScanSegment _enter = new(Strings.Get("tray.enter"), AfterScanPreset.Enter);
    private readonly AfterScanSegment _tab = new(Strings.Get("tray.tab"), AfterScanPreset.Tab);
    private readonly AfterScanSegment _none = new(Strings.Get("tray.none"), AfterScanPreset.None);
    private readonly AfterScanSegment _custom = new(Strings.Get("tray.custom"), null);

    /// <param name="zone">The time zone a scan's time is shown in; the local zone when
    /// omitted.</param>
    public TrayFlyoutViewModel(AppModel model, IShellNavigator navigator, IClipboardText clipboard,
        IClock clock, TimeZoneInfo? zone = null)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(navigator);
        ArgumentNullException.ThrowIfNull(clipboard);
        ArgumentNullException.ThrowIfNull(clock);

        _model = model;
        _navigator = navigator;
        _clipboard = clipboard;
        _clock = clock;
        _zone = zone ?? TimeZoneInfo.Local;

        Pair = new RelayCommand(() => Run(_navigator.PresentPairing));
        Open = new RelayCommand(() => Run(_navigator.OpenMainWindow));
        OpenSettings = new RelayCommand(() => Run(() => _navigator.Show(ShellPageId.Settings)));
        Quit = new RelayCommand(() => Run(_navigator.Quit));
        // Any parameter other than a row is ignored, so a stray binding copies nothing.
        Copy = new RelayCommand(execute: parameter =>
        {
            if (parameter is TrayScanRow row) CopyRow(row);
        });

        _view = Build();
        _model.Changed += OnModelChanged;
    }

    /// <summary>Raised before an action is taken, so that the window hosting the flyout can
    /// hide.</summary>
    public event EventHandler? CloseRequested;

    public string WindowTitle => Strings.Get("main.evlebex");
    public string PauseText => Strings.Get("tray.pause_typing");
    public string AfterEachScanText => Strings.Get("tray.after_each_scan");
    public string ConnectedHeading => Strings.Get("devices.connected");
    public string RecentHeading => Strings.Get("tray.recent_scans");
    public string NoScansText => Strings.Get("tray.no_scans_yet");
    public string CopyToolTip => Strings.Get("tray.click_to_copy");
    public string CopyHint => Strings.Get("tray.copies_the_code");
    public string PairText => Strings.Get("main.pair_iphone");
    public string OpenText => Strings.Get("tray.open_evlebex");
    public string SettingsText => Strings.Get("tray.settings");
    public string QuitText => Strings.Get("alert.quit_evlebex");

    public ICommand Pair { get; }
    public ICommand Open { get; }
    public ICommand OpenSettings { get; }
    public ICommand Quit { get; }

    /// <summary>A row, passed as the parameter; its whole code goes on the clipboard.</summary>
    public ICommand Copy { get; }

    public TrayFlyoutSnapshot View
    {
        get => _view;
        private set => Set(ref _view, value);
    }

    /// <summary>Pauses or resumes typing.</summary>
    public bool IsPaused
    {
        get => View.IsPaused;
        set
        {
            // The getter reads the snapshot, which only changes when the model raises Changed; the
            // notification here makes the binding read back what the model now holds.
            _model.SetPaused(value);
            OnPropertyChanged();
        }
    }

    /// <summary>What follows each scan. Choosing the custom entry changes nothing.</summary>
    public AfterScanSegment SelectedSegment
    {
        get => View.SelectedSegment;
        set
        {
            // The custom entry has no preset, so choosing it writes nothing and the binding reads
            // back the current selection.
            if (value?.Preset is { } preset) _model.SetAfterScan(preset);
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Unhooks from the model, which would otherwise keep this view model alive and rebuilding.
    /// </summary>
    public void Dispose() => _model.Changed -= OnModelChanged;

    private void OnModelChanged(object? sender, EventArgs e)
    {
        View = Build();
        // These two read through View, so they need their own notifications after a rebuild.
        OnPropertyChanged(nameof(IsPaused));
        OnPropertyChanged(nameof(SelectedSegment));
    }

    private void Run(Action action)
    {
        // Raised first so the flyout hides before the action opens a window or quits.
        CloseRequested?.Invoke(this, EventArgs.Empty);
        action();
    }

    /// <summary>The whole scan goes on the clipboard. If the clipboard cannot be reached, the
    /// copied mark is not shown. The mark is cleared after <see cref="CopiedTime"/>, waited
    /// through the injected clock.</summary>
    private void CopyRow(TrayScanRow row)
    {
        try
        {
            _clipboard.SetText(row.Code);
        }
        catch (Exception ex) when (ex is not OutOfMemoryException and not AccessViolationException)
        {
            return;
        }

        // The mark is set only after the clipboard write succeeds.
        _copied = row.Id;
        // With copies at 0s and 1s, the first countdown ends at 2s holding generation 1 while the
        // counter is 2, so it returns and the second mark stays until 3s.
        int generation = ++_copiedGeneration;
        View = Build();
        // Fire-and-forget: nothing awaits the countdown, and a newer copy makes it stop quietly.
        _ = ForgetCopiedAsync(generation);
    }

    private async Task ForgetCopiedAsync(int generation)
    {
        // No cancellation token is passed; a superseded wait runs out and is dropped by the
        // generation check.
        await _clock.DelayAsync(CopiedTime, default);
        // Only the newest copy may clear the mark.
        if (generation != _copiedGeneration) return;
        _copied = null;
        View = Build();
    }

    private TrayFlyoutSnapshot Build()
    {
        AppModel model = _model;
        string hotkey = model.Settings.PauseHotkey;
        StatePresentation state = StatePresentation.For(model.State, model.Connected.Count, hotkey);

        AfterScanPreset? preset = model.Settings.AfterScanPreset;
        var segments = new List<AfterScanSegment> { _enter, _tab, _none };
        // A setting outside the presets is stored as no preset, and only then is the custom choice
        // listed, so the selected segment is always in the list.
        if (preset is null) segments.Add(_custom);

        return new TrayFlyoutSnapshot
        {
            State = state,
            Subtitle = state.TraySubtitle(model.Connected.Count),
            IsPaused = model.Settings.Paused,
            Segments = segments,
            SelectedSegment = preset switch
            {
                AfterScanPreset.Enter => _enter,
                AfterScanPreset.Tab => _tab,
                AfterScanPreset.None => _none,
                _ => _custom,
            },
            Connected = [.. model.Connected.Select(DeviceText.Title)],
            NoConnected = Strings.Get(model.Devices.Count == 0
                ? "tray.no_iphone_paired_yet"
                : "tray.no_iphone_connected"),
            Recent = [.. model.Log.Take(RecentScanCount).Select(Row)],
            Footer = Strings.Format("tray.pauses_or_resumes_typing_from_anywhere", hotkey),
            CanOpenSettings = _navigator.IsAvailable(ShellPageId.Settings),
        };
    }

    private TrayScanRow Row(Core.Log.LogEntry entry) => new(
        Id: entry.Id,
        Code: entry.Code,
        Symbol: ResultStyle.Symbol(entry.OutcomeCategory),
        Tint: ResultStyle.Tint(entry.OutcomeCategory),
        Time: _copied == entry.Id
            ? Strings.Get("pairing.copied")
            : AppFormats.ShortTime(entry.Date, _zone),
        AutomationName: Strings.Format(
            "tray.recent_scan_label",
            SpokenCode.Spell(entry.Code),
            LogText.ResultWithReason(entry)));
}
