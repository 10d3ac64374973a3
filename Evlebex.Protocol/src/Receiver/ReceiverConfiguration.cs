/*
 * Holds the receiver's settings as an immutable record: ComputerName and AppVersion must be given
 * in the object initializer, and every other property keeps its ProtocolInfo default unless set
 * with init or changed in a copy made by a with expression.
 */
using System.Net;

namespace Evlebex.Protocol.Receiver;

public sealed record ReceiverConfiguration
{
    public required string ComputerName { get; init; }

    public required string AppVersion { get; init; }

    public ushort Port { get; init; } = ProtocolInfo.DefaultPort;

    public bool AcceptOnlyLocalPeers { get; init; } = true;

    public bool LoopbackOnly { get; init; }

    /// <summary>
    /// Unlike the other optional settings, this one has no default value, so it stays null unless
    /// it is set.
    /// </summary>
    public IPAddress BindAddress { get; init; }

    public TimeSpan HandshakeTimeout { get; init; } = ProtocolInfo.HandshakeTimeout;

    public TimeSpan IdleTimeout { get; init; } = ProtocolInfo.IdleTimeout;

    public TimeSpan ApprovalTimeout { get; init; } = ProtocolInfo.ApprovalTimeout;

    public TimeSpan ApprovalGrace { get; init; } = ProtocolInfo.ApprovalGrace;

    public TimeSpan HeartbeatInterval { get; init; } = ProtocolInfo.HeartbeatInterval;

    public TimeSpan ThrottleWindow { get; init; } = ProtocolInfo.ThrottleWindow;

    public int MaxSessions { get; init; } = ProtocolInfo.MaxSessions;

    public int MaxPendingConnections { get; init; } = ProtocolInfo.MaxPendingConnections;

    /// <summary>
    /// How many unverified connections one source address may hold at once.
    /// </summary>
    public int MaxPendingPerSource { get; init; } = ProtocolInfo.MaxPendingPerSource;

    /// <summary>
    /// How many refused connections one source may make in a minute.
    /// </summary>
    public int MaxFailuresPerMinute { get; init; } = ProtocolInfo.MaxFailuresPerMinute;

    public int MaxCodeLength { get; init; } = ProtocolInfo.DefaultMaxCodeLength;

    public int ScanRateBurst { get; init; } = ProtocolInfo.ScanRateBurst;

    /// <summary>
    /// Being a double, the refill rate can be fractional, unlike ScanRateBurst.
    /// </summary>
    public double ScanRateRefillPerSecond { get; init; } = ProtocolInfo.ScanRateRefillPerSecond;
}
