/*
 * Turns a finished pipeline outcome into its side effects: a LogEntry, an updated PersistedState,
 * a batch-run count, a CSV row, the Try it code, the HUD, a sound and a tray flash. State and the
 * batch run change only under one lock. Publishing (the StateChanged event, then the store save)
 * and every output step run after that lock is released. ClearLog and Update follow the same
 * change-under-lock, then publish path.
 */
using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;

namespace Evlebex.Core.App;

/// <summary>Records what happened to one scan: the log entry, the persisted state, the CSV row,
/// the HUD, the sound and the tray flash.</summary>
public sealed class ScanRecorder(
    Func<AppSettings> settings,
    IClock clock,
    string defaultCsvFolder,
    StateStore? stateStore,
    CsvLogger? csv,
    ISoundPlayer sound,
    IScanPresenter presenter,
    PersistedState? initialState = null)
{
    public static readonly TimeSpan TrayFlashDuration = TimeSpan.FromMilliseconds(800);

    private readonly object _lock = new();
    /// <summary>
    /// Each change replaces this value under _lock, and readers get it through State.
    /// </summary>
    private PersistedState _state = initialState ?? new PersistedState();
    /// <summary>
    /// Length and time of the current run of typed batch scans, or null when no run is open.
    /// </summary>
    private (int Count, TimeSpan LastScan)? _batchRun;

    /// <summary>The code last typed into this app itself.</summary>
    public string? TryItCode { get; private set; }

    public PersistedState State
    {
        get
        {
            lock (_lock)
            {
                return _state;
            }
        }
    }

    /// <summary>
    /// Typed and Duplicate always qualify. Any other result needs a reason, so a Logged outcome
    /// with no reason shows nothing.
    /// </summary>
    public static bool HasResultHud(PipelineOutcome outcome)
    {
        var decision = outcome.Decision;
        if (decision.Result is AckResult.Typed or AckResult.Duplicate)
        {
            return true;
        }

        if (decision.Reason is not { } reason)
        {
            return false;
        }

        // A cancelled scan shows only when a note other than an app switch explains it.
        return reason != AckReason.Cancelled
               || (outcome.Note is { } note && note != LogNote.AppSwitched);
    }

    /// <summary>
    /// Never hides everything, and ProblemsOnly also hides the Typed category. Any other mode shows
    /// whatever HasResultHud allows. For example, ProblemsOnly with a Typed outcome shows nothing.
    /// </summary>
    public static bool ShowsResultHud(HudMode mode, PipelineOutcome outcome, OutcomeCategory category) =>
        mode != HudMode.Never && HasResultHud(outcome)
                              && (mode != HudMode.ProblemsOnly || category != OutcomeCategory.Typed);

    public void ClearLog()
    {
        PersistedState state;
        lock (_lock)
        {
            // The new state is captured here so Publish can run after the lock is released.
            state = _state = _state.ClearLog();
        }

        Publish(state);
    }

    /// <summary>Applies a change to the persisted state and publishes it.</summary>
    public void Update(Func<PersistedState, PersistedState> change)
    {
        PersistedState state;
        lock (_lock)
        {
            state = _state = change(_state);
        }

        Publish(state);
    }

    public LogEntry Record(PipelineOutcome outcome, ScanInput item, DeviceRef device)
    {
        // Settings are read once, so the CSV, HUD and sound decisions in this call all use the
        // same values.
        var s = settings();
        var decision = outcome.Decision;
        var entry = new LogEntry
        {
            ScanId = item.Id,
            Date = clock.UtcNow,
            DeviceId = device.Id,
            DeviceName = device.Name,
            Code = item.Code,
            Symbology = item.Symbology,
            Quantity = item.Quantity,
            ListName = item.ListName,
            IsBatch = item.IsBatch,
            Result = decision.Result,
            Reason = decision.Reason,
            Detail = decision.Detail,
            TargetApp = outcome.TargetName,
            Note = outcome.Note,
        };
        var category = entry.OutcomeCategory;

        int batchCount;
        PersistedState state;
        lock (_lock)
        {
            // Recording and the batch count share one lock, so concurrent scans cannot interleave
            // the two steps.
            state = _state = _state.Record(entry, clock.TimeZone);
            batchCount = CountBatch(item, category == OutcomeCategory.Typed);
        }

        Publish(state);
        if (s.CsvEnabled && csv != null)
        {
            // A null or empty configured folder falls back to the default folder.
            csv.Append(entry, string.IsNullOrEmpty(s.CsvFolderPath) ? defaultCsvFolder : s.CsvFolderPath);
        }

        if (outcome.TargetName == "Evlebex" && decision.Result == AckResult.Typed)
        {
            // Typed into this app itself: keep the code for the Try it field.
            TryItCode = outcome.TypedText ?? item.Code;
        }

        if (ShowsResultHud(s.HudMode, outcome, category))
        {
            presenter.ShowResult(new ScanPresentation(outcome, entry, batchCount));
        }

        // Cancelled scans make no sound, but the tray still flashes below.
        if (decision.Reason != AckReason.Cancelled)
        {
            sound.Play(category == OutcomeCategory.Typed ? SoundCue.Typed : SoundCue.Problem, s.SoundStyle);
        }

        presenter.FlashTray(
            category == OutcomeCategory.Typed ? TrayFlash.Typed : TrayFlash.Problem);
        return entry;
    }

    private int CountBatch(ScanInput item, bool typed)
    {
        var now = clock.Now;
        // A scan that is not a batch scan, or was not typed, closes the run and reports 0.
        if (!item.IsBatch || !typed)
        {
            _batchRun = null;
            return 0;
        }

        // A run is consecutive typed batch scans within the gap.
        var run = _batchRun is { } current && now - current.LastScan <= OutputPipeline.RunGap
            ? (current.Count + 1, now)
            : (1, now);
        // Example: typed batch scans at 0s and again within RunGap give 1, then 2. A later scan
        // past the gap starts again at 1.
        _batchRun = run;
        return _batchRun.Value.Count;
    }

    private void Publish(PersistedState state)
    {
        // Subscribers hear of the change before it is saved, and with no store nothing is saved.
        StateChanged?.Invoke(state);
        stateStore?.Save(state);
    }

    public event Action<PersistedState>? StateChanged;
}
