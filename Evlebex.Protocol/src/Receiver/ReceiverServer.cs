/*
 * Runs a TCP listener that turns each accepted socket into a framed connection, then filters it by
 * locality, failure throttling and pending-connection caps before running it as a tracked
 * background task. Nearly all mutable state (running flag, port, listener, generation, connection
 * sets, session table, rate buckets, observed keys, tasks, pairing secret) is read and written
 * under _gate. A generation counter is raised by every Start and every teardown, so an accept loop
 * or an admission that began under an earlier run sees the mismatch and drops its work. Stopping
 * tears down first and then waits for tracked tasks. Disposal stops, marks the object disposed and
 * then drains the event queue.
 */
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text.Json;

using Evlebex.Crypto;
using Evlebex.Protocol.Addressing;
using Evlebex.Protocol.Ledger;
using Evlebex.Protocol.Limits;
using Evlebex.Protocol.Pairing;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Transport;
using Evlebex.Protocol.Wire;

namespace Evlebex.Protocol.Receiver;

/// <summary>The answer to generating an invitation code.</summary>
/// <param name="Payload">The code's contents.</param>
/// <param name="ExpiresAt">When the code stops being valid.</param>
public readonly record struct PairingOffer(PairingPayload Payload, DateTimeOffset ExpiresAt);

/// <summary>
///   The receiver: something that accepts scans from devices, puts each one through
///   the same sequence of checks, and leaves it either sitting in the ledger or
///   rejected with a reason.
/// </summary>
/// <remarks>
///   Run one receiver per instance of the host. The event queue is serialised, so
///   handlers never run concurrently, and must not call into this type – hand
///   consecutive rows a follow-up to a queue of their own instead.
/// </remarks>
public sealed class ReceiverServer : IAsyncDisposable
{
    private readonly StaticIdentity _identity;
    /// <summary>
    /// Derived in the constructor from the identity's private key and checked there against the
    /// identity's public key.
    /// </summary>
    private readonly X25519KeyPair _staticKey;
    private readonly IScanLedger _ledger;
    private readonly IReceiverHandlers _handlers;
    private readonly TimeProvider _time;
    private readonly Func<IReadOnlyList<LocalInterface>> _interfaces;
    private readonly SourceThrottle _throttle;
    private readonly ReceiverEventQueue _events;
    /// <summary>
    /// Guards the fields below. It is taken only briefly; sockets, connections and events are
    /// handled outside it from copies.
    /// </summary>
    private readonly object _gate = new object();
    private readonly KeyedAsyncLock _deviceLocks = new KeyedAsyncLock();
    /// <summary>
    /// Admitted connections that have not yet registered a session. Entries leave on
    /// RegisterSession or ConnectionFinished, and the whole set is cleared on teardown.
    /// </summary>
    private readonly PendingConnections<ReceiverConnection> _pending = new PendingConnections<ReceiverConnection>();
    /// <summary>
    /// Every admitted connection until it finishes or the receiver is torn down. Disconnect and
    /// Teardown work from copies of it.
    /// </summary>
    private readonly HashSet<ReceiverConnection> _connections = new HashSet<ReceiverConnection>();
    /// <summary>
    /// Device id to its single live connection; a newer registration for the same id overwrites the
    /// older one.
    /// </summary>
    private readonly Dictionary<string, ReceiverConnection> _sessions = new Dictionary<string, ReceiverConnection>(StringComparer.Ordinal);
    private readonly Dictionary<string, TokenBucket> _buckets = new Dictionary<string, TokenBucket>(StringComparer.Ordinal);
    /// <summary>
    /// Keyed by the upper-case hex form that Convert.ToHexString produces, so the same key observed
    /// twice keeps one entry.
    /// </summary>
    private readonly Dictionary<string, byte[]> _observedDeviceKeys = new Dictionary<string, byte[]>(StringComparer.Ordinal);
    /// <summary>
    /// Completion tasks created by Track; StopAsync waits on copies of this set.
    /// </summary>
    private readonly HashSet<Task> _tasks = new HashSet<Task>();
    /// <summary>
    /// Volatile because several readers take the reference without the lock; writes are made under
    /// _gate by UpdateConfiguration.
    /// </summary>
    private volatile ReceiverConfiguration _configuration;
    /// <summary>
    /// Compared by the accept loop, Admit and TearDownIfCurrent to tell whether their run is still
    /// the current one.
    /// </summary>
    private int _generation;
    private Socket? _listener;
    private CancellationTokenSource? _listenerStop;
    private bool _isRunning;
    private bool _disposed;
    private ushort _port;
    /// <summary>
    /// At most one invitation. BeginPairing replaces it; CancelPairing and a successful
    /// ConsumePairingSecret clear it.
    /// </summary>
    private PairingSecret? _pairing;

