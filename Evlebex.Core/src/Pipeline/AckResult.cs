/*
 * Acknowledgement results, each with a WireName; HasResultHud returns true for Typed and Duplicate
 * whatever the reason.
 */
using System.Text.Json.Serialization;
using Evlebex.Core.Collections;

namespace Evlebex.Core.Pipeline;

[JsonConverter(typeof(WireEnumJsonConverter<AckResult>))]
public enum AckResult
{
    [WireName("typed")]
    Typed,

    [WireName("logged")]
    Logged,

    [WireName("duplicate")]
    Duplicate,

    [WireName("rejected")]
    Rejected,
}
