using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Evlebex.Core.Output;
using Evlebex.Core.Settings;
using Evlebex.Core.Targets;

namespace Evlebex.Core.Pipeline;

/// <summary>
/// The output pipeline, in the order the checks run:
///
/// receive barcode for device
/// → device enabled
/// → whole-input pause
/// → output mode
/// → input allowed
/// → secure-context check
/// → blocked-target policy
/// → password field
/// → dwell (1s / 3s) · scan again, cancel
/// → the same checks again after the dwell
/// → EVERY scan: focus re-check before each key action
///
/// Every outcome returns an acknowledgement for its own device, including
/// a barcode discarded by the pause, by a disabled device or by a password
/// field, and an interrupted one names its own device. When shutdown
/// cancels the run before anything was typed, the outcome carries no text.
///
/// This class makes no decision a platform can recompute differently:
/// platform facts (the foreground application, focus, secure input) come
/// in through <see cref="IFocusProbe"/>, persisted settings through
/// <see cref="IPipelineState"/>, and waiting through an injectable clock.
/// Nothing here shows a window or calls a platform API; the result names
/// what to log.
/// </summary>
public sealed class OutputPipeline
{
    /// <summary>How long the first scan of a batch run waits before
    /// typing, in seconds.</summary>
    public const int BatchCountdownSeconds = 3;

    /// <summary>How long a single scan waits before typing, in seconds,
    /// when the notice mode is set to "Every scan".</summary>
    public const int EveryScanCountdownSeconds = 1;

    /// <summary>
    /// The target name recorded when the app itself is the destination -
    /// the one name this core chooses rather than reads from the
    /// operating system, because it is the same name in every language.
    /// </summary>
    public const string OwnAppName = "Evlebex";

    /// <summary>
    /// How long after the previous scan finished a new scan still counts
    /// as part of the same run.
    /// </summary>
    public static readonly TimeSpan RunGap = TimeSpan.FromSeconds(3);

    private readonly IPipelineState _state;
    private readonly IFocusProbe _focus;
    private readonly INoticePresenter _notices;
    private readonly ITypingEngine _engine;
    private readonly IInputMethodController _inputMethods;
    private readonly IClock _clock;

    // Scans are taken one at a time, whatever the hooks do in what order.
    private readonly AsyncSerialGate _gate = new();

    // The output run in progress, its stop request and its batch target
    // (see RunState).
    private readonly object _runLock = new();
    private readonly RunState _run = new();

    /// <summary>
    /// The output run in progress, guarded by <see cref="_runLock"/>.
    /// </summary>
    private sealed class RunState
    {
        /// <summary>When the previous scan's output ended.</summary>
        public TimeSpan? LastFinished { get; set; }

        /// <summary>Whether output is in progress at all - the one fact
        /// <see cref="OutputPipeline.CancelCurrentRun"/> consults besides
        /// the elapsed time and the paused state.</summary>
        public bool InFlight { get; set; }

        /// <summary>Why the run in progress was stopped, so the next item
        /// of the same run is not output.</summary>
        public RunStop? Stop { get; set; }

        /// <summary>The application the first scan of the batch run in
        /// progress was aimed at - a later batch scan aimed elsewhere stops
        /// the run. Cleared when a new run begins.</summary>
        public AppIdentity? BatchTarget { get; set; }

        /// <summary>The run generation - incremented by every cancel
        /// request, so a countdown or a typing already under way can see
        /// that it was cancelled.</summary>
        public int CancelGeneration { get; set; }
    }

    public OutputPipeline(
        IPipelineState state,
        IFocusProbe focus,
        INoticePresenter notices,
        ITypingEngine engine,
        IInputMethodController inputMethods,
        IClock clock)
    {
        _state = state;
        _focus = focus;
        _notices = notices;
        _engine = engine;
        _inputMethods = inputMethods;
        _clock = clock;
    }

