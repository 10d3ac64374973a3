namespace Evlebex.AppModel;

using Evlebex.Core.App;
using Evlebex.Core.Collections;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using Evlebex.AppModel.Platform;
using Evlebex.AppModel.Receiver;
using Evlebex.Protocol;
using Evlebex.Protocol.Receiver;
using System.Net.Sockets;

/// <summary>Starting and stopping the receiver, and applying its events; see ReceiverController.cs.</summary>
public sealed partial class ReceiverController
{
    /// <summary>Stops and starts the receiver again, then offers a fresh code to a pairing still waiting for one.</summary>
    public async Task RestartReceiverAsync()
    {
        // No engine means the load has not finished; a receiver that is no longer needed is not
        // restarted.
        if (_engine is null || _isShutDown || !ShouldReceiverRun()) return;
        // Waits for a start in flight instead of superseding it, then re-checks, since shutdown or
        // the need may have changed while waiting.
        if (_startTask is { } pending)
        {
            await pending;
            if (_isShutDown || !ShouldReceiverRun()) return;
        }
        StopReceiver();
        StartReceiver();
        if (_startTask is { } started) await started;
        // Expired and Failed sessions are included so a retry after a failure offers a fresh code
        // without another button press.
        if (_snapshot.Pairing is
            {
                Phase: PairingPhase.Preparing or PairingPhase.ShowingCode or PairingPhase.Expired or PairingPhase.Failed,
            } pairing &&
            _engine is { IsRunning: true })
            MakeCode(pairing.Id);
    }

    private bool ComputeShouldReceiverRun(ControllerSnapshot snapshot) =>
        _deviceStore.HasActiveDevices ||
        snapshot.Pairing?.NeedsReceiver == true ||
        HasUndeliveredRemovals();

    private bool ShouldReceiverRun() => ComputeShouldReceiverRun(_snapshot);

    private bool HasUndeliveredRemovals()
    {
        var recorder = _recorder;
        // Before the recorder exists removals count as delivered, so the receiver is not kept up
        // on that basis during loading.
        return recorder is not null &&
               _deviceStore.All.Any(device => device.IsRemoved && !recorder.State.IsRemovalDelivered(device.Id));
    }

    /// <summary>Starts or stops the receiver to match what is currently needed; the one place this decision is made.</summary>
    /// <remarks>
    /// <para>Stopping is delayed by <see cref="StopDelay"/> and cancelled by anything that makes
    /// the receiver necessary again, so advertising does not flicker when a phone briefly drops off.
    /// Pairing needs the listener: the code sheet has to be reachable on the local network, in
    /// its own right, before any device is paired to keep it alive.</para>
    /// </remarks>
    private void EvaluateReceiver()
    {
        if (_engine is null || _isShutDown) return;
        var state = _snapshot.Receiver.State;
        // The same condition the snapshot publishes: recomputed from the provisional snapshot
        // after every mutation, never maintained piecemeal here.
        if (ShouldReceiverRun())
        {
            Disarm(ref _stopTimer);
            if (state == ReceiverState.Stopped ||
                (state == ReceiverState.Failed && _restartTimer is null))
                StartReceiver();
        }
        else if (state != ReceiverState.Stopped && _stopTimer is null)
        {
            Arm(ref _stopTimer, StopDelay, OnStopDelayElapsed);
        }
    }

    private void OnStopDelayElapsed()
    {
        _stopTimer = null;
        // Re-checked at expiry because the need may have returned during the delay without
        // anything disarming the timer.
        if (!ShouldReceiverRun()) StopReceiver();
    }

    private void StartReceiver()
    {
        // At most one start at a time; a start that is already running covers this request.
        if (_engine is not { } engine || _startTask is not null) return;
        Disarm(ref _restartTimer);
        Mutate(s => s with { Receiver = ReceiverStatus.Starting, AdvertisingBlocked = false });

        var generation = ++_startGeneration;
        var cancellation = _startCancellation = new CancellationTokenSource();
        var finished = new TaskCompletionSource();
        _startTask = finished.Task;
        _ = RunStartAsync(engine, generation, cancellation.Token, finished);
    }

