namespace Evlebex.AppModel;

using Evlebex.Core.App;
using Evlebex.Core.Collections;
using Evlebex.Core.Log;
using Evlebex.Core.Output;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using Evlebex.AppModel.Platform;
using Evlebex.AppModel.Receiver;
using Evlebex.Protocol;
using Evlebex.Protocol.Ledger;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Receiver;

/// <summary>Receiver events, approvals, scan handling, the log, and the timers; see ReceiverController.cs.</summary>
public sealed partial class ReceiverController
{
    internal void OnReceiverEvent(ReceiverEvent receiverEvent)
    {
        if (_isShutDown) return;
        // Notices are only logged, straight from the callback thread.
        if (receiverEvent is ReceiverEvent.Refused or ReceiverEvent.Diagnostic)
        {
            LogNotice(receiverEvent);
            return;
        }
        _dispatcher.Post(() => Handle(receiverEvent));
    }

    private void LogNotice(ReceiverEvent receiverEvent)
    {
        // Reasons are mapped to small fixed codes so the log carries no peer text; any unlisted
        // reason is recorded as 0.
        if (receiverEvent is ReceiverEvent.Refused refused)
            _log.Record(DiagnosticEvent.ConnectionRefused, refused.Reason switch
            {
                "not local" => 1,
                "throttled" => 2,
                "too many sessions" => 3,
                "pairing could not be saved" => 4,
                _ => 0,
            });
        else if (receiverEvent is ReceiverEvent.Diagnostic)
            _log.Record(DiagnosticEvent.ReceiverCondition, 0);
    }

    internal void Handle(ReceiverEvent receiverEvent)
    {
        if (_isShutDown) return;
        switch (receiverEvent)
        {
            case ReceiverEvent.Listening listening:
                if (_engine is { IsRunning: true })
                {
                    // A listener that came up after a stop was requested is stopped again.
                    if (_snapshot.Receiver.State == ReceiverState.Stopped)
                    {
                        _engine.Stop();
                        EvaluateReceiver();
                        break;
                    }
                    // Only a start in progress or a running listener takes the reported port.
                    if (_snapshot.Receiver.State is ReceiverState.Starting or ReceiverState.Listening)
                    {
                        Mutate(s => s with { Receiver = ReceiverStatus.Listening(listening.Port) });
                        ClearReceiverIssue();
                    }
                }
                break;
            case ReceiverEvent.Stopped stopped:
                // The engine running again means a later start already won, so this stop must not
                // clear hosts or change state.
                if (_engine is { IsRunning: true }) break;    // a stop that lost to a later start
                Mutate(s => s with
                {
                    ConnectedHosts = EquatableArray.Create<ConnectedHost>(),
                });
                UpdateKeepAwake();
                // A non-null reason marks an unplanned stop, which also withdraws the
                // advertisement.
                if (stopped.Reason is not null)
                {
                    _platform.Advertiser.Stop();
                    // An unplanned stop that outlived any pending start: retry instead
                    // of leaving the app silent until something else changes.
                    if (ShouldReceiverRun())
                    {
                        _log.Record(DiagnosticEvent.ReceiverFailed, 0);
                        ReceiverFailed();
                    }
                    // Otherwise a pending start owns the state.
                    else if (_startTask is null) Mutate(s => s with { Receiver = ReceiverStatus.Stopped });
                }
                else if (_startTask is null && _snapshot.Receiver.State == ReceiverState.Listening)
                    Mutate(s => s with { Receiver = ReceiverStatus.Stopped });
                break;
            case ReceiverEvent.DeviceConnected connected:
                Mutate(s => s with
                {
                    ConnectedHosts = new EquatableArray<ConnectedHost>(
                        s.ConnectedHosts
                        .Where(host => host.DeviceId != connected.Device.Id)
                        .Append(new ConnectedHost(connected.Device.Id, connected.Host))),
                });
                TouchInBackground(connected.Device);
                UpdateKeepAwake();
                break;
            case ReceiverEvent.DeviceDisconnected disconnected:
                Mutate(s => s with
                {
                    ConnectedHosts = new EquatableArray<ConnectedHost>(
                        s.ConnectedHosts
                        .Where(host => host.DeviceId != disconnected.Device.Id)),
                });
                // A removed device's disconnect means the phone has been told of the removal, so
                // it is marked delivered rather than touched.
                if (!disconnected.Device.IsRemoved) TouchInBackground(disconnected.Device);
                else RemovalDelivered(disconnected.Device);
                UpdateKeepAwake();
                break;
            case ReceiverEvent.PairingCodeUsed:
                Disarm(ref _expiryTimer);
                ClearPairingLink();
                if (_snapshot.Pairing is { } used)
                    UpdatePairing(used.Id, session => session with { Phase = PairingPhase.WaitingForApproval });
                break;
            case ReceiverEvent.Paired paired:
                if (_snapshot.Pairing is { } pairing)
                {
                    UpdatePairing(pairing.Id, session => session with
                    {
                        Phase = PairingPhase.Paired,
                        PairedDeviceName = paired.Device.Name,
                    });
                    Disarm(ref _expiryTimer);
                }
                // The welcome window follows the pairing it asked for: the device is known
                // and callable, so the flow moves on and offers a test scan.
                if (_snapshot is { ShowsWelcome: true, WelcomeStep: WelcomeStep.Pair })
                    Mutate(s => s with { WelcomeStep = WelcomeStep.TryIt });
                break;
            case ReceiverEvent.PairingDeclined:
                if (_snapshot.Pairing is { Phase: PairingPhase.WaitingForApproval } waiting)
                {
                    UpdatePairing(waiting.Id, session => session with { Phase = PairingPhase.Declined });
                    EvaluateReceiver();
                }
                break;
            case ReceiverEvent.Refused or ReceiverEvent.Diagnostic:
                // Logged on the callback thread already; here only so no case is lost to the switch.
                LogNotice(receiverEvent);
                break;
        }
    }