    // Swapped out by the tests to drive the loop directly.
    internal Func<Socket, CancellationToken, ValueTask<Socket>> AcceptNext { get; set; } =
        (listener, stop) => listener.AcceptAsync(stop);

    /// <summary>Creates a receiver. Does nothing until <see cref="Start"/> is called.</summary>
    public ReceiverServer(
        StaticIdentity identity,
        ReceiverConfiguration configuration,
        IScanLedger ledger,
        IReceiverHandlers handlers,
        TimeProvider? timeProvider = null,
        Func<IReadOnlyList<LocalInterface>>? interfaces = null)
    {
        ArgumentNullException.ThrowIfNull(identity);
        ArgumentNullException.ThrowIfNull(configuration);
        ArgumentNullException.ThrowIfNull(ledger);
        ArgumentNullException.ThrowIfNull(handlers);

        // Rebuilding the pair from the private key lets a mismatched identity be caught here
        // rather than as failed handshakes later.
        _staticKey = X25519KeyPair.FromPrivateKey(identity.PrivateKey.Span);

        if (!_staticKey.PublicKey.Span.SequenceEqual(identity.PublicKey.Span))
        {
            throw new ArgumentException(
                "The identity's public key does not belong to its private key.", nameof(identity));
        }

        _identity = identity;
        _configuration = configuration;
        _ledger = ledger;
        _handlers = handlers;
        _time = timeProvider ?? TimeProvider.System;
        _interfaces = interfaces ?? (static () => LocalInterfaces.Current());
        _throttle = new SourceThrottle(_time, SourceThrottle.DefaultCapacity);
        // Every Emit posts into this queue, which delivers events to the handler's OnEvent.
        _events = new ReceiverEventQueue(handlers.OnEvent);
    }

    /// <summary>The current configuration.</summary>
    public ReceiverConfiguration Configuration => _configuration;

    /// <summary>Whether the receiver is listening.</summary>
    public bool IsRunning
    {
        get
        {
            lock (_gate)
            {
                return _isRunning;
            }
        }
    }

    /// <summary>The port in use, or <c>0</c> while stopped.</summary>
    public ushort Port
    {
        get
        {
            lock (_gate)
            {
                return _port;
            }
        }
    }

    /// <summary>Whether an invitation code is active.</summary>
    public bool IsPairing
    {
        get
        {
            lock (_gate)
            {
                // An expired secret stays stored but reports false here.
                return _pairing?.IsValid(_time.GetUtcNow()) ?? false;
            }
        }
    }

    /// <summary>The devices that currently have an open connection.</summary>
    public IReadOnlySet<string> ConnectedDeviceIds
    {
        get
        {
            lock (_gate)
            {
                // Returns a copy, so callers never see the live key set change underneath them.
                return _sessions.Keys.ToHashSet(StringComparer.Ordinal);
            }
        }
    }

    internal IScanLedger Ledger => _ledger;

    internal IReceiverHandlers Handlers => _handlers;

    internal StaticIdentity Identity => _identity;

    internal X25519KeyPair StaticKey => _staticKey;

    internal TimeProvider Time => _time;

    internal KeyedAsyncLock DeviceLocks => _deviceLocks;

    internal int PendingConnectionCount => _pending.Count;

    internal int ActiveTaskCount
    {
        get
        {
            lock (_gate)
            {
                return _tasks.Count;
            }
        }
    }

    /// <summary>
    /// Calls the provider each time, so interface changes are seen at the next check.
    /// </summary>
    internal IReadOnlyList<LocalInterface> Interfaces() => _interfaces();