    /// <summary>
    /// Scan again: cancels the run in progress on every device (CONCEPT.org,
    /// pivot 8). The cancel counts for the rest of that run too - nothing
    /// typed, nothing pasted, until a new run begins. No stop is recorded
    /// while no output is in progress and the last one ended more than
    /// <see cref="RunGap"/> ago: that would say the run had been cancelled
    /// when nothing was running.
    /// </summary>
    public void CancelCurrentRun()
    {
        // The clock and the pause state are read before taking the lock, so the lock covers only
        // the run fields.
        var now = _clock.Now;
        var paused = _state.IsPaused();
        lock (_runLock)
        {
            // A stop is recorded only while output runs or within RunGap of the last one. For
            // example, output that finished at 10.0 s still counts at 12.5 s (2.5 s ≤ 3 s) but not
            // at 13.1 s, when a cancel would otherwise mark a run that is no longer there.
            var recent = _run.LastFinished is { } finished && now - finished <= RunGap;
            if (_run.InFlight || recent)
            {
                _run.Stop = new RunStop(RunStopKind.Cancelled, ByPause: paused);
            }

            // The generation goes up on every request, including one that records no stop, so a
            // countdown or typing that captured the old value sees the cancel even when no stop
            // was written.
            _run.CancelGeneration++;
        }

        // The countdown notice is dismissed after the lock is released, so the presenter is never
        // called while the run state is held.
        _notices.CancelCountdown();
    }

    /// <summary>Processes one item and returns the decision, the target for
    /// history and the log note. Never throws for a normal outcome.
    /// <paramref name="overrides"/> stand in for persisted settings for
    /// device-specific runs. <paramref name="cancellationToken"/> stops the
    /// wait that precedes output (the countdown dwell) and the typing of an
    /// output already under way: shutdown never has to wait out a run. The
    /// run is serialized against every other call on this instance.</summary>
    public Task<PipelineOutcome> ProcessAsync(
        ScanInput item,
        DeviceRef device,
        PipelineOverrides? overrides = null,
        CancellationToken cancellationToken = default)
        => _gate.RunAsync(async () =>
        {
            // This comes first, so a stop left by a run that has ended is cleared before this item
            // reads it.
            BeginRunIfNeeded();
            // While InFlight is true, Scan again records a stop however long ago the previous scan
            // finished.
            lock (_runLock) { _run.InFlight = true; }

            var outcome = await DecideAsync(item, device, overrides ?? PipelineOverrides.None, cancellationToken)
                .ConfigureAwait(false);

            lock (_runLock)
            {
                _run.InFlight = false;
                // The run gap is measured from the end of this scan's output, not its start. A
                // long typing therefore does not make the next scan count as a new run.
                _run.LastFinished = _clock.Now;
            }
            return outcome;
        });

