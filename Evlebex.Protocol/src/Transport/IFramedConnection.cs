using Evlebex.Protocol.Addressing;

namespace Evlebex.Protocol.Transport;

/// <summary>A connection that failed or is being refused.</summary>
public enum ConnectionErrorKind
{
    /// <summary>
    /// Closed is an orderly end; Timeout and Failed are transport faults, while the later kinds
    /// come from the peer's Bye or a broken frame.
    /// </summary>
    Closed,
    Timeout,
    Failed,
    /// <summary>
    /// Kept apart from Failed because the peer's identity was never proven, so its claims cannot be
    /// trusted.
    /// </summary>
    UnauthenticatedFailure,
    Removed,
    Declined,
    UnsupportedVersion,
    ProtocolViolation,
}

/// <summary>
/// One bidirectional byte stream carrying Evlebex frames: the contract the
/// pairing and receiving code writes to.
/// Methods may be used concurrently but SendAsync needs external serialization
/// between other SendAsync calls; receives may overlap with sends.
/// </summary>
public interface IFramedConnection : IAsyncDisposable
{
    /// <summary>
    /// Addresses are fixed for the connection's life and remain readable after it closes.
    /// </summary>
    HostAddress? RemoteAddress { get; }

    HostAddress? LocalAddress { get; }

    /// <summary>
    /// The largest frame the connection accepts.
    /// </summary>
    int FrameLimit { get; set; }

    /// <summary>The first discovered failure, otherwise <c>null</c>.</summary>
    ConnectionException? TerminalError { get; }

    /// <summary>Completes when the connection ends.</summary>
    Task Closed { get; }

    /// <summary>
    /// The next complete frame's payload.
    /// </summary>
    Task<byte[]> ReceiveFrameAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Two overlapping SendAsync calls could interleave frames, so callers must serialize them;
    /// FinishAsync needs no such care.
    /// </summary>
    Task SendAsync(ReadOnlyMemory<byte> payload);

    /// <summary>
    /// Sends a final frame and closes the stream; returns whether the receive
    /// side ended cleanly within the timeout; needs no external serialization.
    /// </summary>
    Task<bool> FinishAsync(ReadOnlyMemory<byte> finalPayload, TimeSpan? timeout = null);

    /// <summary>
    /// Sets an absolute timeout covering both send and receive operations;
    /// needs no external serialization.
    /// </summary>
    void SetDeadline(TimeSpan timeout);

    /// <summary>
    /// Removes a deadline set by SetDeadline so long-lived sessions are not cut off.
    /// </summary>
    void ClearDeadline();

    /// <summary>Cancels outstanding work without sending a graceful close.</summary>
    void Close();
}
