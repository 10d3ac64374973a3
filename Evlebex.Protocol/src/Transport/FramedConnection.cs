using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading.Channels;
using Evlebex.Protocol;
using Evlebex.Protocol.Addressing;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Wire;

namespace Evlebex.Protocol.Transport;

/// <summary>
/// Framed connection over any bidirectional stream.
/// One reader and one writer run concurrently; sends may be called from any number of threads, in
/// order; receive is serial. The final BYE is half-close-aware: after sending it the writer
/// finishes and marks the write side down, while the reader keeps the connection open until the
/// socket reaches end-of-stream or the drain deadline elapses.
/// </summary>
public sealed partial class FramedConnection : IFramedConnection, IAsyncDisposable
{
    private const int ReadBufferSize = 64 * 1024;

    private readonly Stream _stream;
    private readonly Action? _shutdownSend;
    private readonly TimeProvider _time;
    private readonly object _gate = new();
    private readonly FrameDecoder _decoder = new(ProtocolInfo.MaxPreAuthFrameLength);
    private readonly byte[] _readBuffer = new byte[ReadBufferSize];

    private readonly Channel<WriteRequest> _writes = Channel.CreateUnbounded<WriteRequest>(
        new UnboundedChannelOptions { SingleReader = true });

    // Protected by _gate.
    private ConnectionException? _terminal;
    private bool _receiving;
    private CancellationTokenSource? _readCancellation;
    private bool _finishing;
    private bool _finalPayloadProcessed;
    private bool _finishedCleanly;
    private TaskCompletionSource<bool>? _finishCompletion;
    private ITimer? _finishFallback;
    private ITimer? _deadline;
    private int _deadlineGeneration;

    private readonly TaskCompletionSource _closed =
        new(TaskCreationOptions.RunContinuationsAsynchronously);

    // Shared receive-side progress: resolving it means the reader is back to a safe resting point.
    private TaskCompletionSource _readerExited =
        new(TaskCreationOptions.RunContinuationsAsynchronously);

    public FramedConnection(
        Stream stream,
        Action? shutdownSend = null,
        TimeProvider? timeProvider = null,
        HostAddress? remoteAddress = null,
        HostAddress? localAddress = null)
    {
        ArgumentNullException.ThrowIfNull(stream);
        _stream = stream;
        _shutdownSend = shutdownSend;
        _time = timeProvider ?? TimeProvider.System;
        RemoteAddress = remoteAddress?.Unmapped;
        LocalAddress = localAddress?.Unmapped;

        // The one writer loop for the lifetime of the connection.
        _ = WriteLoopAsync();
    }

    public int FrameLimit
    {
        get
        {
            lock (_gate)
            {
                return _decoder.Limit;
            }
        }
        set
        {
            lock (_gate)
            {
                _decoder.Limit = value;
            }
        }
    }

    public HostAddress? RemoteAddress { get; }

    public HostAddress? LocalAddress { get; }

    public ConnectionException? TerminalError
    {
        get
        {
            lock (_gate)
            {
                return _terminal;
            }
        }
    }

    public Task Closed => _closed.Task;

    /// <summary>
    /// Builds a connection over a socket with the edge tuning applied.
    /// </summary>
    public static FramedConnection FromSocket(Socket socket, TimeProvider? timeProvider = null)
    {
        ArgumentNullException.ThrowIfNull(socket);
        SocketTuning.Apply(socket);
        var remote = Describe(socket, remote: true);
        var local = Describe(socket, remote: false);
        return new FramedConnection(new NetworkStream(socket, ownsSocket: true),
            () => socket.Shutdown(SocketShutdown.Send), timeProvider, remote, local);
    }