    internal TrustedDevice? FindDevice(ReadOnlySpan<byte> publicKey) => _deviceStore.Device(publicKey);

    internal void DidPair(TrustedDevice device)
    {
        try
        {
            _deviceStore.Upsert(device);
        }
        catch
        {
            // The protocol only confirms pairing after this returns, so this notice cannot
            // raise a second failure into the connection that just lost its proof.
            _dispatcher.Post(PairingCouldNotBeSaved);
            // Rethrown so the protocol fails the pairing rather than confirming a device that was
            // never stored.
            throw;
        }
    }

    internal Task<ScanDecision> HandleScanAsync(ScanInput item, DeviceRef device, CancellationToken cancellationToken)
    {
        // Read once into a local so a scan arriving while the handler is being set uses one
        // consistent value; before loading, scans are rejected as a receiver error.
        var handler = _scanHandler;
        return handler is null
            ? Task.FromResult(new ScanDecision(AckResult.Rejected, AckReason.ReceiverError, null))
            : handler.HandleScanAsync(item, device, cancellationToken);
    }

    /// <summary>
    /// The consent a device holds right now, read from its live record rather than the
    /// snapshot a connection captured when it paired.
    /// </summary>
    internal ComputerState ComputerStateFor(TrustedDevice device)
    {
        // Falls back to the captured record when the device is no longer in the store.
        var current = _deviceStore.Device(device.PublicKey) ?? device;
        return _runtime.ComputerStateFor(new DeviceRef(current.Id, current.Name, current.Enabled));
    }

    private void TouchInBackground(TrustedDevice device)
    {
        var id = device.Id;
        // The last-seen write goes to a background thread so store I/O never blocks the
        // dispatcher.
        _dispatcher.RunInBackground(() => _deviceStore.Touch(id, _clock.UtcNow));
    }

    private void PublishLog()
    {
        if (_recorder is not { } recorder) return;
        // Snapshotted together: the totals read the persisted day's counters, and a
        // moving day (which the recorder also published) would pair one day's state
        // with another day's tally into a half-stale snapshot.
        var state = recorder.State;
        var totals = state.TodayTotals(_clock.UtcNow, _clock.TimeZone);
        Mutate(s => s with
        {
            RecentLog = state.Log,
            TodayTotals = totals,
            TryItCode = recorder.TryItCode,
        });
    }

    /// <summary>Rolls the totals over when the day does, per the configured time zone.</summary>
    private void RefreshTodayTotals()
    {
        if (_recorder is not { } recorder) return;
        var totals = recorder.State.TodayTotals(_clock.UtcNow, _clock.TimeZone);
        Mutate(s => s with { TodayTotals = totals });
    }

    private void ArmDayChange() =>
        Arm(ref _dayTimer, LocalDay.UntilNextDay(_clock.UtcNow, _clock.TimeZone), OnDayChanged);

    private void OnDayChanged()
    {
        RefreshTodayTotals();
        // Re-armed from the new time each day, so the interval follows the configured time zone
        // rather than a fixed 24 hours.
        ArmDayChange();
    }

