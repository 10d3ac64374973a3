/*
 * Presents the scan log as a filtered, searched and sorted list of display rows, with copy, CSV
 * export and clear actions over it. LogViewModel reads entries from the shared AppModel and
 * rebuilds Rows whenever the result filter, search text, sort column or model changes.
 * RowsChanging and RowsChanged are raised around each swap of Rows. Each LogRow carries
 * preformatted text plus the original LogEntry, so sorting by time and export work on raw values.
 * The model subscription made in the constructor stays in place until Dispose removes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Evlebex.App.Controls;
using Evlebex.App.Formatting;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Core.IO;
using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;
using Evlebex.Localization;
using Wpf.Ui.Controls;

namespace Evlebex.App.ViewModels;

public sealed class LogViewModel : ObservableObject, IDisposable
{
    private readonly AppModel _model;
    private readonly ILogActions _actions;
    private readonly IAlertPresenter _alerts;
    private readonly IFileDialogs _files;
    private readonly IClipboardText _clipboard;
    private readonly IPrivateFileStore _store;
    private readonly IClock _clock;
    private readonly RelayCommand _export;
    private readonly RelayCommand _clear;
    private ResultFilterOption _filter;
    private string _searchText = "";
    private IReadOnlyList<LogRow> _rows = Array.Empty<LogRow>();

    /// <summary>Raised before and after every rebuild of <see cref="Rows"/>.</summary>
    public event EventHandler? RowsChanging;
    public event EventHandler? RowsChanged;

    public LogViewModel(
        AppModel model,
        ILogActions actions,
        IAlertPresenter alerts,
        IFileDialogs files,
        IClipboardText clipboard,
        IPrivateFileStore store,
        IClock clock)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(actions);
        ArgumentNullException.ThrowIfNull(alerts);
        ArgumentNullException.ThrowIfNull(files);
        ArgumentNullException.ThrowIfNull(clipboard);
        ArgumentNullException.ThrowIfNull(store);
        ArgumentNullException.ThrowIfNull(clock);

        _model = model;
        _actions = actions;
        _alerts = alerts;
        _files = files;
        _clipboard = clipboard;
        _store = store;
        _clock = clock;

        FilterOptions =
        [
            new ResultFilterOption(ResultFilter.All, Strings.Get("log.all_results")),
            new ResultFilterOption(ResultFilter.Typed, LogText.Result(OutcomeCategory.Typed)),
            new ResultFilterOption(ResultFilter.NotTyped, LogText.Result(OutcomeCategory.NotTyped)),
            new ResultFilterOption(ResultFilter.Rejected, LogText.Result(OutcomeCategory.Rejected)),
        ];
        // The first option, All results, is the starting filter.
        _filter = FilterOptions[0];
        // Export and Clear are disabled while the log is empty; OnModelChanged asks both commands
        // to re-query this whenever the model changes.
        _export = new RelayCommand(ExportCsv, () => !IsEmpty);
        _clear = new RelayCommand(ClearLog, () => !IsEmpty);

        // Rows is filled once before subscribing, so the view starts with the current log; later
        // changes arrive through OnModelChanged.
        Rebuild();
        _model.Changed += OnModelChanged;
    }

    public IReadOnlyList<LogRow> Rows
    {
        get => _rows;
        private set => Set(ref _rows, value);
    }

    /// <summary>
    /// This checks the whole log, not the filtered Rows, so a search that hides every row still
    /// leaves Export and Clear enabled.
    /// </summary>
    public bool IsEmpty => _model.Log.Count == 0;
    /// <summary>
    /// Starts as true, so the first sort by date puts the newest entries first; Sorted sorts by
    /// date for every column other than Device, Code and Type.
    /// </summary>
    public bool SortDescending { get; private set; } = true;

    public IReadOnlyList<ResultFilterOption> FilterOptions { get; }

    public ResultFilterOption Filter
    {
        get => _filter;
        set
        {
            // Set reports whether the value changed, so choosing the same filter again does not
            // rebuild the rows.
            if (Set(ref _filter, value))
            {
                Rebuild();
            }
        }
    }

    public string SearchText
    {
        get => _searchText;
        set
        {
            if (Set(ref _searchText, value))
            {
                Rebuild();
            }
        }
    }

    public LogColumn SortColumn { get; private set; }

    public ICommand Export => _export;
    public ICommand Clear => _clear;

    public string Title => Strings.Get("main.log");
    public string SearchPrompt => Strings.Get("log.search_codes_devices_apps");
    public string ResultLabel => Strings.Get("log.result");
    public string ResultToolTip => Strings.Get("log.show_only_some_results");
    public string ExportText => Strings.Get("log.export_csv");
    public string ClearText => Strings.Get("log.clear_log");
    public string CopyText => Strings.Get("log.copy_code");
    public string EmptyTitle => Strings.Get("log.no_scans_yet");
    public string EmptyMessage => Strings.Get("log.every_scan_from_your_iphone_is_listed_here_typed");
    public IReadOnlyList<string> ColumnTitles =>
    [
        Strings.Get("log.time"), Strings.Get("log.device"), Strings.Get("log.code"),
        Strings.Get("log.type"), Strings.Get("log.result"), Strings.Get("log.app"),
    ];

    public void Sort(LogColumn column)
    {
        // Picking the current column flips the direction, and picking a new column always starts
        // ascending: with Code ascending, Sort(Code) gives descending, then Sort(Device) gives
        // ascending.
        SortDescending = column == SortColumn && !SortDescending;
        SortColumn = column;
        // Both properties have private auto setters that raise nothing, so the change
        // notifications are sent here.
        OnPropertyChanged(nameof(SortColumn));
        OnPropertyChanged(nameof(SortDescending));
        Rebuild();
    }

    public void CopyCodes(IEnumerable<Guid> ids)
    {
        ArgumentNullException.ThrowIfNull(ids);
        // Duplicate ids collapse in the set, ids with no visible row are ignored, and codes come
        // out in the order Rows currently shows.
        var selected = ids.ToHashSet();
        var codes = Rows.Where(row => selected.Contains(row.Id)).Select(row => row.Code).ToList();

        if (codes.Count == 0)
        {
            return;
        }

        try
        {
            // Codes are joined one per line; a failing clipboard write is ignored, while
            // out-of-memory and access violation errors still propagate.
            _clipboard.SetText(string.Join('\n', codes));
        }
        catch (Exception error) when (error is not OutOfMemoryException and not AccessViolationException)
        {
        }
    }

    public void ExportCsv()
    {
        var zone = _clock.TimeZone;
        // The suggested name carries the current day, computed from the clock's UTC time in its
        // own time zone.
        var filename = "Evlebex-Log-" + DailyTotals.DayKey(_clock.UtcNow, zone) + ".csv";

        // A null result means the picker was cancelled, so nothing is written.
        if (_files.PickCsvFile(filename) is not { } destination)
        {
            return;
        }

        try
        {
            // Only the visible rows are exported, with filter and search applied, and they are
            // always ordered by ascending date whatever the on-screen sort is.
            _store.WriteAtomically(destination,
                CsvLogger.Document(Rows.Select(row => row.Entry).OrderBy(entry => entry.Date), zone));
        }
        catch (Exception error) when (error is IOException or UnauthorizedAccessException)
        {
            // I/O and permission errors become an alert with the error message; any other
            // exception propagates.
            _alerts.Show(AppAlerts.ExportFailed(error.Message));
        }
    }

    public void ClearLog()
    {
        // The log is cleared only when the confirmation alert returns its primary outcome.
        if (_alerts.Show(AppAlerts.ClearLog()) == AlertOutcome.Primary)
        {
            _actions.Clear();
        }
    }

    /// <summary>
    /// The model's event holds a reference to this view model until the handler is removed here.
    /// </summary>
    public void Dispose() => _model.Changed -= OnModelChanged;

    private void OnModelChanged(object? sender, EventArgs e)
    {
        // IsEmpty is computed from the model, so its change has to be announced here.
        OnPropertyChanged(nameof(IsEmpty));
        _export.NotifyCanExecuteChanged();
        _clear.NotifyCanExecuteChanged();
        Rebuild();
    }

    private void Rebuild()
    {
        // The trimmed query is matched against device and app names, and the compact form, with
        // all whitespace removed, against codes: typing "12 34 " gives "12 34" and "1234".
        var query = SearchText.Trim();
        var compact = new string(SearchText.Where(character => !char.IsWhiteSpace(character)).ToArray());
        var now = _clock.UtcNow;
        var zone = _clock.TimeZone;

        var visible = _model.Log
            .Where(entry => Includes(Filter.Filter, entry)
                && (query.Length == 0 || Matches(entry, query, compact)))
            .Select(entry => Row(entry, now, zone));

        // The list is built before RowsChanging fires, so handlers of that event still see the old
        // Rows and handlers of RowsChanged see the new list.
        var rows = Sorted(visible).ToList();
        RowsChanging?.Invoke(this, EventArgs.Empty);
        Rows = rows;
        RowsChanged?.Invoke(this, EventArgs.Empty);
    }

    private IEnumerable<LogRow> Sorted(IEnumerable<LogRow> rows)
    {
        // Text columns are compared case-insensitively in the app's culture; dates fall through to
        // the default comparer.
        var textComparer = StringComparer.Create(AppFormats.Culture, ignoreCase: true);
        Func<LogRow, object?> key = SortColumn switch
        {
            LogColumn.Device => row => row.Device,
            LogColumn.Code => row => row.Code,
            LogColumn.Type => row => row.Type,
            _ => row => row.Entry.Date,
        };
        var comparer = Comparer<object>.Create((left, right) => left is string text && right is string other
            ? textComparer.Compare(text, other)
            : Comparer<object>.Default.Compare(left, right));

        return SortDescending ? rows.OrderByDescending(key, comparer) : rows.OrderBy(key, comparer);
    }

    /// <summary>
    /// All, and any value not listed here, lets every entry through.
    /// </summary>
    private static bool Includes(ResultFilter filter, LogEntry entry) => filter switch
    {
        ResultFilter.Typed => entry.OutcomeCategory == OutcomeCategory.Typed,
        ResultFilter.NotTyped => entry.OutcomeCategory == OutcomeCategory.NotTyped,
        ResultFilter.Rejected => entry.OutcomeCategory == OutcomeCategory.Rejected,
        _ => true,
    };

    private static bool Matches(LogEntry entry, string query, string compactQuery)
    {
        // Code matching ignores whitespace on both sides, device names use the trimmed query with
        // its inner spaces kept, and a null TargetApp never matches.
        var compactCode = new string(entry.Code.Where(character => !char.IsWhiteSpace(character)).ToArray());

        return compactCode.Contains(compactQuery, StringComparison.CurrentCultureIgnoreCase)
            || entry.DeviceName.Contains(query, StringComparison.CurrentCultureIgnoreCase)
            || (entry.TargetApp?.Contains(query, StringComparison.CurrentCultureIgnoreCase) ?? false);
    }

    private static LogRow Row(LogEntry entry, DateTimeOffset now, TimeZoneInfo zone)
    {
        var time = AppFormats.LogTime(entry.Date, now, zone);
        var type = LogText.Symbology(entry.Symbology);
        var result = LogText.ResultWithReason(entry);
        // An empty app name is treated as none, which shows a dash and sets HasApp to false.
        var app = string.IsNullOrEmpty(entry.TargetApp) ? null : entry.TargetApp;

        return new LogRow(
            entry.Id,
            time,
            entry.DeviceName,
            entry.Code,
            type,
            result,
            ResultStyle.Symbol(entry.OutcomeCategory),
            ResultStyle.Tint(entry.OutcomeCategory),
            app ?? "—",
            app is not null,
            $"{time}, " + SpokenCode.Spell(entry.Code) +
            $", {entry.DeviceName}, {type}, {result}{(app is null ? "" : ", " + app)}",
            entry);
    }
}

/// <summary>
/// One log row, already formatted for display; the entry is kept as-is so export can use the raw values.
/// </summary>
public sealed record LogRow(
    Guid Id,
    string Time,
    string Device,
    string Code,
    string Type,
    string Result,
    SymbolRegular Symbol,
    BadgeTint Tint,
    string App,
    bool HasApp,
    string AutomationName,
    LogEntry Entry)
{
    /// <summary>
    /// Anything that renders a row as text gets its spoken form.
    /// </summary>
    public override string ToString() => AutomationName;
}