    private async Task RunStartAsync(
        IReceiverEngine engine,
        int generation,
        CancellationToken cancellation,
        TaskCompletionSource finished)
    {
        ushort port = 0;
        Exception? failure = null;
        try
        {
            // Cancelled when a stop supersedes the start, and abandoned after StartTimeout:
            // a start that never answers must not pin the wrapper and the pending operation
            // for the life of the process.
            var start = engine.StartAsync(cancellation);
            using var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellation);
            // Races the start against StartTimeout; a timeout is reported only when the start was
            // not itself cancelled by a stop.
            if (await Task.WhenAny(start, _clock.DelayAsync(ProtocolInfo.StartTimeout, timeout.Token))
                    .ConfigureAwait(false) != start &&
                !cancellation.IsCancellationRequested)
            {
                // Whatever this start eventually fails with is not anyone's to observe,
                // and an abandoned task must not leave that as an unobserved exception.
                _ = start.ContinueWith(
                    static task => task.Exception,          // observe, never log
                    CancellationToken.None,
                    TaskContinuationOptions.OnlyOnFaulted,
                    TaskScheduler.Default);
                // StopReceiver may also be waiting on this task, so a start that never
                // answers must still complete here or that wait never ends either.
                failure = new TimeoutException("The receiver did not start in time.");
            }
            else
            {
                // The start won, so the pending timeout delay is cancelled instead of running to
                // its end.
                timeout.Cancel();
                port = await start.ConfigureAwait(false);
            }
        }
        catch (Exception thrown) when (!IsFatal(thrown)) { failure = thrown; }
        // Posted so the outcome is applied on the dispatcher, whatever thread the start completed
        // on.
        _dispatcher.Post(() => CompleteStart(generation, port, failure, finished));
    }

    private void CompleteStart(
        int generation, ushort port, Exception? failure, TaskCompletionSource finished)
    {
        if (_isShutDown)
        {
            // After shutdown, a listener that came up anyway is stopped again.
            if (failure is null) _engine?.Stop();
            // finished always completes, whichever branch returns, so RestartReceiverAsync and
            // EnsureReceiverRunningAsync awaiting it never hang.
            finished.TrySetResult();
            return;
        }
        if (generation != _startGeneration)
        {
            // A stop superseded this start: a listener that came up anyway is stopped again.
            if (failure is null && _startTask is null && _snapshot.Receiver.State == ReceiverState.Stopped)
                _engine?.Stop();
            finished.TrySetResult();
            return;
        }

        _startTask = null;
        _startCancellation = null;
        // A start that returned without error but left the engine not running is treated as a
        // failure.
        if (failure is null && _engine is not { IsRunning: true }) ReceiverFailed();
        else if (failure is null)
        {
            Mutate(s => s with { Receiver = ReceiverStatus.Listening(port) });
            ClearReceiverIssue();
            Advertise(port);
            RefreshFirewall();
        }
        else
        {
            // A socket failure is recorded by its socket error code, which is more specific than
            // the HResult.
            _log.Record(DiagnosticEvent.ReceiverFailed, failure is SocketException socket
                ? (int)socket.SocketErrorCode
                : ErrorCode(failure));
            ReceiverFailed();
        }
        finished.TrySetResult();
    }

    private void Advertise(ushort port)
    {
        var registration = new ServiceRegistration(_snapshot.ServiceName, port, _computerId);
        // Isolated like the advertiser's Stop: a throwing advertiser only leaves the receiver
        // unadvertised, and must not skip finishing the start that RestartReceiverAsync and
        // EnsureReceiverRunningAsync wait on.
        Isolate(() => _platform.Advertiser.Start(registration));
    }

    /// <summary>Starts the service again after the user recovered advertising outside the app.</summary>
    private void RegisterServiceAgain()
    {
        // Advertising resumes only for a listener with a known port; otherwise the next successful
        // start advertises anyway.
        if (_isShutDown || _snapshot.Receiver is not { State: ReceiverState.Listening, Port: { } port }) return;
        Mutate(s => s with { AdvertisingBlocked = false });
        Advertise(port);
    }

    private async Task EnsureReceiverRunningAsync()
    {
        EvaluateReceiver();
        // Returns once the start completes either way; callers check IsRunning to tell success
        // from failure.
        if (_startTask is { } task) await task;
    }

    private void StopReceiver()
    {
        // Together with clearing _startTask, this makes CompleteStart of an in-flight start stop
        // its listener instead of publishing it.
        _startGeneration++;            // supersedes whatever start is in flight
        _startCancellation?.Cancel();
        _startCancellation = null;
        _startTask = null;
        _engine?.Stop();
        _platform.Advertiser.Stop();
        Mutate(s => s with
        {
            Receiver = ReceiverStatus.Stopped,
            ConnectedHosts = EquatableArray.Create<ConnectedHost>(),
        });
        UpdateKeepAwake();
    }

    private void ReceiverFailed()
    {
        Mutate(s =>
        {
            var failed = s with { Receiver = ReceiverStatus.Failed };
            // A pairing that was preparing or showing a code is marked failed with the receiver,
            // so no code without a listener stays visible.
            return s.Pairing is { Phase: PairingPhase.Preparing or PairingPhase.ShowingCode } pairing
                ? failed with { Pairing = pairing with { Phase = PairingPhase.Failed } }
                : failed;
        });
        // Phones are told the computer is unavailable; ClearReceiverIssue undoes this when a
        // listener comes up.
        if (_runtime.Update(values => values with { ReceiverIssue = AckReason.ReceiverError }))
            _engine?.BroadcastState();
        Arm(ref _restartTimer, RestartDelay, OnRestartDelayElapsed);
    }

    private void OnRestartDelayElapsed()
    {
        _restartTimer = null;
        // Restarts only if still failed and still needed; a stop or a success during the delay
        // makes this do nothing.
        if (_snapshot.Receiver.State == ReceiverState.Failed && ShouldReceiverRun())
            RunDetached(RestartReceiverAsync);
    }

    private void ClearReceiverIssue()
    {
        if (_runtime.Update(values => values with { ReceiverIssue = null })) _engine?.BroadcastState();
    }
}