    /// <summary>Starts listening and returns the port in use.</summary>
    /// <exception cref="ObjectDisposedException">The receiver has been disposed.</exception>
    /// <exception cref="SocketException">Neither the configured port nor a free one could be bound.</exception>
    public ushort Start()
    {
        ReceiverConfiguration configuration;

        // Only the disposed and running checks happen under the lock; binding is done outside it
        // so a slow bind does not block other members.
        lock (_gate)
        {
            ObjectDisposedException.ThrowIf(_disposed, this);

            if (_isRunning)
            {
                return _port;
            }

            configuration = _configuration;
        }

        // The port actually bound comes back through the out parameter and may differ from the
        // configured one.
        var socket = TcpListening.ListenWithFallback(
            configuration.Port, configuration.LoopbackOnly, out var port, configuration.BindAddress);
        var stop = new CancellationTokenSource();
        int generation;

        lock (_gate)
        {
            // A second check, because another Start or a disposal may have won while binding; the
            // new socket is then discarded and either an exception is thrown or the winner's port
            // is returned.
            if (_isRunning || _disposed)
            {
                socket.Dispose();

                ObjectDisposedException.ThrowIf(_disposed, this);

                return _port;
            }

            // The accept loop is tied to this generation, so a later Stop and Start make its
            // teardown a no-op.
            generation = ++_generation;
            _listener = socket;
            _listenerStop = stop;
            _isRunning = true;
            _port = port;
        }

        // Not awaited; the loop ends itself and calls TearDownIfCurrent.
        _ = AcceptLoopAsync(socket, generation, stop.Token);

        Emit(new ReceiverEvent.Listening(port));

        return port;
    }

    /// <summary>Stops listening and hangs up every open connection.</summary>
    public void Stop() => Teardown(reason: null);