    private async Task<PipelineOutcome> DecideAsync(
        ScanInput item, DeviceRef device, PipelineOverrides overrides, CancellationToken ct)
    {
        if (ct.IsCancellationRequested)
        {
            return NotHandled();
        }

        var configuration = _state.GetConfiguration();
        if (overrides.Template is { } templateOverride)
        {
            configuration = configuration with { Template = templateOverride };
        }
        if (overrides.Notice is { } noticeOverride)
        {
            configuration = configuration with { Notice = noticeOverride };
        }
        if (overrides.TargetPolicy is { } policyOverride)
        {
            configuration = configuration with { TargetPolicy = policyOverride };
        }

        // The device check comes before the whole-input pause: a barcode
        // discarded by the pause is logged as Paused, but one from a
        // switched-off device is rejected. A given device is judged for
        // this item alone.
        bool DeviceEnabled() => overrides.UsesGivenDevice
            ? device.Enabled
            : _state.IsDeviceEnabled(device.Id);
        bool AllowsSelf() => overrides.AllowsSelfTarget || _state.IsSelfTargetAllowed();
        // Both must be true: the device as passed in, and either that same flag or the persisted
        // setting, depending on the overrides. A single false rejects the item.
        if (!device.Enabled || !DeviceEnabled())
        {
            return new PipelineOutcome(
                new ScanDecision(AckResult.Rejected, AckReason.DeviceDisabled, null), null, null, false, null);
        }

        if (_state.IsPaused())
        {
            return Logged(AckReason.Paused);
        }

        if (configuration.Mode == OutputMode.Off)
        {
            return Logged(AckReason.OutputOff);
        }

        // Rendering happens before any focus check: an item that cannot be
        // rendered is rejected without touching the platform.
        var context = new OutputContext
        {
            Code = item.Code,
            Symbology = item.Symbology,
            Quantity = item.Quantity,
            DeviceName = device.Name,
            ListName = item.ListName,
            ScannedAt = item.ScannedAt,
            TimeZone = _clock.TimeZone,
        };

        var rendered = OutputRenderer.Render(configuration.Template, context, configuration.Options);
        if (!rendered.Succeeded)
        {
            return new PipelineOutcome(
                new ScanDecision(AckResult.Rejected, ReasonFor(rendered.Error!.Value), null), null, null, false, null);
        }
        var actions = rendered.Actions!;

        // The text a history entry can show: the barcode alone, rendered
        // without the template's key actions.
        var barcodeOnly = OutputRenderer.Render(OutputTemplate.BarcodeOnly, context, configuration.Options);
        // A null result means the history entry gets no text. The item itself is still output with
        // the full template.
        var typedText = barcodeOnly.Succeeded
            ? OutputRenderer.Preview(barcodeOnly.Actions!)
            : null;

        if (!_focus.IsInputAllowed())
        {
            return Logged(AckReason.NoAccessibility);
        }

        // Nothing is typed, pasted or dwelled while secure input is active
        // (DESIGN.md, property 10).
        if (_focus.GetSecureInput() is { } secure)
        {
            return Logged(AckReason.SecureInput, note: NoteFor(secure));
        }

        var targetResolution = ResolveTarget(configuration.TargetPolicy, AllowsSelf());
        if (targetResolution.Blocked is { } blocked)
        {
            if (item.IsBatch)
            {
                // onlyIfAnnounced is true here because a batch item blocked before any batch
                // target is recorded has no run target to lose.
                StopRun(RunStopKind.BatchTargetLost, onlyIfAnnounced: true);
            }
            return blocked;
        }

        var target = targetResolution.Target!;
        var targetName = DisplayName(target);

        // A password field never receives output (DESIGN.md, property 10):
        // an item is turned away before the dwell can put it in one.
        if (_focus.IsPasswordFieldFocused())
        {
            return Logged(AckReason.SecureInput, target: targetName);
        }

        // A run stopped before this item - cancelled, paused or its target
        // lost - is not typed into: no countdown, no typing.
        var runAtEntry = Snapshot();
        // A recorded stop holds for every later item of the same run until BeginRunIfNeeded clears
        // it after RunGap or after a pause has ended.
        if (runAtEntry.Stop is { } stop)
        {
            var lostTarget = stop.Kind == RunStopKind.BatchTargetLost;
            // A lost target is noted as an app switch.
            return Logged(AckReason.Cancelled, target: targetName, note: lostTarget ? LogNote.AppSwitched : null);
        }

        // Only a batch run that has already recorded its target compares process ids. The first
        // batch scan gets here with no target and records it in CountdownSeconds.
        if (item.IsBatch
            && runAtEntry.BatchTarget is { } batchTarget
            && batchTarget.ProcessId != target.ProcessId)
        {
            // onlyIfAnnounced is false here, but a batch target is known to exist at this point,
            // so the stop is always recorded unless an earlier stop is already in place.
            StopRun(RunStopKind.BatchTargetLost, onlyIfAnnounced: false);
            return AppSwitched(targetName);
        }

        var countdown = CountdownSeconds(item, target, configuration.Notice);
        if (countdown > 0)
        {
            var runAtCountdownStart = Snapshot();
            // The generation is taken before the dwell starts, so a Scan again pressed during the
            // countdown shows up as a changed value below even if the presenter reports that it
            // may proceed.
            var cancelGeneration = runAtCountdownStart.CancelGeneration;
            var proceed = await CountdownAsync(new CountdownNotice(countdown, targetName, device.Name, item.IsBatch), ct)
                .ConfigureAwait(false);

            // Only shutdown lands here: output has not started yet, so no
            // text is reported.
            if (ct.IsCancellationRequested)
            {
                if (item.IsBatch)
                {
                    // The target is forgotten with the run.
                    lock (_runLock)
                    {
                        // After a shutdown the batch target is cleared, so the next batch scan
                        // becomes the first of a run and counts down again.
                        _run.BatchTarget = null;
                    }
                }
                return NotHandled(targetName);
            }

            var runAfterCountdown = Snapshot();
            // Typing goes ahead only when all three hold: the countdown allowed it, no pause came
            // up, and no cancel was requested during the dwell. Otherwise the run is stopped as
            // cancelled, and the pause flag records whether a pause caused it.
            if (!(proceed && !_state.IsPaused() && runAfterCountdown.CancelGeneration == cancelGeneration))
            {
                StopRun(new RunStop(RunStopKind.Cancelled, ByPause: _state.IsPaused()));
                return Logged(AckReason.Cancelled, target: targetName);
            }

            // The checks again: focus may have moved during the dwell,
            // secure input may have come up, and the target policy may
            // name somewhere other than where the text is about to go.
            if (_focus.GetSecureInput() is { } secureAfter)
            {
                return Logged(AckReason.SecureInput, target: targetName, note: NoteFor(secureAfter));
            }

            var afterCountdown = ResolveTarget(configuration.TargetPolicy, AllowsSelf());
            if (afterCountdown.Blocked is { } blockedAfter)
            {
                if (item.IsBatch)
                {
                    // A target lost after the dwell stops the batch run even when no batch target
                    // has been recorded, because the overload without onlyIfAnnounced records it
                    // anyway.
                    StopRun(RunStopKind.BatchTargetLost);
                }
                return blockedAfter;
            }

            // The target is compared by process id, so a different window of the same process
            // still counts as the same target.
            if (afterCountdown.Target!.ProcessId != target.ProcessId)
            {
                if (item.IsBatch)
                {
                    StopRun(RunStopKind.BatchTargetLost);
                }
                return AppSwitched(DisplayName(afterCountdown.Target));
            }

            if (_focus.IsPasswordFieldFocused())
            {
                return Logged(AckReason.SecureInput, target: targetName);
            }
        }

        var delivery = configuration.Mode == OutputMode.Paste ? TextDelivery.Paste : TextDelivery.Keystrokes;

        // Keystroke mode types through the active input method, which may
        // substitute or combine characters. A method that cannot carry
        // ASCII is either switched aside to English for the duration of
        // the typing, or the text is pasted instead. The switch happens
        // after every check of the countdown, so an item abandoned during
        // the dwell never touches the active method.
        var switchedInputMethod = false;
        LogNote? note = null;
        if (configuration.Mode == OutputMode.Type)
        {
            // CancellationToken.None keeps the input method query and switch from being abandoned
            // halfway by shutdown, so a switch that happened is always followed by the restore
            // below.
            var current = await _inputMethods.GetCurrentAsync(CancellationToken.None).ConfigureAwait(false);
            if (!current.IsAsciiCapable)
            {
                switch (configuration.InputMethodBehavior)
                {
                    case InputMethodBehavior.PasteText:
                        delivery = TextDelivery.Paste;
                        note = LogNote.PastedForInputMethod;
                        break;

                    case InputMethodBehavior.SwitchToEnglish:
                        switch (await _inputMethods.SwitchToEnglishAsync(CancellationToken.None).ConfigureAwait(false))
                        {
                            case InputMethodSwitch.NotNeeded:
                                break;

                            case InputMethodSwitch.Switched:
                                switchedInputMethod = true;
                                break;

                            // Any result other than NotNeeded or Switched counts as a failed
                            // switch and falls back to paste.
                            default:
                                // The switch failed: the text is pasted
                                // instead, so the output still arrives.
                                delivery = TextDelivery.Paste;
                                note = LogNote.PastedForInputMethod;
                                break;
                        }
                        break;
                }
            }
        }

        // Captured after the input method step. A cancel counts during typing once the generation
        // moves away from this value.
        var typingGeneration = Snapshot().CancelGeneration;
        var ownProcessId = _focus.OwnProcessId;

        // The focus owner and password checks run on the first check of
        // the run and before every key action; the cheaper checks run
        // before every action.
        int focusChecked = 0;
        // The callback is checked before actions. beforeKeyAction marks the checks that come right
        // before a key, which also get the focus owner and password checks.
        var result = await _engine.ExecuteAsync(
            actions,
            delivery,
            configuration.CharacterDelayMilliseconds,
            beforeKeyAction =>
            {
                if (ct.IsCancellationRequested)
                {
                    return StopReason.Cancelled;
                }

                var foreground = _focus.GetForegroundApp();
                if (foreground?.ProcessId != target.ProcessId)
                {
                    return StopReason.TargetChanged;
                }

                // Even when the foreground process matches, output into this application's own
                // window stops once self-targeting is no longer allowed.
                if (target.ProcessId == ownProcessId && !AllowsSelf())
                {
                    return StopReason.TargetChanged;
                }

                if (_focus.GetSecureInput() is not null)
                {
                    return StopReason.SecureInput;
                }

                if (_state.IsPaused())
                {
                    return StopReason.Paused;
                }

                if (Snapshot().CancelGeneration != typingGeneration)
                {
                    return StopReason.Cancelled;
                }

                if (!DeviceEnabled())
                {
                    return StopReason.DeviceDisabled;
                }

                // Exchange returns 0 only to the first caller, so the focus owner and password
                // checks run on the first check of this item even if it is not a key action.
                var firstCheck = Interlocked.Exchange(ref focusChecked, 1) == 0;

                if (beforeKeyAction || firstCheck)
                {
                    // The process that has the keyboard focus - the input
                    // itself - rather than the foreground window. A target
                    // that reports nothing keeps the foreground check
                    // alone.
                    var inputOwner = _focus.GetFocusOwnerProcessId();
                    // A null owner means the platform reported nothing, and the foreground check
                    // above is then the only focus test.
                    if (inputOwner is { } owner && owner != target.ProcessId)
                    {
                        return StopReason.FocusChanged;
                    }

                    // A field can become a password field mid-typing, and
                    // a key or a paste must never land in one.
                    if (_focus.IsPasswordFieldFocused())
                    {
                        return StopReason.SecureInput;
                    }
                }

                return null;
            },
            ct).ConfigureAwait(false);

        // The input method is restored when the run is over, also after
        // an interrupted run.
        if (switchedInputMethod)
        {
            // The restore also uses CancellationToken.None, so shutdown still leaves the user's
            // input method as it was.
            await _inputMethods.RestoreAsync(CancellationToken.None).ConfigureAwait(false);
        }

        if (result.StopReason is not { } stopReason)
        {
            // The input method note takes priority over the clipboard note, so a paste that
            // replaced keystrokes and then could not restore the clipboard is logged only as
            // PastedForInputMethod.
            var logNote = note ?? (result.ClipboardNotRestored ? LogNote.ClipboardNotRestored : (LogNote?)null);
            return new PipelineOutcome(
                new ScanDecision(AckResult.Typed, null, targetName), targetName, logNote, false, typedText);
        }

        // Only a lost target or lost focus ends a batch run. A pause, a cancel or secure input is
        // recorded through its own reason and does not mark the target as lost.
        if ((stopReason == StopReason.TargetChanged || stopReason == StopReason.FocusChanged)
            && item.IsBatch)
        {
            StopRun(RunStopKind.BatchTargetLost);
        }

        // Shutdown before the first character: nothing was typed, so no
        // text is reported.
        if (stopReason == StopReason.Cancelled && ct.IsCancellationRequested && result.UnitsPosted == 0)
        {
            return NotHandled(targetName);
        }

        // A held modifier stopped the run before a single character was
        // posted: the item was turned away whole, and the note tells that
        // apart from an interruption that did type.
        if (stopReason == StopReason.ModifierHeld && result.UnitsPosted == 0)
        {
            return new PipelineOutcome(
                new ScanDecision(AckResult.Logged, AckReason.Cancelled, null), targetName, LogNote.ModifierHeld, false, null);
        }

        // Whatever remains typed at least part of the item, or stopped for a reason other than the
        // two above. The detail and the note both carry UnitsPosted.
        return new PipelineOutcome(
            new ScanDecision(AckResult.Logged, ReasonFor(stopReason), InterruptionDetail(result.UnitsPosted)),
            targetName,
            LogNote.Interrupted(result.UnitsPosted),
            false,
            null);
    }