    private void FlashTray(TrayFlash flash)
    {
        Mutate(s => s with { TrayFlash = flash, TryItCode = _recorder?.TryItCode });
        // Re-arming on every flash restarts the duration, so rapid scans keep the tray flashing
        // until the last one's time runs out.
        Arm(ref _flashTimer, ScanRecorder.TrayFlashDuration, () =>
            Mutate(s => s with { TrayFlash = null }));
    }

    private void CsvWritten(CsvWriteResult result)
    {
        var pending = _csv.PendingRowCount;
        Mutate(s => s with
        {
            CsvWriteResult = result,
            CsvPendingRows = pending,
            CsvDroppedRows = _csv.DroppedRowCount,
        });
        if (result != CsvWriteResult.Written)
            _log.Record(DiagnosticEvent.CsvWriteFailed, result == CsvWriteResult.Failed ? 1 : 0);
        // A failed write keeps its rows buffered until a write succeeds; give temporary
        // failures (a locked file) a chance to clear.
        if (result == CsvWriteResult.Failed && pending > 0)
            Arm(ref _csvRetryTimer, CsvRetryDelay, _csv.RetryPending);
        else
            Disarm(ref _csvRetryTimer);
    }

    // The whole launch, retried step by step: under ConfigureAwait(true) the step's alert
    // and the next retry both resume on the caller's context, which by contract is the
    // dispatcher.
    private async Task<bool> LoadStoredDataAsync()
    {
        StaticIdentity? identity = null;
        IScanLedger? fileLedger = null;
        // Identity and devices load first; the ledger is opened only if both succeeded, and any
        // step the person declines to retry ends the launch.
        var identityAndDevicesLoaded = await RetryingAsync(
                AlertKind.StorageUnreadable,
                () => identity = IdentityStore.LoadOrCreate(_storage.Identity, _storage.KeyDeriver))
            .ConfigureAwait(true) &&
            await RetryingAsync(AlertKind.StorageUnreadable, _deviceStore.Load)
            .ConfigureAwait(true);
        var ledgerReady = identityAndDevicesLoaded && await RetryingAsync(
            AlertKind.LedgerUnavailable,
            () => fileLedger = _storage.OpenLedger(_paths.LedgerDirectory))
            .ConfigureAwait(true);
        if (!ledgerReady) return false;

        try { _storage.EnsureSupportFolder(_paths.Support); }
        catch (Exception failure) when (!IsFatal(failure))
        { _log.Record(DiagnosticEvent.SupportFolderNotPrepared, ErrorCode(failure)); }

        // Non-null here: ledgerReady is true only if every step, including the identity load,
        // succeeded.
        _computerId = identity!.Fingerprint;
        _ledger = new AppScanLedger(fileLedger!, _unhandled);
        _recorder = new ScanRecorder(
            () => _settings, _clock, _paths.DefaultLogsDirectory,
            _stateStore, _csv, _output.Sound, new ScanPresenter(this), _stateStore.Load());
        // Recorder state can change off the dispatcher, so its publication is posted back.
        _recorder.StateChanged += state => _dispatcher.Post(PublishLog);
        _scanHandler = new ScanHandler(_pipeline, _recorder, _unhandled, ScanOverrides());
        PublishLog();

        // The engine is created last, after the ledger, recorder and handler it calls into exist.
        _engine = _engineFactory(identity, ReceiverConfigurationFor(_settings), _ledger, new ReceiverHandlers(this));
        // DevicesChanged evaluates the receiver, so this is where the first start is attempted.
        DevicesChanged();
        PruneTombstones();
        return true;
    }

    // Hands scan results and tray flashes over to the dispatcher.
    private sealed class ScanPresenter(ReceiverController owner) : IScanPresenter
    {
        public void ShowResult(ScanPresentation presentation)
        {
            owner._dispatcher.Post(() => owner._platform.Hud.ShowResult(presentation));
        }

        public void FlashTray(TrayFlash flash)
        {
            owner._dispatcher.Post(() => owner.FlashTray(flash));
        }
    }

    /// <summary>Runs a failing launch step again until it succeeds or the person answers quit.</summary>
    private async Task<bool> RetryingAsync(AlertKind kind, Action body)
    {
        while (true)
        {
            // Retries as long as the person chooses Try Again; any other answer gives up this
            // step.
            try { body(); return true; }
            catch (Exception failure) when (!IsFatal(failure))
            {
                var code = ErrorCode(failure);
                _log.Record(DiagnosticEvent.LaunchStepFailed, code);
                var retry = await _platform.Alerts.ShowAsync(new AlertRequest(kind, code))
                    .ConfigureAwait(true);
                if (retry != AlertChoice.TryAgain) return false;
            }
        }
    }

