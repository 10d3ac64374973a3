namespace Evlebex.Core.Pipeline;

/// <summary>
/// One decoded barcode handed to the scan pipeline. <paramref name="Quantity"/> defaults to 1.
/// </summary>
public sealed record ScanInput(
    Guid Id,
    string Code,
    string Symbology,
    DateTimeOffset ScannedAt,
    int Quantity = 1,
    string? ListName = null,
    bool IsBatch = false);

/// <summary>
/// Identity of the device a scan came from.
/// </summary>
public sealed record DeviceRef(string Id, string Name, bool Enabled = true);

/// <summary>
/// The terminal decision for one scan: the result, an optional reason and an optional detail.
/// </summary>
public sealed record ScanDecision(AckResult Result, AckReason? Reason = null, string? Detail = null);