    /// <summary>
    /// The name of a target for the journal and the item result: the
    /// <see cref="OwnAppName"/> constant for this application, the
    /// platform's own name otherwise.
    /// </summary>
    private static string DisplayNameOf(AppIdentity app, int ownProcessId)
        => app.ProcessId == ownProcessId ? OwnAppName : app.Name;

    private string DisplayName(AppIdentity app) => DisplayNameOf(app, _focus.OwnProcessId);

    /// <summary>
    /// Shows the countdown and returns whether the typing may start. A
    /// cancelled wait returns false; the caller tells shutdown apart by
    /// checking its token right after this call.
    /// </summary>
    private async Task<bool> CountdownAsync(CountdownNotice notice, CancellationToken ct)
    {
        try
        {
            // The presenter's result decides alone whether to proceed. A cancellation exception is
            // turned into false, not passed to the caller.
            return await _notices.CountdownAsync(notice, ct).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            return false;
        }
    }

    /// <summary>
    /// The destination: the app in the foreground. It is blocked when
    /// there is no foreground app, when the keyboard focus belongs to a
    /// different process than the foreground app, when it is this
    /// application itself and self-targeting is not allowed, when the
    /// target policy excludes it, or when it runs elevated.
    /// </summary>
    private TargetResolution ResolveTarget(TargetPolicy policy, bool allowsSelf)
    {
        var ownProcessId = _focus.OwnProcessId;
        var foreground = _focus.GetForegroundApp();
        if (foreground is null)
        {
            // Nothing here can take the output.
            return new TargetResolution(
                null,
                new PipelineOutcome(
                    new ScanDecision(AckResult.Logged, AckReason.BlockedApp, null), null, LogNote.FocusElsewhere, false, null));
        }

        // When the focus owner differs from the foreground app, the item is blocked under the
        // owner's name. This application's own name is used if it is the owner; if the platform
        // cannot name the owner, the foreground name is used.
        if (_focus.GetFocusOwnerProcessId() is { } owner && owner != foreground.ProcessId)
        {
            var name = owner == ownProcessId
                ? OwnAppName
                : _focus.GetApplicationName(owner) ?? foreground.Name;
            return new TargetResolution(null, Blocked(name, LogNote.FocusElsewhere));
        }

        // The self check comes before the policy, so a policy that lists this application cannot
        // make it a target without self-targeting being allowed.
        if (foreground.ProcessId == ownProcessId)
        {
            // Output into the application's own window is only ever a
            // deliberate choice.
            return allowsSelf
                ? new TargetResolution(foreground, null)
                : new TargetResolution(null, Blocked(OwnAppName, LogNote.OwnApp));
        }

        // With an allow list, anything not listed is blocked; otherwise the list names what is
        // blocked. Elevation is checked after either, so an allowed elevated app is still blocked.
        if (policy.IsAllowList)
        {
            if (!policy.IsListed(foreground))
            {
                return new TargetResolution(null, Blocked(foreground.Name, LogNote.NotAllowed));
            }
        }
        else if (policy.IsListed(foreground))
        {
            return new TargetResolution(null, Blocked(foreground.Name, LogNote.BlockedList));
        }

        if (foreground.IsElevated)
        {
            return new TargetResolution(null, Blocked(foreground.Name, LogNote.ElevatedTarget));
        }

        return new TargetResolution(foreground, null);
    }

