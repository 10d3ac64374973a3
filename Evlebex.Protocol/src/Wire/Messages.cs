/*
 * Holds the handshake and desktop-state records sent over the wire, serialized with
 * System.Text.Json, where the JsonPropertyName attributes fix the keys "v", "min_v" and the
 * snake_case names.
 */
using System.Text.Json.Serialization;

namespace Evlebex.Protocol.Wire;

/// <summary>
/// First message from the mobile device after the secure channel opens.
/// </summary>
public sealed record HandshakeRequest(
    ConnectMode Mode,
    string DeviceName,
    string AppVersion,
    string Platform,
    [property: JsonPropertyName("v")] long ProtocolVersion = 1,
    [property: JsonPropertyName("min_v")] long MinProtocolVersion = 1);

/// <summary>
/// PreAuthBudget.FitComputerName shortens ComputerName by whole graphemes until this record encodes
/// within MaxHandshakeResponseJson bytes, using the default version values.
/// </summary>
public sealed record HandshakeResponse(
    [property: JsonPropertyName("computer_name")] string ComputerName,
    [property: JsonPropertyName("computer_id")] string ComputerId,
    string AppVersion,
    [property: JsonPropertyName("v")] long ProtocolVersion = 1,
    [property: JsonPropertyName("min_v")] long MinProtocolVersion = 1);

/// <summary>The desktop's current output state.</summary>
public sealed record ComputerState(
    bool TypingEnabled,
    OutputMode Mode,
    bool DeviceEnabled,
    bool? TemplateHasQuantity = null,
    AckReason? Issue = null);
