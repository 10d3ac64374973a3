/*
 * Carries one accepted connection through authentication, then either resume or pairing approval,
 * then a session of scans and pings, and ends it through one teardown. RunAsync runs ServeAsync,
 * then waits for the transport and any final Bye, and then Finish reports the outcome. ServeAsync
 * handshakes under a deadline and leads to EnterSession, either directly or through the approval
 * task, while ReadLoopAsync feeds frames to Handle. All mutable state except _computerName is read
 * and written under _gate. _phase becomes Closed only inside End, and Close does its ending work
 * only for the first caller that finds the phase open. Scans run as tracked tasks, one at a time,
 * admitted by a rate limit and decided under a per-device lock against a ledger.
 */
using System.Buffers;
using System.Collections.Concurrent;
using Evlebex.Protocol.Addressing;
using Evlebex.Protocol.Limits;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Transport;
using Evlebex.Protocol.Wire;

namespace Evlebex.Protocol.Receiver;

/// <summary>One receiver connection, from accepted socket to final close.</summary>
/// <remarks>
/// The approval and the idle timeout wait on timers; the approval handler, the connection's read loop, and a scan
/// being decided run as tasks. Cancellation, expiry, a dead transport, and server shutdown converge on exactly one
/// cleanup.
/// </remarks>
internal sealed class ReceiverConnection
{
    /// <summary>The state a computer is known to report; its serialized Welcome is the largest possible one.</summary>
    private static readonly ComputerState WidestState = new ComputerState(
        false, OutputMode.Paste, false, false, AckReason.NoAccessibility);

    /// <summary>
    /// Phases advance Handshake → Approval → FinishingApproval → Session for pairing, or Handshake
    /// → Session for resume; any phase can jump to Closed.
    /// </summary>
    private enum Phase { Handshake, Approval, FinishingApproval, Session, Closed }

    private readonly ReceiverServer _server;
    private readonly IFramedConnection _framed;
    private readonly string _host;
    private readonly HostAddress _remote;
    private readonly string _source;
    private readonly PingBudget _pings;
    /// <summary>
    /// Guards every mutable field below; the server's callbacks, timers and tasks all touch them
    /// from different threads.
    /// </summary>
    private readonly object _gate = new();
    /// <summary>
    /// _ended is cancelled by Complete on the first ending, while _stopped is cancelled only by a
    /// Close with cancellingTasks (Shutdown); scan admission waits observe both, the scan handler
    /// only _stopped.
    /// </summary>
    private readonly CancellationTokenSource _ended = new();
    private readonly CancellationTokenSource _stopped = new();

    private Phase _phase = Phase.Handshake;
    private SecureChannel? _channel;
    private TrustedDevice? _device;
    private byte[]? _remoteStatic;
    private CancellationTokenSource? _approvalCancellation;
    private ITimer? _approvalTimer;
    private ITimer? _idleTimer;
    /// <summary>
    /// Timestamp from the server's time provider, refreshed by every session frame and compared by
    /// IdleTick.
    /// </summary>
    private long _lastFrame;
    /// <summary>
    /// Set by StartScan and cleared only by Acknowledge while the phase is Session, so at most one
    /// scan is unacknowledged at a time.
    /// </summary>
    private bool _scanInFlight;
    /// <summary>
    /// Set only when the phase actually becomes Session; Finish uses it to decide whether a
    /// DeviceDisconnected event is due.
    /// </summary>
    private bool _connectedEmitted;
    private bool _suppressDisconnectEvent;
    /// <summary>
    /// Recorded by the Close that ended the connection; Finish reports it only if the Bye was
    /// actually delivered.
    /// </summary>
    private TrustedDevice? _removal;
    private string _pairingDeviceName = "";
    /// <summary>
    /// Non-null once Close has started a final Bye; its result says whether the Bye was sent, and
    /// its presence tells the read loop and RunAsync not to close the channel themselves.
    /// </summary>
    private TaskCompletionSource<bool>? _byeSent;
    /// <summary>
    /// Written by HandshakeAsync outside the lock and read later by EnterSession for the Welcome,
    /// hence volatile.
    /// </summary>
    private volatile string _computerName = "";