    public async Task<byte[]> ReceiveFrameAsync(CancellationToken cancellationToken = default)
    {
        cancellationToken.ThrowIfCancellationRequested();

        byte[]? payload = null;
        var oversized = false;
        ConnectionException? withdrawn;
        CancellationTokenSource readCancellation;
        TaskCompletionSource readerExited;

        lock (_gate)
        {
            // Only one receive may be outstanding; a second concurrent call fails rather than
            // sharing the decoder and read buffer.
            if (_receiving)
                throw new InvalidOperationException("Another receive is already in progress.");

            // Once the final goodbye has started, the read side belongs to the drain, so callers
            // get the terminal error or Closed.
            if (_finishing)
                throw _terminal ?? new ConnectionException(ConnectionErrorKind.Closed);

            try
            {
                // A frame already buffered by an earlier read is returned without touching the
                // stream; a decoder holding several frames serves them one per call.
                if (_decoder.TryNext(out var buffered))
                    payload = buffered;
            }
            catch (FrameTooLargeException)
            {
                oversized = true;
            }

            // A fresh linked source and reader-exit signal are made per read so the goodbye can
            // cancel just this read and wait for it to come to rest.
            if (payload is null && !oversized)
            {
                withdrawn = _terminal;
                if (withdrawn is null)
                {
                    _receiving = true;
                    readCancellation = _readCancellation =
                        CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                    readerExited = _readerExited =
                        new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
                }
                else
                {
                    // Unused on this path; the early throw below returns before these are read.
                    readCancellation = null!;
                    readerExited = null!;
                }
            }
            else
            {
                withdrawn = null;
                readCancellation = null!;
                readerExited = null!;
            }
        }

        if (payload is not null)
            return payload;

        if (oversized)
            throw Fail(new ConnectionException(ConnectionErrorKind.ProtocolViolation), false);

        if (withdrawn is not null)
            throw withdrawn;

        try
        {
            // Two tokens are passed so a cancellation raised by the goodbye is told apart from one
            // raised by the caller.
            return await ReadFrameAsync(readCancellation.Token, cancellationToken).ConfigureAwait(false);
        }
        finally
        {
            // The reader state is cleared before the exit signal is set, so a drain woken by it
            // never sees a read still marked in progress.
            lock (_gate)
            {
                _receiving = false;
                _readCancellation = null;
            }
            readCancellation.Dispose();

            // Wake a drain that was waiting for the reader to come to rest.
            readerExited.TrySetResult();
        }
    }

    public Task SendAsync(ReadOnlyMemory<byte> payload)
    {
        byte[] frame;
        try
        {
            // Encoding runs outside the lock; an oversized payload fails only this send and leaves
            // the connection usable.
            frame = Evlebex.Protocol.Wire.Frame.Encode(payload.Span);
        }
        catch (FrameTooLargeException e)
        {
            return Task.FromException(e);
        }

        lock (_gate)
        {
            if (_terminal is { } terminal)
                return Task.FromException(terminal);
            if (_finishing)
                return Task.FromException(new ConnectionException(ConnectionErrorKind.Closed));

            // Enqueued under the lock so send order matches the order in which callers passed the
            // terminal and finishing checks.
            return Enqueue(frame, final: false).Task;
        }
    }

    /// <summary>
    /// The half-close-aware final-BYE session. Sends the BYE through the normal single-writer
    /// queue, finishes the writer once it is on the wire, marks the write side down, then waits
    /// for the reader to resolve on its own — end-of-stream means the peer's socket is drained and
    /// clean; the drain deadline, a timeout, or an error means the peer acknowledged nothing and
    /// the receive buffer will be discarded.
    /// </summary>
    public Task<bool> FinishAsync(ReadOnlyMemory<byte> finalPayload, TimeSpan? timeout = null)
    {
        byte[] frame;
        try
        {
            frame = Evlebex.Protocol.Wire.Frame.Encode(finalPayload.Span);
        }
        catch (FrameTooLargeException)
        {
            // A goodbye that cannot be encoded cannot end the session cleanly, so the connection
            // is closed and the result is false.
            Close();
            return Task.FromResult(false);
        }

        TaskCompletionSource<bool> completion;
        Task readerExit;
        CancellationTokenSource? readerCancellation;
        Task written;

        lock (_gate)
        {
            // Only the first goodbye wins; a repeat call or one after failure reports false
            // without touching the connection.
            if (_terminal is not null || _finishing)
                return Task.FromResult(false);

            _finishing = true;
            completion = _finishCompletion =
                new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            readerCancellation = _readCancellation;
            // With no receive in progress the drain may start reading at once; otherwise it waits
            // for that receive to come to rest.
            readerExit = _receiving ? _readerExited.Task : Task.CompletedTask;

            // The fallback timer bounds the whole drain: if the peer never closes, it fails the
            // connection as Closed, which settles the outcome.
            _finishFallback = _time.CreateTimer(
                _ => Fail(new ConnectionException(ConnectionErrorKind.Closed), false),
                state: null, timeout ?? ProtocolInfo.FinalByeDrainTimeout, Timeout.InfiniteTimeSpan);

            // Queued behind any frames sent before the goodbye; the single writer serializes it.
            written = Enqueue(frame, final: true).Task;
        }

        // The write outcome reaches the result through the terminal state, so this task is only
        // observed.
        written.Forget();

        // The BYE is the last thing this peer writes; the read side stays open until the peer's
        // close or the drain deadline settles the outcome.
        Cancel(readerCancellation);
        _ = DrainAsync(readerExit);

        return completion.Task;
    }

