using Evlebex.Crypto;
using Evlebex.Protocol.Wire;

namespace Evlebex.Protocol.Transport;

/// <summary>
/// The signal a <see cref="FramedConnection"/> raises when it cannot be established or
/// dies: wrong pairing key, unreachable endpoint, removed from the holder, and so on.
/// </summary>
public sealed class ConnectionException : Exception
{
    /// <summary>Build an exception of the given kind.</summary>
    public ConnectionException(ConnectionErrorKind kind, string? detail = null, Exception? innerException = null)
        : base(detail is null ? $"Connection {kind}." : $"Connection {kind}: {detail}", innerException)
    {
        // Kind alone drives classification; the message text is only for display.
        Kind = kind;
    }

    /// <summary>The failure class.</summary>
    public ConnectionErrorKind Kind { get; }

    /// <summary>Map a <see cref="Evlebex.Protocol.Wire.ByeReason"/> to its connection exception.</summary>
    public static ConnectionException FromBye(ByeReason reason) => new(reason switch
    {
        ByeReason.Removed => ConnectionErrorKind.Removed,
        ByeReason.Declined => ConnectionErrorKind.Declined,
        ByeReason.UnsupportedVersion => ConnectionErrorKind.UnsupportedVersion,
        ByeReason.Timeout => ConnectionErrorKind.Timeout,
        _ => ConnectionErrorKind.Closed,
    });

    /// <summary>Normalize a lower-layer failure to a classified exception.</summary>
    public static ConnectionException From(Exception exception)
    {
        // A null input is rejected here rather than being classified as Failed.
        ArgumentNullException.ThrowIfNull(exception);

        // An existing ConnectionException passes through unchanged so its Kind is never
        // reclassified. Crypto and framing failures all become ProtocolViolation without the
        // original as inner exception, while cancellation counts as a plain close. Anything else
        // is Failed, with the type name as detail and the original kept as inner exception.
        return exception switch
        {
            ConnectionException connection => connection,
            NoiseException or WireFormatException or FrameTooLargeException => new ConnectionException(
                ConnectionErrorKind.ProtocolViolation),
            OperationCanceledException => new ConnectionException(ConnectionErrorKind.Closed),
            _ => new ConnectionException(ConnectionErrorKind.Failed, exception.GetType().Name, exception),
        };
    }
}
