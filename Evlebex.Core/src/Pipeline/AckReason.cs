/*
 * Reasons attached to a scan's acknowledgement, each tagged with a WireName. RuntimeState keeps
 * one as the receiver issue, and ScanRecorder plays no sound for Cancelled and hides its HUD
 * unless a non-app-switch note explains it.
 */
using System.Text.Json.Serialization;
using Evlebex.Core.Collections;

namespace Evlebex.Core.Pipeline;

[JsonConverter(typeof(WireEnumJsonConverter<AckReason>))]
public enum AckReason
{
    [WireName("paused")]
    Paused,

    [WireName("outputOff")]
    OutputOff,

    [WireName("noAccessibility")]
    NoAccessibility,

    [WireName("secureInput")]
    SecureInput,

    [WireName("blockedApp")]
    BlockedApp,

    [WireName("tooLong")]
    TooLong,

    [WireName("empty")]
    Empty,

    [WireName("invalidCharacters")]
    InvalidCharacters,

    [WireName("deviceDisabled")]
    DeviceDisabled,

    [WireName("cancelled")]
    Cancelled,

    [WireName("receiverError")]
    ReceiverError,
}
