/*
 * Decides which process of one user in one Windows session is primary, and carries requests from
 * the other processes to it over a named pipe. A named mutex picks the primary: whichever process
 * creates it holds it for its lifetime. The primary listens on the pipe in a background loop and
 * serves each connection separately. For each one it reads a newline-terminated request, posts it
 * to an event pump that raises RequestReceived, and answers "ok". A secondary calls TryHandOff,
 * which writes the encoded request and treats only that two-byte reply as acceptance.
 */
using System.IO.Pipes;
using System.Security.Principal;
using Evlebex.Windows.Platform.Support;

namespace Evlebex.Windows.Platform.Instance;

/// <summary>Owns one per-user primary instance and hands exactly one message to it.</summary>
public sealed class SingleInstance : IDisposable {
    /// <summary>
    /// Bounds how long the primary waits for one client to send its full line and take the reply.
    /// </summary>
    private static readonly TimeSpan ReadTimeout = TimeSpan.FromSeconds(5);
    private static readonly TimeSpan RetryDelay = TimeSpan.FromMilliseconds(100);
    private readonly string _pipeName;
    private readonly Mutex? _mutex;
    private readonly CancellationTokenSource _stop = new();
    private readonly EventPump<HandOffRequest>? _requests;
    private readonly Task? _listener;
    private int _disposed;

    private SingleInstance(string pipeName, Mutex? mutex, bool isPrimary) {
        _pipeName = pipeName;
        _mutex = mutex;
        IsPrimary = isPrimary;
        if (isPrimary) {
            _requests = new EventPump<HandOffRequest>(request => RequestReceived?.Invoke(this, request));
            // The first server is created synchronously, so a taken pipe name surfaces as an
            // exception from Acquire rather than inside the background listener.
            var first = CreateFirstServer();
            _listener = Task.Run(() => ListenAsync(first));
        }
    }

    /// <summary>Whether the current user already has a primary instance.</summary>
    public bool IsPrimary { get; }

    public event EventHandler<HandOffRequest>? RequestReceived;

    /// <summary>Claims the current Windows session's user-specific instance and named pipe.</summary>
    public static SingleInstance Acquire() {
        var (mutexName, pipeName) = NamesForCurrentUserSession();
        return Acquire(mutexName, pipeName);
    }

    internal static (string MutexName, string PipeName) NamesForCurrentUserSession() {
        using var identity = WindowsIdentity.GetCurrent();
        var sid = identity.User?.Value ?? throw new InvalidOperationException("The current Windows account has no user SID.");
        using var process = System.Diagnostics.Process.GetCurrentProcess();
        // The mutex lives in the session-local namespace and the pipe name carries the session id,
        // so each user gets a separate primary in each session.
        return ("Local\\Evlebex.Windows." + sid, $"Evlebex.Windows.{sid}.{process.SessionId}");
    }

    internal static SingleInstance Acquire(string mutexName, string pipeName) {
        Mutex? mutex;
        bool isPrimary;
        try {
            // The out flag is true only when this call created the mutex, which makes this process
            // the primary; the handle is kept so the name stays held until Dispose.
            mutex = new Mutex(false, mutexName, out isPrimary);
        } catch (UnauthorizedAccessException) {
            // A mutex that the current user cannot open is treated as another instance.
            mutex = null;
            isPrimary = false;
        }
        try {
            return new SingleInstance(pipeName, mutex, isPrimary);
        } catch {
            // If the primary cannot create its pipe, the mutex is released so that another process
            // may claim the primary role.
            mutex?.Dispose();
            throw;
        }
    }

    /// <summary>Delivers a hand-off and waits for the primary process to accept it.</summary>
    /// <returns><c>false</c> when called on the primary instance or when no primary handles the request.</returns>
    public bool TryHandOff(HandOffRequest request, TimeSpan timeout) {
        ArgumentNullException.ThrowIfNull(request);
        if (IsPrimary) {
            return false;
        }
        // The deadline starts before connecting, so connect and exchange share one budget: with a
        // 2 s timeout and a 1.5 s connect, about 0.5 s is left to write and read the reply.
        using var deadline = new CancellationTokenSource(timeout);
        try {
            using var client = new NamedPipeClientStream(".", _pipeName, PipeDirection.InOut,
                PipeOptions.CurrentUserOnly | PipeOptions.Asynchronous);
            client.Connect(timeout);
            return ExchangeAsync(client, request.Encode(), deadline.Token).GetAwaiter().GetResult();
        } catch (Exception failure) when (failure is TimeoutException or IOException or UnauthorizedAccessException
            or OperationCanceledException) {
            return false;
        }
    }

    public void Dispose() {
        // Interlocked.Exchange lets only the first Dispose call run the cleanup.
        if (Interlocked.Exchange(ref _disposed, 1) != 0) {
            return;
        }
        _stop.Cancel();
        try {
            // The listener gets up to two seconds to finish before the event pump is completed and
            // the mutex released.
            _listener?.Wait(TimeSpan.FromSeconds(2));
        } catch (AggregateException) {
            // The listener has already been cancelled and may close its current pipe first.
        }
        _requests?.Complete();
        _mutex?.Dispose();
        _stop.Dispose();
    }

