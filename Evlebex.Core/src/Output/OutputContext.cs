using System;

namespace Evlebex.Core.Output;

/// <summary>
/// A scan as the renderer sees it. <see cref="Symbology"/> is the symbology's raw value. The
/// quantity defaults to 1.
/// </summary>
public sealed record OutputContext
{
    public required string Code { get; init; }
    /// <summary>
    /// Holds the raw value rather than the enum, so the context carries the same string the
    /// renderer writes out.
    /// </summary>
    public string Symbology { get; init; } = Symbologies.RawValue(Evlebex.Core.Symbology.Unknown);
    public int Quantity { get; init; } = 1;
    public string DeviceName { get; init; } = "";
    public string ListName { get; init; } = "";
    /// <summary>
    /// Read when the record is created, so every scan that does not set it gets its own timestamp.
    /// </summary>
    public DateTimeOffset ScannedAt { get; init; } = DateTimeOffset.UtcNow;
    public TimeZoneInfo TimeZone { get; init; } = TimeZoneInfo.Local;
}