    public void SetDeadline(TimeSpan timeout)
    {
        int generation;
        ITimer? previous;
        lock (_gate)
        {
            if (_terminal is not null)
                return;

            // The generation lets a timer that fires after being replaced or cleared see a stale
            // number and do nothing.
            generation = ++_deadlineGeneration;
            previous = _deadline;
            _deadline = _time.CreateTimer(_ => DeadlinePassed(generation), state: null,
                timeout < TimeSpan.Zero ? TimeSpan.Zero : timeout, Timeout.InfiniteTimeSpan);
        }
        previous?.Dispose();
    }

    public void ClearDeadline()
    {
        ITimer? previous;
        lock (_gate)
        {
            // Bumping the generation also disarms a callback already in flight when the timer is
            // disposed.
            _deadlineGeneration++;
            previous = _deadline;
            _deadline = null;
        }
        previous?.Dispose();
    }

    public void Close()
    {
        Fail(new ConnectionException(ConnectionErrorKind.Closed), true);
    }

    public async ValueTask DisposeAsync()
    {
        // Waits on Closed, so disposal returns only after the failure path has finished shutting
        // the connection down.
        Fail(new ConnectionException(ConnectionErrorKind.Closed), false);
        await Closed.ConfigureAwait(false);
    }

    // The reader: pulls bytes from the stream until a complete frame is buffered, distinguishing
    // the caller's cancellation from an orderly end-of-stream.
    private async Task<byte[]> ReadFrameAsync(CancellationToken readToken, CancellationToken callerToken)
    {
        while (true)
        {
            int read;
            try
            {
                read = await _stream.ReadAsync(_readBuffer, readToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException) when (callerToken.IsCancellationRequested)
            {
                throw;
            }
            catch (Exception error)
            {
                throw ReadFailure(error);
            }

            // Zero bytes means the peer closed; the connection fails with Closed.
            if (read == 0)
                throw Fail(new ConnectionException(ConnectionErrorKind.Closed), false);

            byte[]? payload = null;
            var oversized = false;
            ConnectionException? taken = null;

            lock (_gate)
            {
                // Bytes arriving after the goodbye began are not decoded, so no frame is handed
                // out once finishing.
                if (_finishing || _terminal is not null)
                {
                    taken = _terminal ?? new ConnectionException(ConnectionErrorKind.Closed);
                }
                else
                {
                    _decoder.Append(_readBuffer.AsSpan(0, read));
                    try
                    {
                        if (_decoder.TryNext(out var buffered))
                            payload = buffered;
                    }
                    catch (FrameTooLargeException)
                    {
                        oversized = true;
                    }
                }
            }

            if (taken is not null)
                throw taken;
            if (oversized)
                throw Fail(new ConnectionException(ConnectionErrorKind.ProtocolViolation), false);
            if (payload is not null)
                return payload;
        }
    }

    // Resolves the final-BYE session's outcome once the reader has come to rest.
    private async Task DrainAsync(Task readerExit)
    {
        try
        {
            await readerExit.ConfigureAwait(false);

            // The peer's close is observable only by reading past the last frame; keep it bounded
            // by the drain deadline, which the reader falls back on.
            while (true)
            {
                // Bytes after the goodbye are read and discarded until end-of-stream; the fallback
                // timer ends this loop if the peer stays open.
                if (await _stream.ReadAsync(_readBuffer, CancellationToken.None)
                        .ConfigureAwait(false) == 0)
                    break;
            }

            // The peer can answer the goodbye before the writer has marked it written; the writer
            // finishes either way (written, or failed by Fail), so its outcome is awaited first.
            await _writes.Reader.Completion.ConfigureAwait(false);

            lock (_gate)
            {
                // Clean only if the goodbye was actually written before the peer closed.
                _finishedCleanly = _finalPayloadProcessed;
            }

            Fail(new ConnectionException(ConnectionErrorKind.Closed), false);
        }
        catch (Exception error)
        {
            Fail(ConnectionException.From(error), false);
        }
    }

    private TaskCompletionSource Enqueue(byte[] frame, bool final)
    {
        var completion = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        if (!_writes.Writer.TryWrite(new WriteRequest(frame, final, completion)))
            completion.TrySetException(_terminal ?? new ConnectionException(ConnectionErrorKind.Closed));
        return completion;
    }

    private async Task WriteLoopAsync()
    {
        try
        {
            var reader = _writes.Reader;
            while (true)
            {
                while (reader.TryRead(out var request))
                {
                    // After a failure, queued frames are failed in order without touching the
                    // stream.
                    if (TerminalError is { } terminal)
                    {
                        request.Completion.TrySetException(terminal);
                        continue;
                    }

                    try
                    {
                        await _stream.WriteAsync(request.Frame).ConfigureAwait(false);
                        await _stream.FlushAsync().ConfigureAwait(false);
                    }
                    catch (Exception error)
                    {
                        request.Completion.TrySetException(TerminalOr(error));
                        continue;
                    }

                    // A handed-off frame counts as sent.
                    request.Completion.TrySetResult();

                    // Marked only after the goodbye is flushed, so the write side is shut down
                    // behind every earlier frame.
                    if (request.Final)
                        FinalPayloadWritten();
                }

                // Drains everything available before waiting again; a completed channel ends the
                // loop.
                if (!await reader.WaitToReadAsync().ConfigureAwait(false))
                    break;
            }
        }
        catch (Exception error)
        {
            Fail(ConnectionException.From(error), false);
        }
    }

    private ConnectionException TerminalOr(Exception exception)
        => TerminalError ?? Fail(ConnectionException.From(exception), false);

    private ConnectionException ReadFailure(Exception exception)
    {
        lock (_gate)
        {
            if (_terminal is { } terminal)
                return terminal;
            // A read broken by the goodbye's cancel is reported as Closed instead of as a stream
            // fault.
            if (_finishing)
                return new ConnectionException(ConnectionErrorKind.Closed);
        }
        return Fail(ConnectionException.From(exception), false);
    }

    private void DeadlinePassed(int generation)
    {
        lock (_gate)
        {
            if (generation != _deadlineGeneration)
                return;
        }
        Fail(new ConnectionException(ConnectionErrorKind.Timeout), false);
    }

    // The first failure wins and becomes the terminal error; later calls return it unchanged. The
    // read is cancelled, the writer completed and the stream, timers and waiters are released.
    private ConnectionException Fail(ConnectionException error, bool closing)
    {
        CancellationTokenSource? readCancellation;
        ITimer? finishFallback;
        ITimer? deadline;
        TaskCompletionSource<bool>? finishCompletion;
        bool finishedCleanly;
        lock (_gate)
        {
            if (_terminal is { } terminal)
                return terminal;
            _terminal = error;
            readCancellation = _readCancellation;
            finishFallback = _finishFallback;
            deadline = _deadline;
            _deadlineGeneration++;
            finishCompletion = _finishCompletion;
            finishedCleanly = _finishedCleanly;
        }

        Cancel(readCancellation);
        _writes.Writer.TryComplete();
        _stream.Dispose();
        finishFallback?.Dispose();
        deadline?.Dispose();
        finishCompletion?.TrySetResult(finishedCleanly);
        _closed.TrySetResult();
        return error;
    }

    // The goodbye is on the wire: nothing more is written, and the write side is shut down so the
    // peer sees end-of-stream behind it.
    private void FinalPayloadWritten()
    {
        lock (_gate)
        {
            _finalPayloadProcessed = true;
        }
        _writes.Writer.TryComplete();
        try
        {
            _shutdownSend?.Invoke();
        }
        catch (Exception e) when (e is SocketException or ObjectDisposedException)
        {
        }
    }

    private static void Cancel(CancellationTokenSource? source)
    {
        try
        {
            source?.Cancel();
        }
        catch (ObjectDisposedException)
        {
        }
    }

    /// <summary>
    /// Endpoints can throw on a closed or disposed socket; the address is then left unknown rather
    /// than failing construction.
    /// </summary>
    private static HostAddress? Describe(Socket socket, bool remote)
    {
        try
        {
            return (remote ? socket.RemoteEndPoint : socket.LocalEndPoint) is System.Net.IPEndPoint endpoint
                ? HostAddress.FromIPAddress(endpoint.Address)
                : null;
        }
        catch (Exception e) when (e is SocketException or ObjectDisposedException)
        {
            return null;
        }
    }

    private readonly record struct WriteRequest(
        byte[] Frame,
        bool Final,
        TaskCompletionSource Completion);
}
