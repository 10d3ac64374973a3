/*
 * Groups logged outcomes; ScanRecorder treats Typed as success and the other two as problems.
 */
using System.Text.Json.Serialization;
using Evlebex.Core.Collections;

namespace Evlebex.Core.Log;

[JsonConverter(typeof(WireEnumJsonConverter<OutcomeCategory>))]
public enum OutcomeCategory
{
    [WireName("typed")]
    Typed,

    [WireName("notTyped")]
    NotTyped,

    [WireName("rejected")]
    Rejected,
}