    public ReceiverConnection(
        ReceiverServer server, IFramedConnection framed, string host, HostAddress remote,
        string source, TimeSpan heartbeatInterval)
    {
        _server = server;
        _framed = framed;
        _host = host;
        _remote = remote;
        _source = source;
        _pings = new PingBudget(heartbeatInterval, server.Time);
    }

    /// <summary>
    /// Null until the handshake callback has seen the remote static key; it is set even when the
    /// handshake later fails.
    /// </summary>
    public byte[]? RemoteStaticKey
    {
        get { lock (_gate) { return _remoteStatic; } }
    }

    /// <summary>Serves the connection until it ends, then terminates its own transport and clears its registrations.</summary>
    public async Task RunAsync()
    {
        // Stays false unless a final Bye was started and its write reported success.
        var delivered = false;
        try
        {
            try
            {
                await ServeAsync().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                // Anything surfacing here is confined to this connection and observed; it never terminates the receiver.
                Diagnose("connection ended by an unexpected " + exception.GetType().Name);
            }
            if (!IsByePending)
            {
                _framed.Close();   // no final Bye is being written, so the transport can end now
            }
            // Waits for the transport to be fully closed, whether it was closed here, by Close, or
            // by the Bye write finishing, so Finish never runs while the socket is still live.
            await _framed.Closed.ConfigureAwait(false);
            TaskCompletionSource<bool>? final;
            lock (_gate)
            {
                final = _byeSent;
            }
            // Without a started Bye, final is null and delivered stays false; otherwise this waits
            // for SendFinalAsync's result.
            delivered = final is not null && await final.Task.ConfigureAwait(false);
        }
        finally
        {
            // Finish runs even if the awaits above throw, so the server always learns the
            // connection is finished.
            Finish(delivered);
        }
    }

    // --- handshake & pairing -----------------------------------------------

    private async Task ServeAsync()
    {
        var configuration = _server.Configuration;
        // IsAlwaysLocalPeer skips the interface-based check; a refused peer gets no handshake and
        // no Bye.
        if (configuration.AcceptOnlyLocalPeers
            && !_remote.IsAlwaysLocalPeer
            && !PeerFilter.IsLocal(_remote, _framed.LocalAddress, _server.Interfaces()))
        {
            _framed.Close();
            _server.Emit(new ReceiverEvent.Refused(_host, "not local"));
            return;
        }
        // A connection gets HandshakeTimeout to finish authenticating; afterwards the timeout belongs to the
        // approval timer and the idle timer, not to the connection.
        _framed.SetDeadline(configuration.HandshakeTimeout);
        SecureChannel channel;
        HandshakeRequest? request;
        byte[]? secret;
        try
        {
            (channel, request, secret) = await HandshakeAsync(configuration).ConfigureAwait(false);
        }
        catch (Exception)
        {
            _framed.Close();
            // A failure counts against the source only while still handshaking; if Close already
            // moved the phase to Closed, the failure came from that close.
            var wasHandshaking = false;
            lock (_gate) { if (_phase == Phase.Handshake) { wasHandshaking = true; } }
            if (wasHandshaking) { _server.RecordHandshakeFailure(_source); }
            return;
        }
        _framed.ClearDeadline();
        var adopted = false;
        lock (_gate)
        {
            // If Close ran during the handshake it found no channel and only closed the transport,
            // so a late channel is not adopted.
            if (_phase == Phase.Handshake) { _channel = channel; adopted = true; }
        }
        if (!adopted)
        {
            // The server shut down while this connection was authenticating; there is no one left to deliver to.
            channel.Close();
            return;
        }
        // The channel is adopted by now, so this Close sends an UnsupportedVersion Bye over it.
        if (!VersionGate.IsSupported(request))
        {
            Close(ByeReason.UnsupportedVersion);
            return;
        }
        // Resume looks the device up again after the handshake; passing the removed device to
        // Close lets Finish report it once the Removed Bye is delivered.
        if (request.Mode == ConnectMode.Resume)
        {
            var device = _server.Handlers.FindDevice(channel.RemoteStaticPublicKey.Span);
            if (device is null) { Close(null); return; }
            if (device.IsRemoved) { Close(ByeReason.Removed, removal: device); return; }
            EnterSession(device, channel);
        }
        else
        {
            // The pairing code is consumed on use; a missing or rejected code ends the connection without a Bye.
            if (secret is null || !_server.ConsumePairingSecret(secret)) { Close(null); return; }
            _server.Emit(new ReceiverEvent.PairingCodeUsed());
            BeginApproval(request, channel);
        }
        // Both resume and pairing continue into the read loop, which during approval only answers
        // pings.
        await ReadLoopAsync(channel).ConfigureAwait(false);
    }