    private readonly record struct TargetResolution(AppIdentity? Target, PipelineOutcome? Blocked);

    /// <summary>The countdown a scan waits before typing. The first batch
    /// scan of a run remembers its target for the run and counts down
    /// unless notices are off; later batch scans go out without one. A
    /// single scan counts down only when the notice mode is "Every
    /// scan".</summary>
    private int CountdownSeconds(ScanInput item, AppIdentity target, NoticeMode notice)
    {
        if (item.IsBatch)
        {
            var firstOfRun = false;
            lock (_runLock)
            {
                // The check and the assignment share one lock, so only one scan can become the
                // first of a run.
                firstOfRun = _run.BatchTarget is null;
                if (firstOfRun)
                {
                    _run.BatchTarget = target;
                }
            }

            // For example, the first batch scan with notices on waits 3 s, the next ones wait 0 s,
            // and with notices off every batch scan waits 0 s.
            return !firstOfRun || notice == NoticeMode.Off ? 0 : BatchCountdownSeconds;
        }

        // A single scan never records a batch target and never takes part in the batch target
        // checks.
        return notice == NoticeMode.EveryScan ? EveryScanCountdownSeconds : 0;
    }

    /// <summary>
    /// Stops the output run in progress and records why. Stops never
    /// accumulate: the first one wins. <see cref="RunStopKind.Cancelled"/>
    /// needs the pause flag and goes through the other overload.
    /// </summary>
    private void StopRun(RunStopKind kind, bool onlyIfAnnounced = false)
    {
        // Cancelled stops must pass through the other overload so that ByPause is always set on
        // purpose.
        if (kind == RunStopKind.Cancelled)
        {
            throw new ArgumentException("Use the overload that takes the pause flag.", nameof(kind));
        }
        StopRun(new RunStop(kind), onlyIfAnnounced);
    }

