/*
 * Builds localized sample data for demo screens from a fixed clock value, a language tag and a
 * time zone. Device names switch between Traditional Chinese, Simplified Chinese and English. Keys
 * come from small seeds through Key, and devices take their ids from fingerprints of those keys.
 * Log rows and scan presentations call Devices(true), so their device ids and names match the
 * Counter and Warehouse entries of the device list. Dates are offsets from the stored time, while
 * each ScanId is a new Guid on every call.
 */
using Evlebex.App.Model;
using Evlebex.Core;
using Evlebex.Core.App;
using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;
using Evlebex.Protocol;
using Evlebex.Protocol.Receiver;

namespace Evlebex.App.Demo;

/// <summary>Sample devices, log rows, pairing material and scan outcomes.</summary>
public sealed class DemoContent
{
    private readonly bool _traditional;
    private readonly bool _simplified;
    private readonly DateTimeOffset _now;
    private readonly TimeZoneInfo _zone;

    public DemoContent(string language, DateTimeOffset now, TimeZoneInfo zone)
    {
        ArgumentNullException.ThrowIfNull(language);
        ArgumentNullException.ThrowIfNull(zone);
        // Only the exact tags "zh-Hant" and "zh-Hans" switch the language; any other value, such
        // as "zh" or "zh-TW", leaves both flags false and gives English.
        _traditional = language == "zh-Hant";
        _simplified = language == "zh-Hans";
        _now = now;
        _zone = zone;
    }

    /// <summary>Built-in Windows programs used as targets; their names do not change
    /// with the display language.</summary>
    public static string Notepad => "Notepad";
    public static string StickyNotes => "Sticky Notes";
    public static string Terminal => "Windows Terminal";

    /// <summary>
    /// The names are checked as Traditional first, then Simplified, with English for everything
    /// else.
    /// </summary>
    public string ComputerName => _traditional ? "辦公室電腦" : _simplified ? "办公室电脑" : "Office PC";
    public string CounterName => _traditional ? "櫃檯 iPhone" : _simplified ? "柜台 iPhone" : "Counter iPhone";
    public string WarehouseName => _traditional ? "倉庫 iPhone" : _simplified ? "仓库 iPhone" : "Warehouse iPhone";
    public string FrontDeskName => _traditional ? "前台 iPhone" : _simplified ? "前台 iPhone" : "Front Desk iPhone";

    /// <summary>Two sample LAN addresses.</summary>
    public static IReadOnlyList<string> Addresses { get; } = ["192.168.1.20", "10.0.0.20"];

    /// <summary>32 distinct bytes derived from a seed.</summary>
    public static byte[] Key(byte seed) => Enumerable.Range(0, ProtocolInfo.KeyLength).Select(index => (byte)(index * 7 + seed)).ToArray();

    /// <summary>
    /// The connected flag only decides whether the first two devices get a host; Device reports a
    /// device as connected when its host is not null. Seeds 11, 21 and 31 give three different
    /// keys. Paired dates count back from each lastSeen, so Front Desk was paired 3 days before its
    /// last sighting 26 hours ago.
    /// </summary>
    public IReadOnlyList<DeviceInfo> Devices(bool connected) => [
        Device(CounterName, 11, 21, _now, connected ? "192.168.1.23" : null, true),
        Device(WarehouseName, 21, 9, _now, connected ? "192.168.1.31" : null, true),
        // Disabled and last seen a day ago: the "paired but not connected" state.
        Device(FrontDeskName, 31, 3, _now.AddHours(-26), null, false),
    ];