    private ReceiverConfiguration ReceiverConfigurationFor(AppSettings settings) => new()
    {
        ComputerName = _snapshot.ComputerName,
        AppVersion = _appVersion,
        ScanRateBurst = ProtocolInfo.ScanRateBurst,
        ScanRateRefillPerSecond = settings.MaxScansPerSecond,
        MaxCodeLength = settings.MaxCodeLength,
    };

    private Func<PipelineOverrides>? ScanOverrides() => null;

    /// <summary>Wires the watchers that begin once the stored data has loaded.</summary>
    private void StartWatchers()
    {
        _platform.Network.Changed += OnNetworkChanged;
        _platform.SystemEvents.SessionEnding += OnSessionEnding;
        _platform.SystemEvents.Resumed += OnResumed;
        _platform.SystemEvents.TimeChanged += OnTimeChanged;
        _platform.Firewall.Changed += OnFirewallChanged;
        _platform.Advertiser.Failed += OnAdvertisingFailed;
        // First reads of everything the watchers would otherwise only report as a change.
        RefreshNetworkAddresses();
        RegisterHotKey();
        RefreshLoginItemState();
        RefreshFirewall();
        RunDetached(RefreshInputMethodAsync);
        Arm(ref _maintenanceTimer, MaintenanceInterval, OnMaintenance);
        ArmDayChange();
    }

    private void StopWatchers()
    {
        _platform.Network.Changed -= OnNetworkChanged;
        _platform.SystemEvents.SessionEnding -= OnSessionEnding;
        _platform.SystemEvents.Resumed -= OnResumed;
        _platform.SystemEvents.TimeChanged -= OnTimeChanged;
        _platform.Firewall.Changed -= OnFirewallChanged;
        _platform.Advertiser.Failed -= OnAdvertisingFailed;
        Disarm(ref _stopTimer);
        Disarm(ref _restartTimer);
        Disarm(ref _expiryTimer);
        Disarm(ref _flashTimer);
        Disarm(ref _maintenanceTimer);
        Disarm(ref _dayTimer);
        Disarm(ref _csvRetryTimer);
        // Isolated for the same reason as the rest: this is the chain every forced
        // termination runs through, and one sweep's trouble must not end it mid-way.
        Isolate(_platform.Advertiser.Stop);
    }

    private void OnMaintenance()
    {
        PruneTombstones();
        // Re-armed after each run, so maintenance repeats every MaintenanceInterval for as long as
        // the app is not shut down.
        Arm(ref _maintenanceTimer, MaintenanceInterval, OnMaintenance);
    }

    /// <summary>
    /// Runs directly rather than via the dispatcher, since the session may end before a posted call
    /// would run.
    /// </summary>
    private void OnSessionEnding() => Shutdown();

    private void OnResumed() => _dispatcher.Post(() =>
    {
        RefreshTodayTotals();
        ArmDayChange();
        // After sleep the network may differ, so addresses, pairing hosts and a failed receiver
        // are all re-checked.
        NetworkChanged();
        RefreshFirewall();
    });

    private void OnTimeChanged() => _dispatcher.Post(() =>
    {
        RefreshTodayTotals();
        ArmDayChange();
    });

    private void OnFirewallChanged() => _dispatcher.Post(RefreshFirewall);

    private void OnAdvertisingFailed(bool denied) => _dispatcher.Post(() =>
    {
        _log.Record(DiagnosticEvent.AdvertisingFailed, denied ? 1 : 0);
        // Only a denial blocks advertising; other failures are logged, and the shells' alert for
        // this is cleared on reactivation.
        if (denied) Mutate(s => s with { AdvertisingBlocked = true });
    });

    private void RegisterHotKey()
    {
        var available = _platform.HotKey.Register(_settings.PauseHotkey,
            () => _dispatcher.Post(HotKeyPressed));
        // Unavailable only when another app owns the exact combination; the app keeps working.
        if (!available) _log.Record(DiagnosticEvent.HotKeyUnavailable, 0);
        Mutate(s => s with { HotKeyAvailable = available });
    }

    private void HotKeyPressed()
    {
        TogglePause();
        _platform.Hud.ShowPauseChanged(_settings.Paused, _settings.PauseHotkey);
    }

    private void UpdateKeepAwake() =>
        _keepAwake.Update(_snapshot.ConnectedHosts.Count > 0, _settings.KeepAwakeWhileConnected);
}