    /// <summary>
    /// The callback receives the remote static key and offered request and returns the secret the
    /// handshake uses: the stored device key for a resume, the active pairing secret otherwise.
    /// </summary>
    private async Task<(SecureChannel Channel, HandshakeRequest Request, byte[]? PairingSecret)> HandshakeAsync(
        ReceiverConfiguration configuration)
    {
        // Fit the computer's name into the pre-authentication budget before the first frame is sent.
        _computerName = PreAuthBudget.FitComputerName(
            ProtocolInfo.SanitizeName(configuration.ComputerName, ProtocolInfo.MaxComputerNameLength),
            _server.Identity.Fingerprint, configuration.AppVersion, WidestState);
        var response = new HandshakeResponse(
            _computerName, _server.Identity.Fingerprint, configuration.AppVersion,
            ProtocolInfo.Version, ProtocolInfo.MinSupportedVersion);
        byte[]? chosenSecret = null;
        var (channel, request) = await SecureHandshake.RespondAsync(_framed, _server.StaticKey, response, (key, offered) =>
        {
            NoteRemoteStatic(key);
            if (offered.Mode == ConnectMode.Resume)
            {
                var device = _server.Handlers.FindDevice(key);
                if (device is null) { return null; }
                _server.Observe(device);
                return device.DeviceKey;
            }
            // Captured so ServeAsync consumes exactly the secret this handshake was run with; a
            // null secret is closed there without a Bye.
            chosenSecret = _server.ActivePairingSecret();
            return chosenSecret;
        }).ConfigureAwait(false);
        return (channel, request, chosenSecret);
    }

    private void NoteRemoteStatic(byte[] key)
    {
        lock (_gate) { _remoteStatic = key; }
    }

