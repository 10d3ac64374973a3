using System.Text.Json.Serialization;

namespace Evlebex.Protocol.Wire;

/// <summary>
/// Sent by the holder after evaluating a <see cref="ScanMessage"/>. Failures carry a reason
/// and detail in the same vocabulary as the barcode-level deny codes.
/// </summary>
public sealed record AckMessage(
    Guid Id,
    AckResult Result,
    AckReason? Reason = null,
    string? Detail = null) : WireMessage
{
    /// <summary>Build an ack from an engine decision.</summary>
    public static AckMessage For(Guid id, ScanDecision decision) =>
        new(id, decision.Result, decision.Reason, decision.Detail);
}

/// <summary>
/// Sent by the holder to report its automation state.
/// </summary>
public sealed record StateMessage(ComputerState State) : WireMessage;

/// <summary>Keepalive. Either peer may send one; echoed back as a <see cref="PongMessage"/>.</summary>
public sealed record PingMessage(long SentAt) : WireMessage;

/// <summary>Keepalive reply.</summary>
public sealed record PongMessage(long SentAt) : WireMessage;

/// <summary>Graceful close, carrying the <paramref name="Reason"/> for it.</summary>
public sealed record ByeMessage(ByeReason Reason) : WireMessage;

/// <summary>
/// Replacement for an inbound message whose type this build doesn't know, such as a newer
/// build's message that older holders must tolerate.
/// </summary>
public sealed record UnknownMessage([property: JsonPropertyName("type")] string Type) : WireMessage;
