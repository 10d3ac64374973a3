using System.Globalization;
using System.Text.Json.Serialization;

namespace Evlebex.Protocol.Wire;

/// <summary>
/// One scan from the phone. Quantity is an integer multiplier of 1 through 99999. The wire timestamp is whole
/// milliseconds since the Unix epoch, in UTC.
/// </summary>
public sealed record ScanItem(
    Guid Id,
    long Seq,
    string Code,
    string Symbology,
    [property: JsonPropertyName("scanned_at")] long ScannedAtUnixMilliseconds,
    long Quantity = 1,
    string? ListName = null,
    bool IsBatch = false)
{
    /// <summary>
    /// Clamp bounds for FromUnixMilliseconds, so an out-of-range wire timestamp cannot make
    /// DateTimeOffset throw.
    /// </summary>
    private static readonly long MinMilliseconds = DateTimeOffset.MinValue.ToUnixTimeMilliseconds();
    private static readonly long MaxMilliseconds = DateTimeOffset.MaxValue.ToUnixTimeMilliseconds();

    [JsonIgnore]
    public DateTimeOffset ScannedAt => FromUnixMilliseconds(ScannedAtUnixMilliseconds);

    /// <summary>Creates an item, rounding the scan instant to a whole millisecond.</summary>
    public static ScanItem Create(Guid id, long seq, string code, string symbology, DateTimeOffset scannedAt, long quantity = 1, string? listName = null, bool isBatch = false) =>
        new(id, seq, code, symbology, ToUnixMilliseconds(scannedAt), quantity, listName, isBatch);

    /// <summary>
    /// Ticks are 100 ns, so 10,000 ticks make one millisecond; a remainder of 5,000 ticks or more
    /// rounds up, e.g. 15,000 ticks gives 2 ms.
    /// </summary>
    public static long ToUnixMilliseconds(DateTimeOffset value) =>
        (long)Math.Round((value.UtcTicks - DateTimeOffset.UnixEpoch.UtcTicks) / 10_000.0, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Values outside the DateTimeOffset range are clamped to its nearest end instead of throwing.
    /// </summary>
    public static DateTimeOffset FromUnixMilliseconds(long milliseconds) =>
        DateTimeOffset.FromUnixTimeMilliseconds(Math.Clamp(milliseconds, MinMilliseconds, MaxMilliseconds));

    // Code may contain anything the reader can encode. Do not paste it into diagnostics or exception text by default.
    private bool PrintMembers(System.Text.StringBuilder builder)
    {
        // Code is reduced to its length so scanned content never reaches ToString output or logs.
        builder.Append(CultureInfo.InvariantCulture, $"Id = {Id}, Seq = {Seq}, Symbology = {Symbology}, Quantity = {Quantity}, IsBatch = {IsBatch}, CodeLength = {Code.Length}");
        return true;
    }
}

/// <summary>The desktop's answer to one scan.</summary>
public sealed record ScanDecision(AckResult Result, AckReason? Reason = null, string? Detail = null)
{
    /// <summary>The standard answer to an item that fails validation.</summary>
    public static ScanDecision TooLong { get; } = new ScanDecision(AckResult.Rejected, AckReason.TooLong);
}
