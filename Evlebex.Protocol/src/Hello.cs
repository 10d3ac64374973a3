using Evlebex.Protocol.Wire;

namespace Evlebex.Protocol;

/// <summary>
/// These fields mirror the handshake request's free text and are cleaned in the same way when
/// written.
/// </summary>
public sealed record HelloMessage(string DeviceName, string AppVersion, string Platform)
    : WireMessage;

/// <summary>
/// The computer received the device's hello and the device is waiting to be approved.
/// </summary>
public sealed record AwaitingApprovalMessage : WireMessage;

/// <summary>
/// The computer's portion only — the device's name is already known from the handshake and is
/// never repeated here.
/// </summary>
public sealed record WelcomeMessage(string ComputerName, ComputerState State)
    : WireMessage;