    /// <summary>Stops listening and waits for the work already in hand to wind down.</summary>
    public async Task<bool> StopAsync(TimeSpan? timeout = null)
    {
        // Teardown comes first so no new connection is admitted while waiting.
        Teardown(reason: null);

        // One deadline, ten seconds by default, covers every round of waiting below.
        using var deadline = new CancellationTokenSource(timeout ?? TimeSpan.FromSeconds(10));

        // Loops because tasks may be added while earlier ones are awaited; it returns true only
        // once a fresh copy is empty, and false when the deadline passes with tasks still running.
        while (true)
        {
            Task[] tasks;

            lock (_gate)
            {
                tasks = _tasks.ToArray();
            }

            if (tasks.Length == 0)
            {
                return true;
            }

            try
            {
                await Task.WhenAll(tasks).WaitAsync(deadline.Token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                return false;
            }
        }
    }

    /// <summary>
    ///   Changes the configuration without stopping anything. Points aimed at the old
    ///   port should be regenerated; open connections are left alone.
    /// </summary>
    public void UpdateConfiguration(Func<ReceiverConfiguration, ReceiverConfiguration> change)
    {
        ArgumentNullException.ThrowIfNull(change);

        lock (_gate)
        {
            // Existing connections keep the heartbeat interval they were built with, and the
            // listener keeps its bound port; new values apply to later admissions, pairing and the
            // next Start.
            _configuration = change(_configuration);
        }
    }

    /// <summary>
    ///   Starts an invitation: makes the code, shows it, and leaves it open for being
    ///   used to join.
    /// </summary>
    public PairingOffer BeginPairing(IEnumerable<string> hosts, TimeSpan? ttl = null)
    {
        ArgumentNullException.ThrowIfNull(hosts);

        // Replacing _pairing below means any earlier code stops matching at once.
        var secret = new PairingSecret(ttl, _time.GetUtcNow());
        ushort port;
        bool running;
        string name;

        lock (_gate)
        {
            _pairing = secret;
            running = _isRunning && _port != 0;
            // Uses the live port when running; otherwise the configured port, or the default when
            // it is configured as 0.
            port = running ? _port : (_configuration.Port == 0 ? ProtocolInfo.DefaultPort : _configuration.Port);
            name = _configuration.ComputerName;
        }

        if (!running)
        {
            Emit(new ReceiverEvent.Diagnostic("pairing code made while the receiver is not running"));
        }

        // Hosts beyond MaxQrHosts are dropped and the computer name is sanitised to its maximum
        // length before encoding.
        var payload = new PairingPayload(
            _identity.PublicKey.Span,
            secret.Secret.Span,
            hosts.Take(ProtocolInfo.MaxQrHosts),
            port,
            ProtocolInfo.SanitizeName(name, ProtocolInfo.MaxComputerNameLength));

        return new PairingOffer(payload, secret.ExpiresAt);
    }

    /// <summary>Withdraws the invitation, whether or not anyone has used it.</summary>
    public void CancelPairing()
    {
        lock (_gate)
        {
            _pairing = null;
        }
    }

    /// <summary>Tells every connected device the current modes and theme.</summary>
    public void BroadcastState()
    {
        ReceiverConnection[] connections;

        lock (_gate)
        {
            // A copy, so SendState runs outside the lock.
            connections = _sessions.Values.ToArray();
        }

        foreach (var connection in connections)
        {
            connection.SendState();
        }
    }

    /// <summary>Ends the connections from one device.</summary>
    public void Disconnect(ReadOnlySpan<byte> devicePublicKey, ByeReason reason)
    {
        // Copied to an array because a span cannot be captured by the lambda below.
        var key = devicePublicKey.ToArray();

        ReceiverConnection[] connections;

        lock (_gate)
        {
            connections = _connections.ToArray();
        }

        // Matches against all admitted connections, not only registered sessions; connections
        // whose remote key is still unknown are skipped.
        foreach (var connection in connections.Where(
            c => c.RemoteStaticKey is { } remote && remote.AsSpan().SequenceEqual(key)))
        {
            connection.Disconnect(reason);
        }
    }

    /// <summary>Stops the receiver and winds the background work down.</summary>
    public async ValueTask DisposeAsync()
    {
        lock (_gate)
        {
            // A second dispose returns at once.
            if (_disposed)
            {
                return;
            }
        }

        // Disposed is set only after stopping so the teardown still runs its normal path.
        await StopAsync().ConfigureAwait(false);

        lock (_gate)
        {
            _disposed = true;
        }

        // Completed last so the Stopped event from the teardown is still delivered.
        await _events.CompleteAsync().ConfigureAwait(false);
    }

    private async Task AcceptLoopAsync(Socket listener, int generation, CancellationToken stop)
    {
        Exception? failure = null;

        try
        {
            while (!stop.IsCancellationRequested)
            {
                var socket = await AcceptNext(listener, stop).ConfigureAwait(false);

                Accept(socket, generation);
            }
        }
        catch (OperationCanceledException)
        {
            // Stopping.
        }
        catch (ObjectDisposedException)
        {
            // The listener was closed behind us.
        }
        catch (Exception error)
        {
            // The listener died on its own. Remember why, and make sure the object
            // knows it has stopped – otherwise it would report itself as running
            // while nothing was listening.
            failure = error;
        }

        // Cancellation and a disposed listener give a null reason; any other failure becomes a
        // reason prefixed with receiver.listenFailed and the exception message.
        TearDownIfCurrent(
            generation,
            failure is null ? null : "receiver.listenFailed: " + failure.Message);
    }

    private void TearDownIfCurrent(int generation, string? reason)
    {
        lock (_gate)
        {
            // A stale loop, or one that ends after Stop already ran, must not tear down a newer
            // run.
            if (generation != _generation || !_isRunning)
            {
                return;
            }
        }

        Teardown(reason);
    }

    private void Teardown(string? reason)
    {
        Socket? listener;
        CancellationTokenSource? stop;
        ReceiverConnection[] connections;
        bool wasRunning;

        lock (_gate)
        {
            // Lets the Stopped event be raised once per run; calling Stop again while stopped
            // emits nothing.
            wasRunning = _isRunning;

            // Do this before tearing anything down: a connection that gets far enough to
            // look at its generation must see that it no longer matches.
            _generation++;

            listener = _listener;
            stop = _listenerStop;
            connections = _connections.ToArray();

            _listener = null;
            _listenerStop = null;
            _isRunning = false;
            _port = 0;
            _connections.Clear();
            _pending.Clear();
            _sessions.Clear();
        }

        // Cancelling before disposing the listener lets the pending accept end through the
        // cancellation path.
        stop?.Cancel();
        listener?.Dispose();

        // Shut down from the copy outside the lock, since a connection may call back into members
        // that take _gate.
        foreach (var connection in connections)
        {
            try
            {
                connection.Shutdown();
            }
            catch (Exception error) // Guarded: stopping must not depend on a connection being healthy.
            {
                Emit(new ReceiverEvent.Diagnostic(
                    "a connection could not be shut down (" + error.GetType().Name + ")"));
            }
        }

        if (wasRunning)
        {
            Emit(new ReceiverEvent.Stopped(reason));
        }
    }

    private void Accept(Socket socket, int generation)
    {
        IFramedConnection framed;

        try
        {
            // If wrapping the socket fails, the raw socket is disposed and nothing is emitted.
            framed = FramedConnection.FromSocket(socket, _time);
        }
        catch (Exception error) when (error is SocketException or ObjectDisposedException)
        {
            socket.Dispose();

            return;
        }

        Admit(framed, generation);
    }

    internal void Accept(IFramedConnection framed)
    {
        int generation;

        lock (_gate)
        {
            // Uses the current generation, so a connection handed in while stopped is dropped by
            // Admit.
            generation = _generation;
        }

        Admit(framed, generation);
    }

    private void Admit(IFramedConnection framed, int generation)
    {
        var address = framed.RemoteAddress;

        // A connection with no remote address is closed without an event.
        if (address is null)
        {
            framed.Close();

            return;
        }

        var remote = address.ToString();
        var configuration = _configuration;

        // Local means either always-local or matching one of the current interfaces; the result
        // also selects how the source key is formed.
        var local = address.IsAlwaysLocalPeer
            || PeerFilter.IsLocal(address, local: null, interfaces: _interfaces());

        if (configuration.AcceptOnlyLocalPeers && !local)
        {
            framed.Close();
            Emit(new ReceiverEvent.Refused(remote, "not local"));

            return;
        }

        var source = address.GetSourceKey(onLink: local);
        var connection = new ReceiverConnection(
            this, framed, remote, address, source, configuration.HeartbeatInterval);

        // Checked outside the lock. The failure limit is floored at 1, so a configured 0 behaves
        // as 1.
        var refusedForThrottling = _throttle.IsRefused(
            source, configuration.ThrottleWindow, Math.Max(1, configuration.MaxFailuresPerMinute));

        IReadOnlyList<ReceiverConnection> evicted = [];
        Verdict verdict;

        lock (_gate)
        {
            // A stale generation wins over throttling, so a connection arriving during shutdown is
            // closed silently rather than reported as refused.
            if (generation != _generation || !_isRunning)
            {
                verdict = Verdict.Drop;
            }
            else if (refusedForThrottling)
            {
                verdict = Verdict.Refuse;
            }
            else
            {
                // May return older pending connections that must be evicted to keep within the
                // per-source and total caps; they are evicted outside the lock.
                evicted = _pending.Admit(
                    connection,
                    source,
                    configuration.MaxPendingPerSource,
                    configuration.MaxPendingConnections);
                _connections.Add(connection);
                verdict = Verdict.Accept;
            }
        }

        foreach (var old in evicted)
        {
            old.Evict();
        }

        switch (verdict)
        {
            case Verdict.Accept:
                Track(connection.RunAsync);

                break;

            case Verdict.Refuse:
                framed.Close();
                Emit(new ReceiverEvent.Refused(remote, "throttled"));

                break;

            default: // The listener was closed while this connection was being admitted.
                framed.Close();

                break;
        }
    }

    internal void Emit(ReceiverEvent receiverEvent) => _events.Post(receiverEvent);

    internal Task Track(Func<Task> operation)
    {
        // Continuations run asynchronously so a StopAsync awaiting this task does not resume
        // inside the finally block.
        var finished = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

        lock (_gate)
        {
            // Registered before the work starts so a concurrent StopAsync copy cannot miss it.
            _tasks.Add(finished.Task);
        }

        _ = Task.Run(async () =>
        {
            try
            {
                await operation().ConfigureAwait(false);
            }
            catch (Exception error)
            {
                // Failures become Diagnostic events, so the returned task always completes
                // successfully.
                Emit(new ReceiverEvent.Diagnostic("a receiver task failed (" + error.GetType().Name + ")"));
            }
            finally
            {
                lock (_gate)
                {
                    // Removed before the result is set, so a StopAsync woken by it finds the set
                    // already smaller.
                    _tasks.Remove(finished.Task);
                }

                finished.TrySetResult();
            }
        });

        return finished.Task;
    }

    internal void MarkAwaitingApproval(ReceiverConnection connection) => _pending.MarkInApproval(connection);

    internal void RecordHandshakeFailure(string source) =>
        _throttle.RecordFailure(source, _configuration.ThrottleWindow);

    internal bool IsThrottled(string source)
    {
        var configuration = _configuration;

        return _throttle.IsRefused(
            source, configuration.ThrottleWindow, Math.Max(1, configuration.MaxFailuresPerMinute));
    }

    internal byte[]? ActivePairingSecret()
    {
        lock (_gate)
        {
            // Returns a copy of the secret, or null when no invitation is active or it has
            // expired.
            return _pairing is { } pairing && pairing.IsValid(_time.GetUtcNow())
                ? pairing.Secret.ToArray()
                : null;
        }
    }

    internal bool ConsumePairingSecret(byte[] secret)
    {
        lock (_gate)
        {
            // Single use: the first matching, unexpired secret clears the invitation, so any later
            // attempt with the same code fails.
            if (_pairing is not { } pairing
                || !pairing.IsValid(_time.GetUtcNow())
                || !pairing.Matches(secret))
            {
                return false;
            }

            _pairing = null;

            return true;
        }
    }

    internal void Observe(TrustedDevice device)
    {
        lock (_gate)
        {
            _observedDeviceKeys[Convert.ToHexString(device.PublicKey)] = device.PublicKey;
        }
    }

    /// <summary>Whether another paired device already goes by this name.</summary>
    internal bool IsNameAlreadyPaired(string name, ReadOnlySpan<byte> excludingKey)
    {
        // Hex of the asking device's own key, so it is not counted as a clash with itself.
        var excluded = Convert.ToHexString(excludingKey);

        KeyValuePair<string, byte[]>[] devices;

        lock (_gate)
        {
            devices = _observedDeviceKeys.ToArray();
        }

        foreach (var (key, publicKey) in devices)
        {
            if (key == excluded)
            {
                continue;
            }

            // Asked live rather than from the copy, so a removal is noticed at once.
            if (_handlers.FindDevice(publicKey) is { IsRemoved: false } device
                && string.Equals(device.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>Makes <paramref name="connection"/> the live connection for the device.</summary>
    internal SessionRegistration RegisterSession(ReceiverConnection connection, string deviceId)
    {
        lock (_gate)
        {
            // Gone when the receiver has stopped or the connection was already torn down or
            // finished.
            if (!_isRunning || !_connections.Contains(connection))
            {
                return new SessionRegistration(SessionOutcome.Gone, null);
            }

            _sessions.TryGetValue(deviceId, out var existing);

            var limit = Math.Max(1, _configuration.MaxSessions);

            // Does not count the device's own existing session. With a limit of 3 and 3 sessions,
            // a device already holding one gets 3 - 1 = 2 < 3 and replaces it, while a new device
            // gets 3 >= 3 and is refused.
            if (_sessions.Count - (existing is null ? 0 : 1) >= limit)
            {
                return new SessionRegistration(SessionOutcome.Refused, null);
            }

            _sessions[deviceId] = connection;
            _pending.Remove(connection);

            // The displaced connection, if any, is returned for the caller to deal with; this
            // method does not close it.
            return new SessionRegistration(SessionOutcome.Registered, existing);
        }
    }

    internal void ConnectionFinished(ReceiverConnection connection)
    {
        lock (_gate)
        {
            _pending.Remove(connection);
            _connections.Remove(connection);

            // Removes only entries still pointing at this connection, so a replaced connection
            // finishing does not drop its replacement.
            foreach (var pair in _sessions.Where(pair => pair.Value == connection).ToArray())
            {
                _sessions.Remove(pair.Key);
            }
        }
    }

    internal TimeSpan? TakeToken(string deviceId)
    {
        TokenBucket bucket;
        ReceiverConfiguration configuration;

        lock (_gate)
        {
            configuration = _configuration;

            if (!_buckets.TryGetValue(deviceId, out var found))
            {
                // A bucket is created on the device's first scan, sized by the burst in force at
                // that moment.
                found = new TokenBucket(configuration.ScanRateBurst, _time);
                _buckets[deviceId] = found;
            }

            bucket = found;
        }

        // Current burst and refill values are passed on each call, so configuration changes reach
        // existing buckets; Take runs outside the lock.
        return bucket.Take(configuration.ScanRateBurst, configuration.ScanRateRefillPerSecond);
    }

    /// <summary>
    /// How Admit treats a new connection once its checks are done under the lock.
    /// </summary>
    private enum Verdict
    {
        Accept,
        Drop,
        Refuse,
    }
}

/// <summary>What was made of trying to register a session.</summary>
internal readonly record struct SessionRegistration(
    SessionOutcome Outcome,
    ReceiverConnection? Replaced);