    private void StopRun(RunStop stop, bool onlyIfAnnounced = false)
    {
        lock (_runLock)
        {
            // With onlyIfAnnounced, only a run that has a batch target can
            // lose it.
            if (_run.Stop is not null || (onlyIfAnnounced && _run.BatchTarget is null))
            {
                return;
            }

            _run.Stop = stop;
        }
    }

    /// <summary>
    /// Starts a new run - clearing the recorded stop and the batch target -
    /// unless the previous scan finished within <see cref="RunGap"/>. A run
    /// cancelled by a pause that has since ended always starts anew.
    /// </summary>
    private void BeginRunIfNeeded()
    {
        var now = _clock.Now;
        var paused = _state.IsPaused();
        lock (_runLock)
        {
            var keeps = _run.LastFinished is { } finished && now - finished <= RunGap;
            // A run cancelled by a pause is kept after the pause ends only while the pause is
            // still on. Once it ends, the next scan starts a new run even within RunGap.
            var lostToPause = _run.Stop is { Kind: RunStopKind.Cancelled, ByPause: true } && !paused;
            if (keeps && !lostToPause)
            {
                return;
            }

            // Clearing the batch target makes the next batch scan the first of a new run, with its
            // own countdown and target.
            _run.Stop = null;
            _run.BatchTarget = null;
        }
    }