    public IReadOnlyList<LogEntry> Log()
    {
        // Rows alternate between the first two devices by index % 2: even rows are Counter and odd
        // rows are Warehouse. Front Desk never appears in the log.
        IReadOnlyList<DeviceInfo> devices = Devices(true);
        (string Code, Symbology Symbology, AckResult Result, AckReason? Reason, string? Detail, LogNote? Note)[] samples = [
            ("2012345678903", Symbology.Ean13, AckResult.Typed, null, StickyNotes, null),
            ("SKU-48213-A", Symbology.Code128, AckResult.Typed, null, StickyNotes, null),
            ("2055555555558", Symbology.Ean13, AckResult.Typed, null, StickyNotes, null),
            ("12012345678900", Symbology.UpcA, AckResult.Typed, null, Notepad, null),
            ("2012345678903", Symbology.Ean13, AckResult.Logged, AckReason.BlockedApp, null, null),
            ("https://example.com/item/1042", Symbology.Qr, AckResult.Typed, null, Notepad, LogNote.PastedForInputMethod),
            ("SKU-48213-B", Symbology.Code128, AckResult.Logged, AckReason.BlockedApp, Terminal, LogNote.BlockedList),
            ("WH-0042", Symbology.Code39, AckResult.Typed, null, StickyNotes, null),
            ("2250004204203", Symbology.Ean13, AckResult.Typed, null, StickyNotes, null),
            ("ABC-0001-XYZ", Symbology.Code39, AckResult.Rejected, AckReason.InvalidCharacters, null, null),
            ("LOC-B12-04", Symbology.Code128, AckResult.Typed, null, Notepad, null),
            ("SKU-48213-A", Symbology.Code128, AckResult.Typed, null, Notepad, null),
        ];
        // Row i is dated i * 47 + 20 seconds before now. Row 0 is 20 seconds old and row 11 is 11
        // * 47 + 20 = 537 seconds old, so the rows run newest first over about nine minutes.
        // Detail is copied into TargetApp, so rows with a null Detail also have no target.
        return [.. samples.Select((sample, index) => new LogEntry
        {
            ScanId = Guid.NewGuid(),
            Date = _now.AddSeconds(-(index * 47 + 20)),
            DeviceId = devices[index % 2].Id,
            DeviceName = devices[index % 2].Name,
            Code = sample.Code,
            Symbology = Symbologies.RawValue(sample.Symbology),
            ListName = "Stock count",
            Result = sample.Result,
            Reason = sample.Reason,
            Detail = sample.Detail,
            TargetApp = sample.Detail,
            Note = sample.Note,
        })];
    }

    /// <summary>
    /// The counts are fixed, and the day comes from DailyTotals.DayKey applied to the stored time
    /// in the given zone.
    /// </summary>
    public DailyTotals Totals() => new(DailyTotals.DayKey(_now, _zone), 128, 3, 1);

    public PairingRequest PairingRequest()
    {
        // Seed 41 is kept apart from the device seeds 11, 21 and 31. The full and short
        // fingerprints both come from the same phone key, and the host matches the Counter
        // device's connected address.
        byte[] phone = Key(41);
        return new PairingRequest(CounterName, phone, ProtocolInfo.Fingerprint(phone), ProtocolInfo.ShortFingerprint(phone), "482913", "192.168.1.23", "iOS", "1.0.0", false);
    }

    /// <summary>A result as the scan pipeline records it.</summary>
    public ScanPresentation TypedScan(string code, string target, bool isBatch = false, int batchCount = 0) => Presentation(code, AckResult.Typed, null, target, null, isBatch, batchCount, code);

    /// <summary>
    /// Unlike TypedScan, which passes the code as typed text, a problem scan records Logged with a
    /// reason, no typed text and a batch count of 0.
    /// </summary>
    public ScanPresentation ProblemScan(string code, AckReason reason, string target, LogNote? note = null, bool isBatch = false) => Presentation(code, AckResult.Logged, reason, target, note, isBatch, 0, null);

    /// <summary>
    /// Key(seed) gives bytes index * 7 + seed, wrapped by the byte cast. With seed 11 that starts
    /// 11, 18, 25. The device id is the fingerprint of that key.
    /// </summary>
    private static DeviceInfo Device(string name, byte seed, int pairedDaysAgo, DateTimeOffset lastSeen, string? host, bool enabled) =>
        new(ProtocolInfo.Fingerprint(Key(seed)), name, host is not null, enabled, lastSeen.AddDays(-pairedDaysAgo), lastSeen, "iOS", "1.0.0", host);

    private ScanPresentation Presentation(string code, AckResult result, AckReason? reason, string target, LogNote? note, bool isBatch, int batchCount, string? typedText)
    {
        PipelineOutcome outcome = new(new ScanDecision(result, reason, target), target, note, false, typedText);
        // Presentations are always attributed to the first connected device, the Counter iPhone.
        DeviceInfo device = Devices(true)[0];
        LogEntry entry = new()
        {
            ScanId = Guid.NewGuid(),
            Date = _now,
            DeviceId = device.Id,
            DeviceName = device.Name,
            Code = code,
            Symbology = Symbologies.RawValue(Symbology.Ean13),
            IsBatch = isBatch,
            Result = result,
            Reason = reason,
            Detail = target,
            TargetApp = target,
            Note = note,
        };
        return new ScanPresentation(outcome, entry, batchCount);
    }
}