    private static async Task<bool> ExchangeAsync(NamedPipeClientStream client, byte[] message,
        CancellationToken token) {
        await client.WriteAsync(message, token).ConfigureAwait(false);
        await client.FlushAsync(token).ConfigureAwait(false);
        var reply = new byte[2];
        var read = 0;
        // Reads until both reply bytes arrive. If the primary closes the pipe without answering,
        // as it does for a request that fails to decode, the read returns zero bytes and the
        // result is false.
        while (read < reply.Length) {
            var count = await client.ReadAsync(reply.AsMemory(read), token).ConfigureAwait(false);
            if (count == 0) {
                return false;
            }
            read += count;
        }
        return reply.AsSpan().SequenceEqual("ok"u8);
    }

    private NamedPipeServerStream CreateFirstServer() {
        try {
            // FirstPipeInstance refuses creation when the name already exists; that refusal is
            // caught as UnauthorizedAccessException and rethrown as an IOException from Acquire.
            return CreateServer(PipeOptions.FirstPipeInstance);
        } catch (UnauthorizedAccessException failure) {
            throw new IOException("The pipe for hand-offs to the running instance already exists and belongs to another program.", failure);
        }
    }

    private NamedPipeServerStream CreateServer(PipeOptions extra) {
        // Allowing the maximum number of instances lets a new server wait for the next client
        // while earlier connections are still being served.
        return new NamedPipeServerStream(_pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
            PipeTransmissionMode.Byte, PipeOptions.CurrentUserOnly | PipeOptions.Asynchronous | extra);
    }

    private async Task ListenAsync(NamedPipeServerStream server) {
        try {
            while (!_stop.IsCancellationRequested) {
                try {
                    await server.WaitForConnectionAsync(_stop.Token).ConfigureAwait(false);
                } catch (IOException) {
                    // One aborted connection does not stop listening; a replacement server is created below.
                    server.Dispose();
                    server = await CreateNextServerAsync().ConfigureAwait(false);
                    continue;
                }
                // The connection is handed off without awaiting, and ReceiveAsync owns and
                // disposes it; a fresh server is then created at once for the next client.
                _ = ReceiveAsync(server);
                server = await CreateNextServerAsync().ConfigureAwait(false);
            }
        } catch (Exception failure) when (failure is OperationCanceledException or ObjectDisposedException) {
        } finally {
            // The finally disposes whichever server was still waiting when Dispose's cancellation,
            // including one raised from the retry delay, ended the loop.
            server.Dispose();
        }
    }

    private async Task<NamedPipeServerStream> CreateNextServerAsync() {
        while (true) {
            try {
                // Retries every 100 ms until a server is created or Dispose cancels the delay;
                // that OperationCanceledException then ends ListenAsync.
                return CreateServer(PipeOptions.None);
            } catch (Exception failure) when (failure is IOException or UnauthorizedAccessException) {
                // Every server instance is occupied, or the kernel pipe state is transiently terminating.
                await Task.Delay(RetryDelay, _stop.Token).ConfigureAwait(false);
            }
        }
    }

    private async Task ReceiveAsync(NamedPipeServerStream connection) {
        try {
            using (connection) {
                using var deadline = CancellationTokenSource.CreateLinkedTokenSource(_stop.Token);
                // The read deadline is linked to the stop token, so either five seconds passing or
                // Dispose ends a slow client.
                deadline.CancelAfter(ReadTimeout);
                var buffer = new byte[HandOffRequest.MaxMessageBytes];
                var length = 0;
                // Bytes are accumulated until a newline appears; if 8 KiB fill up with none, the
                // loop ends and the connection closes with no reply.
                while (length < buffer.Length) {
                    var read = await connection.ReadAsync(buffer.AsMemory(length), deadline.Token).ConfigureAwait(false);
                    if (read == 0) {
                        return;
                    }
                    length += read;
                    var terminator = buffer.AsSpan(0, length).IndexOf((byte)'\n');
                    if (terminator < 0) {
                        continue;
                    }
                    // Only the bytes before the first newline are decoded; anything after it is
                    // ignored.
                    var request = HandOffRequest.Decode(buffer.AsSpan(0, terminator));
                    if (request is not null) {
                        // The request is posted before "ok" is written, so by the time the client
                        // sees acceptance the request is already queued.
                        _requests!.Post(request);
                        await connection.WriteAsync("ok"u8.ToArray(), deadline.Token).ConfigureAwait(false);
                        await connection.FlushAsync(deadline.Token).ConfigureAwait(false);
                    }
                    return;
                }
            }
        } catch (Exception failure) when (failure is OperationCanceledException or ObjectDisposedException or IOException) {
        }
    }
}