    private RunSnapshot Snapshot()
    {
        lock (_runLock)
        {
            // The three values are copied together under the lock, so a caller never sees a stop
            // from one moment and a generation from another.
            return new RunSnapshot(_run.Stop, _run.BatchTarget, _run.CancelGeneration);
        }
    }

    /// <summary>Why a run stopped.</summary>
    private enum RunStopKind
    {
        /// <summary>Pressing Scan again (CONCEPT.org, pivot 8).</summary>
        Cancelled,

        /// <summary>The batch's target could no longer take output.</summary>
        BatchTargetLost,
    }

    private readonly record struct RunStop(RunStopKind Kind, bool ByPause = false);

    private readonly record struct RunSnapshot(RunStop? Stop, AppIdentity? BatchTarget, int CancelGeneration);

    internal static PipelineOutcome Logged(AckReason reason, string? target = null, LogNote? note = null)
        => new(new ScanDecision(AckResult.Logged, reason, null), target, note, false, null);

    /// <summary>
    /// The true flag marks an item the pipeline did not handle, such as one stopped by shutdown,
    /// apart from a logged cancel. It shares the Cancelled reason.
    /// </summary>
    internal static PipelineOutcome NotHandled(string? target = null)
        => new(new ScanDecision(AckResult.Logged, AckReason.Cancelled, null), target, null, true, null);