    /// <summary>
    /// Records the pairing request, moves Handshake to Approval, starts the approval handler as a
    /// tracked task and arms the approval timer.
    /// </summary>
    private void BeginApproval(HandshakeRequest request, SecureChannel channel)
    {
        var configuration = _server.Configuration;
        var key = channel.RemoteStaticPublicKey;
        var name = ProtocolInfo.SanitizeName(request.DeviceName, ProtocolInfo.MaxDeviceNameLength);
        var pairing = new PairingRequest(
            name,
            key.ToArray(),
            ProtocolInfo.Fingerprint(key.Span),
            ProtocolInfo.ShortFingerprint(key.Span),
            ProtocolInfo.VerificationCode(channel.HandshakeHash.Span),
            _host,
            ProtocolInfo.SanitizeName(request.Platform, ProtocolInfo.MaxPlatformLength),
            ProtocolInfo.SanitizeName(request.AppVersion, 32),
            _server.IsNameAlreadyPaired(name, key.Span));
        lock (_gate)
        {
            // A Close during the handshake already set Closed, so pairing does not start.
            if (_phase != Phase.Handshake) { return; }
            _phase = Phase.Approval;
            _pairingDeviceName = name;
        }
        _server.MarkAwaitingApproval(this);
        channel.SendAsync(new AwaitingApprovalMessage()).Forget();

        // The approval timer cancels the still-suspended handler; the configured grace lets its own teardown run
        // afterwards. The timer is armed only once the approval has been recorded, with the approval timeout plus
        // the grace.
        var cancellation = new CancellationTokenSource();
        // Created with an infinite due time so it cannot fire before its fields are recorded under
        // the lock; it is armed at the end of this method.
        var timer = _server.Time.CreateTimer(
            _ => OnTimer(() => ResolveApproval(approved: false, pairing)),
            null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        var handlers = _server.Handlers;
        _server.Track(async () =>
        {
            var approved = false;
            try
            {
                approved = await handlers.ApprovePairingAsync(pairing, cancellation.Token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // cancelled; resolve as declined below
            }
            catch (Exception exception)
            {
                Diagnose("the approval handler failed (" + exception.GetType().Name + ")");
            }
            // A late true from a cancelled handler still counts as declined; after Closed or
            // FinishingApproval, ResolveApproval does nothing either way.
            ResolveApproval(approved: approved && !cancellation.IsCancellationRequested, pairing);
        });
        bool recorded;
        lock (_gate)
        {
            // If Close ran between setting Approval and here, End saw no cancellation or timer, so
            // this method must cancel and dispose them itself below.
            recorded = _phase == Phase.Approval;
            if (recorded) { _approvalCancellation = cancellation; _approvalTimer = timer; }
        }
        if (recorded)
        {
            // For example, a 60 s approval timeout with 5 s grace fires the timer 65 s from here,
            // which declines through ResolveApproval.
            timer.Change(configuration.ApprovalTimeout + configuration.ApprovalGrace, Timeout.InfiniteTimeSpan);
            return;
        }
        Cancel(cancellation);
        timer.Dispose();
    }

    /// <summary>
    /// Declines go through Close guarded by the Approval phase, so a decline that arrives after
    /// approval finished or the connection closed is ignored.
    /// </summary>
    private void ResolveApproval(bool approved, PairingRequest pairing)
    {
        if (!approved)
        {
            Close(ByeReason.Declined, when: () => _phase == Phase.Approval);
            return;
        }
        SecureChannel channel;
        ITimer? timer;
        lock (_gate)
        {
            if (_phase != Phase.Approval || _channel is null) { return; }
            _phase = Phase.FinishingApproval;   // the approval timer must not come back through ResolveApproval
            timer = _approvalTimer;
            _approvalTimer = null;
            // Cleared so a later End neither cancels the handler's token nor disposes the timer
            // again.
            _approvalCancellation = null;
            channel = _channel;
        }
        timer?.Dispose();
        var now = _server.Time.GetUtcNow();
        // The device key is derived from this handshake's hash; it is the value HandshakeAsync
        // hands back when this device later resumes.
        var device = new TrustedDevice(
            pairing.DeviceName,
            pairing.DevicePublicKey.ToArray(),
            ProtocolInfo.DeviceKey(channel.HandshakeHash.Span),
            now, now, true, pairing.Platform, pairing.AppVersion);
        try
        {
            // A failed save closes without a Bye; the phase is FinishingApproval, so End reports
            // no PairingDeclined.
            _server.Handlers.DidPair(device);
        }
        catch (Exception exception)
        {
            Diagnose("could not save the paired device (" + exception.GetType().Name + ")");
            _server.Emit(new ReceiverEvent.Refused(_host, "pairing could not be saved"));
            Close(null);
            return;
        }
        _server.Observe(device);
        _server.Emit(new ReceiverEvent.Paired(device));
        EnterSession(device, channel);
    }

    // --- session & message processing --------------------------------------

    private void EnterSession(TrustedDevice device, SecureChannel channel)
    {
        // Refused gets a Shutdown Bye; Gone closes without one.
        var registration = _server.RegisterSession(this, device.Id);
        switch (registration.Outcome)
        {
            case SessionOutcome.Refused:
                _server.Emit(new ReceiverEvent.Refused(_host, "too many sessions"));
                Close(ByeReason.Shutdown); return;
            case SessionOutcome.Gone:
                Close(null); return;    // the connection was closed while the registry was being read
        }
        // The older connection of the same device is closed with a Replaced Bye and emits no
        // disconnect event.
        registration.Replaced?.Replace();
        ComputerState state;
        // The state is read before the phase changes, so a failure here closes the connection
        // without ever announcing it as connected.
        try { state = _server.Handlers.CurrentState(device); }
        catch (Exception exception)
        {
            Diagnose("the computer's state could not be read (" + exception.GetType().Name + ")");
            Close(null);
            return;
        }
        // The larger frame limit applies only after authentication and registration have
        // succeeded.
        _framed.FrameLimit = ProtocolInfo.MaxFrameLength;
        lock (_gate)
        {
            // Handshake is the resume path and FinishingApproval the pairing path; any other phase
            // means a Close ran while the registry or state was being read.
            if (_phase is not (Phase.Handshake or Phase.FinishingApproval))
            {
                return;   // superseded by Replace/Disconnect/Evict/Shutdown while the registry was read
            }
            _phase = Phase.Session;
            _device = device;
            _connectedEmitted = true;
            _lastFrame = _server.Time.GetTimestamp();
            // One-shot timer; IdleTick re-arms it for whatever idle time remains.
            _idleTimer = _server.Time.CreateTimer(
                _ => OnTimer(IdleTick), null, _server.Configuration.IdleTimeout, Timeout.InfiniteTimeSpan);
        }
        channel.SendAsync(new WelcomeMessage(_computerName, state)).Forget();
        _server.Emit(new ReceiverEvent.DeviceConnected(device, _host));
    }

    /// <summary>
    /// Any receive failure ends the loop quietly; a false from Handle ends it after a Bye, a
    /// violation, or a phase that no longer accepts frames.
    /// </summary>
    private async Task ReadLoopAsync(SecureChannel channel)
    {
        try
        {
            while (true)
            {
                WireMessage message;
                try { message = await channel.ReceiveAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                if (!Handle(message, channel)) { return; }
            }
        }
        finally
        {
            // A final Bye being written closes the channel itself; otherwise the channel ends here.
            if (!IsByePending) { channel.Close(); }
        }
    }

    private bool Handle(WireMessage message, SecureChannel channel)
    {
        Phase phase;
        lock (_gate) { phase = _phase; }
        // During approval only pings, unknown messages and Bye are allowed, and they do not
        // refresh the idle clock.
        if (phase is Phase.Approval or Phase.FinishingApproval)
        {
            return message switch
            {
                PingMessage ping => Answer(ping.SentAt, channel),
                UnknownMessage => true,
                ByeMessage => false,
                _ => Violation("violation during approval"),
            };
        }
        if (phase != Phase.Session) { return false; }
        // Every session frame refreshes the idle clock, including pongs and unknown messages.
        NoteFrame();
        return message switch
        {
            ScanMessage scan => StartScan(scan.Item, channel),
            PingMessage ping => Answer(ping.SentAt, channel),
            PongMessage or UnknownMessage => true,
            ByeMessage => false,
            _ => Violation("violation in session"),
        };
    }

    private bool Answer(long sentAt, SecureChannel channel)
    {
        // Pings beyond the budget end the read loop as a protocol violation.
        if (!_pings.AllowsPing())
        {
            return Violation("violation: ping flood");
        }
        channel.SendAsync(new PongMessage(sentAt)).Forget();
        return true;
    }

    private bool StartScan(ScanItem item, SecureChannel channel)
    {
        lock (_gate)
        {
            // A second scan before the first is acknowledged ends the read loop.
            if (_scanInFlight) { return Violation("violation: second unacknowledged scan"); }
            _scanInFlight = true;
        }
        _server.Track(() => ProcessAsync(item, channel));
        return true;
    }

    private async Task ProcessAsync(ScanItem item, SecureChannel channel)
    {
        // The device id is the fingerprint of the channel's static key, so concurrent connections
        // of the same device share one rate limit and one lock.
        var key = channel.RemoteStaticPublicKey.ToArray();
        var deviceId = ProtocolInfo.Fingerprint(key);
        try
        {
            using var waiting = CancellationTokenSource.CreateLinkedTokenSource(_stopped.Token, _ended.Token);

            // Admission: wait until the device's rate limit hands out a token for this scan.
            while (_server.TakeToken(deviceId) is { } delay)
            {
                await Task.Delay(delay, _server.Time, waiting.Token).ConfigureAwait(false);
            }

            var invalid = ScanValidator.Validate(item, _server.Configuration.MaxCodeLength);
            if (invalid is not null)
            {
                // An invalid scan is acknowledged with the validator's decision without reaching
                // the handler or the ledger.
                Acknowledge(item.Id, invalid, channel);
                return;
            }
            await _server.DeviceLocks.WithExclusiveAccessAsync(deviceId, () => DecideAsync(item, key, deviceId, channel), waiting.Token)
                .ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (IsEnding)
        {
            // cancelled by shutdown or by the cleanup; the connection is closing already
        }
        catch (Exception exception)
        {
            Diagnose("a scan could not be processed (" + exception.GetType().Name + ")");
            Close(null);
        }
    }

    private async Task DecideAsync(ScanItem item, byte[] key, string deviceId, SecureChannel channel)
    {
        // Checked again after taking the device lock, since the connection may have ended while
        // waiting for it.
        if (_stopped.IsCancellationRequested || !IsIn(Phase.Session)) { return; }

        // Re-read trust before any side effect. A removed or unknown device is closed and this scan is neither
        // handed over nor recorded in the ledger.
        var device = _server.Handlers.FindDevice(key);
        if (device is null || device.IsRemoved)
        {
            Close(ByeReason.Removed, removal: device);
            return;
        }
        // A scan that has been decided is never decided again: the ledger hands back the earlier decision without
        // calling the handler a second time.
        var decision = _server.Ledger.Decision(deviceId, item.Id);
        // A handler failure is recorded too, as Logged with ReceiverError, so a retried scan id
        // gets that decision and the handler is not called again.
        if (decision is null)
        {
            decision = await RunHandlerAsync(item, device).ConfigureAwait(false);
            // A failed ledger write is only diagnosed; the decision is still acknowledged.
            try { _server.Ledger.Record(deviceId, item.Id, decision); }
            catch (Exception exception) { Diagnose("could not record a scan decision (" + exception.GetType().Name + ")"); }
        }
        Acknowledge(item.Id, decision, channel);
    }

    private async Task<ScanDecision> RunHandlerAsync(ScanItem item, TrustedDevice device)
    {
        try
        {
            return await _server.Handlers.HandleScanAsync(item, device, _stopped.Token).ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (_stopped.IsCancellationRequested)
        {
            // Rethrown so ProcessAsync treats shutdown as an ending instead of recording a
            // ReceiverError decision.
            throw;
        }
        catch (Exception exception)
        {
            Diagnose("the scan handler failed (" + exception.GetType().Name + ")");
            return new ScanDecision(AckResult.Logged, AckReason.ReceiverError);
        }
    }

    private void Acknowledge(Guid id, ScanDecision decision, SecureChannel channel)
    {
        lock (_gate)
        {
            // Outside Session the in-flight flag stays set, which is harmless because the
            // connection is ending.
            if (_phase != Phase.Session) { return; }   // a Bye is going out first; no acknowledgement may precede it
            _scanInFlight = false;
        }
        channel.SendAsync(AckMessage.For(id, decision)).Forget();
    }

    // --- idle timeout --------------------------------------------------------

    private void NoteFrame()
    {
        lock (_gate) { _lastFrame = _server.Time.GetTimestamp(); }
    }

    private void IdleTick()
    {
        var idle = _server.Configuration.IdleTimeout;
        lock (_gate)
        {
            if (_phase != Phase.Session) { return; }
            // For example, a 30 s idle timeout with the last frame 12 s old gives 18 s remaining,
            // and the timer is re-armed for that.
            var remaining = idle - _server.Time.GetElapsedTime(_lastFrame);
            if (remaining > TimeSpan.Zero)
            {
                _idleTimer?.Change(remaining, Timeout.InfiniteTimeSpan);
                return;
            }
        }
        // Re-checked inside Close under the lock, because a frame may arrive between releasing the
        // lock here and closing.
        Close(ByeReason.Timeout,
            when: () => _phase == Phase.Session && _server.Time.GetElapsedTime(_lastFrame) >= idle);
    }

    // --- entry points used by the server ------------------------------------

    /// <summary>Pushes the device's current permission state over the live secure channel.</summary>
    public void SendState()
    {
        SecureChannel? channel;
        TrustedDevice? captured;
        lock (_gate)
        {
            channel = _phase == Phase.Session ? _channel : null;
            captured = _device;
        }
        if (channel is null || captured is null) { return; }
        // A fresh lookup picks up permission changes; the device captured at session start is the
        // fallback when the lookup finds nothing.
        var device = _server.Handlers.FindDevice(channel.RemoteStaticPublicKey.Span) ?? captured;
        channel.SendAsync(new StateMessage(_server.Handlers.CurrentState(device))).Forget();
    }

    /// <summary>Hands the connection over to a newer resume of the same device; no disconnect event is emitted.</summary>
    public void Replace()
    {
        // Set before Close so that Finish, which always runs later, sees it.
        lock (_gate) { _suppressDisconnectEvent = true; }
        Close(ByeReason.Replaced);
    }

    public void Disconnect(ByeReason reason)
    {
        TrustedDevice? removal = null;
        // A Removed reason carries the device only when the handlers confirm it is removed, so
        // Finish can report the removal after the Bye is delivered.
        if (reason == ByeReason.Removed)
        {
            var channel = Channel;
            if (channel is not null)
            {
                var device = _server.Handlers.FindDevice(channel.RemoteStaticPublicKey.Span);
                if (device is { IsRemoved: true }) { removal = device; }
            }
        }
        Close(reason, removal);
    }

    /// <summary>Closes without a Bye.</summary>
    public void Evict() => Close(null);

    /// <summary>Closes with a best-effort Bye carrying the shutdown reason; in-flight work is cancelled.</summary>
    public void Shutdown() => Close(ByeReason.Shutdown, cancellingTasks: true);

    // --- the single ending --------------------------------------------------

    private SecureChannel? Channel
    {
        get { lock (_gate) { return _channel; } }
    }

    private bool IsByePending
    {
        get { lock (_gate) { return _byeSent is not null; } }
    }

    private bool IsEnding => _stopped.IsCancellationRequested || _ended.IsCancellationRequested;

    private bool IsIn(Phase phase)
    {
        lock (_gate) { return _phase == phase; }
    }

    private void Close(
        ByeReason? bye, TrustedDevice? removal = null, bool cancellingTasks = false,
        Func<bool>? when = null)
    {
        Ending? ending = null;
        SecureChannel? channel = null;
        TaskCompletionSource<bool>? delivered = null;
        CancellationTokenSource? approval;
        lock (_gate)
        {
            // Read before End clears it, so Shutdown can still wake a suspended approval handler
            // after the lock is released.
            approval = _approvalCancellation;
            // The when condition is evaluated under the lock, so its reads of _phase and
            // _lastFrame see a consistent state.
            if (_phase == Phase.Closed || (when is not null && !when()))
            {
                // already ended and cleaned up, or the timer's condition no longer holds: nothing to repeat
            }
            else
            {
                ending = End();
                _removal = removal;
                channel = _channel;
                if (bye is not null && channel is not null)
                {
                    // RunContinuationsAsynchronously keeps RunAsync's continuation from running
                    // inline on the thread that completes the Bye write.
                    delivered = _byeSent = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                }
            }
        }
        if (cancellingTasks)
        {
            Cancel(_stopped);   // cancels the in-flight handler
            Cancel(approval);   // wakes a suspended approval handler
        }
        if (ending is null) { return; }
        Complete(ending.Value);
        // Before a channel is adopted there is nothing to carry a Bye, so only the raw transport
        // is closed.
        if (channel is null)
        {
            _framed.Close();
            return;
        }
        if (bye is not { } reason)
        {
            channel.Close();
            return;
        }
        // Not awaited: Close returns at once, and RunAsync waits for the outcome through _byeSent.
        SendFinalAsync(channel, reason, delivered);
    }

    private static async Task SendFinalAsync(
        SecureChannel channel, ByeReason reason, TaskCompletionSource<bool>? delivered)
    {
        try
        {
            // TrySetResult tolerates a result already set; a failed write counts as not delivered.
            var sent = await channel.CloseSendingAsync(new ByeMessage(reason)).ConfigureAwait(false);
            delivered?.TrySetResult(sent);
        }
        catch (Exception)
        {
            delivered?.TrySetResult(false);
        }
    }

    /// <summary>
    /// Must be called under _gate. Ending from Approval, for any reason, makes Complete emit
    /// PairingDeclined; a second call finds the fields cleared and returns an empty Ending.
    /// </summary>
    private Ending End()
    {
        var ending = new Ending(
            _approvalCancellation, _approvalTimer, _idleTimer,
            _phase == Phase.Approval ? _pairingDeviceName : null);
        _phase = Phase.Closed;
        _approvalCancellation = null;
        _approvalTimer = null;
        _idleTimer = null;
        return ending;
    }

    private void Complete(Ending ending)
    {
        // Runs outside the lock; cancelling _ended releases scan admission waits, and cancelling
        // the approval token wakes a suspended handler.
        ending.ApprovalTimer?.Dispose();
        ending.IdleTimer?.Dispose();
        Cancel(_ended);
        Cancel(ending.Approval);
        if (ending.DeclinedDeviceName is { } name)
        {
            _server.Emit(new ReceiverEvent.PairingDeclined(name));
        }
    }

    private void Finish(bool byeDelivered)
    {
        ReceiverEvent? lifecycleEvent = null;
        Ending ending;
        lock (_gate)
        {
            // After a Close this End is empty; if the read loop ended by itself, this is the
            // ending that releases the timers.
            ending = End();
            // A removal is reported only when the Bye telling the device was delivered.
            var removal = byeDelivered ? _removal : null;
            // A connected session reports its disconnect unless it was replaced; a never-connected
            // one reports only a delivered removal.
            if (_connectedEmitted && _device is { } device)
            {
                if (!_suppressDisconnectEvent)
                {
                    lifecycleEvent = new ReceiverEvent.DeviceDisconnected(removal ?? device);
                }
            }
            else if (removal is not null)
            {
                lifecycleEvent = new ReceiverEvent.DeviceDisconnected(removal);
            }
        }
        try
        {
            Complete(ending);
            if (lifecycleEvent is not null) { _server.Emit(lifecycleEvent); }
        }
        finally
        {
            // Runs even if an event handler throws, so the server's registrations are always
            // cleared.
            _server.ConnectionFinished(this);
        }
    }

    // --- helpers ------------------------------------------------------------

    private void Diagnose(string message) => _server.Emit(new ReceiverEvent.Diagnostic(message));

    private void Cancel(CancellationTokenSource? source)
    {
        // A disposed source is ignored; exceptions thrown by registered callbacks are reported as
        // diagnostics.
        try { source?.Cancel(); }
        catch (ObjectDisposedException) { }
        catch (Exception exception) { Diagnose("a cancellation callback failed (" + exception.GetType().Name + ")"); }
    }

    /// <summary>Runs a timer callback; one that faults never escapes onto the thread pool.</summary>
    private void OnTimer(Action callback)
    {
        try { callback(); }
        catch (Exception exception) { Diagnose("a timer callback failed (" + exception.GetType().Name + ")"); }
    }

    /// <summary>
    /// Returns false so the message switches can use it directly to end the read loop.
    /// </summary>
    private bool Violation(string description)
    {
        Diagnose("protocol " + description);
        return false;
    }

    /// <summary>What an ending connection still has to release and report.</summary>
    private readonly record struct Ending(
        CancellationTokenSource? Approval, ITimer? ApprovalTimer, ITimer? IdleTimer,
        string? DeclinedDeviceName);
}