    /// <summary>
    /// The name goes into both the decision detail and the target, so the log and the
    /// acknowledgement name where focus went.
    /// </summary>
    internal static PipelineOutcome AppSwitched(string name)
        => new(new ScanDecision(AckResult.Logged, AckReason.BlockedApp, name), name, LogNote.AppSwitched, false, null);

    internal static PipelineOutcome Blocked(string name, LogNote note)
        => new(new ScanDecision(AckResult.Logged, AckReason.BlockedApp, name), name, note, false, null);

    /// <summary>
    /// Only a secure desktop gets a note. Other kinds of secure input are logged with the
    /// SecureInput reason alone.
    /// </summary>
    private static LogNote? NoteFor(SecureInputKind kind)
        => kind == SecureInputKind.SecureDesktop ? LogNote.SecureDesktop : null;

    /// <summary>
    /// Why an item could not be rendered to output at all.
    /// <see cref="OutputRenderError.EmptyBarcode"/> - a scanner that
    /// reported no characters at all - surfaces by name.
    /// </summary>
    public static AckReason ReasonFor(OutputRenderError error) => error switch
    {
        OutputRenderError.EmptyBarcode => AckReason.Empty,
        OutputRenderError.BarcodeTooLong or OutputRenderError.OutputTooLong => AckReason.TooLong,
        OutputRenderError.InvalidCharacters => AckReason.InvalidCharacters,
        _ => AckReason.ReceiverError,
    };

    /// <summary>Why output was stopped, as the acknowledgement reason.</summary>
    public static AckReason ReasonFor(StopReason stop) => stop switch
    {
        StopReason.TargetChanged or StopReason.FocusChanged or StopReason.InputBlocked => AckReason.BlockedApp,
        StopReason.SecureInput => AckReason.SecureInput,
        StopReason.Paused => AckReason.Paused,
        StopReason.Cancelled or StopReason.ModifierHeld => AckReason.Cancelled,
        StopReason.DeviceDisabled => AckReason.DeviceDisabled,
        StopReason.InputFailed => AckReason.ReceiverError,
        _ => AckReason.ReceiverError,
    };

    /// <summary>
    /// The detail line shown with an interruption - names how much made it
    /// into the target before the run stopped.
    /// </summary>
    public static string InterruptionDetail(int count)
        => string.Create(CultureInfo.InvariantCulture, $"interrupted after {count} characters");
}
