/*
 * Appends scan log entries as CSV rows to monthly files, running each Append or RetryPending as
 * one step on a chain of background tasks. Each step is chained onto a shared tail task under a
 * lock, so steps run one at a time in call order. When a step ends with a non-null result, it goes
 * to whichever result handler is set at that moment. Rows that fail to write wait in a bounded
 * in-memory queue and are retried ahead of any newer row. Write, Fields and Document share one
 * column builder, so exported documents and log files use the same columns.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Evlebex.Core.Collections;
using Evlebex.Core.Csv;
using Evlebex.Core.IO;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Unicode;

namespace Evlebex.Core.Log;

public sealed class CsvLogger
{
    /// <summary>
    /// Limit on held rows. Past it, the oldest held rows are discarded and counted in
    /// DroppedRowCount.
    /// </summary>
    public const int MaxPendingRows = 1000;

    /// Columns in on-disk order. Deliberately not `nameof(LogEntry.*)`: a rename must
    /// not change the bytes every authorised reader has already been written against.
    public static readonly IReadOnlyList<string> Header = ["Time", "Device", "Device ID",
        "Code", "Type", "Quantity", "List", "Result", "Reason", "Detail", "App"];

    /// The 3-byte BOM followed by the header row, which every log file starts with.
    public static byte[] HeaderData { get; } = [.. CsvFormat.Utf8Bom, .. Utf8(CsvFormat.Row(Header))];

    private readonly ICsvFileSystem _files;
    private readonly string _defaultFolder;
    private readonly Func<TimeZoneInfo> _zone;
    private readonly object _lock = new();
    /// <summary>
    /// Rows that failed to write, oldest first, each with its target folder. The lock guards the
    /// queue, and the head is removed only after its write attempt stops failing.
    /// </summary>
    private readonly Queue<(LogEntry Entry, string Folder)> _pending = new();
    private Action<CsvWriteResult>? _resultHandler;
    private int _dropped;
    /// <summary>
    /// Most recently enqueued step. Each new step continues from it, so two steps never run at
    /// once.
    /// </summary>
    private Task _tail = Task.CompletedTask;

    public CsvLogger(ICsvFileSystem files, string defaultFolder, Func<TimeZoneInfo>? zone = null)
    {
        _files = files;
        _defaultFolder = defaultFolder;
        // The delegate is called on every Write, so a zone change applies to rows written
        // afterwards.
        _zone = zone ?? (() => SystemClock.Instance.TimeZone);
    }

    public CsvLogger(ICsvFileSystem files, string defaultFolder, TimeZoneInfo zone)
        : this(files, defaultFolder, () => zone)
    { }

    public int PendingRowCount { get { lock (_lock) { return _pending.Count; } } }

    public int DroppedRowCount { get { lock (_lock) { return _dropped; } } }

    public void SetResultHandler(Action<CsvWriteResult>? handler)
    {
        lock (_lock) _resultHandler = handler;
    }

    /// <summary>
    /// Returns at once. The row is written later on the task chain, and the handler learns the
    /// outcome.
    /// </summary>
    public void Append(LogEntry entry, string folder) =>
        Enqueue(() => ProcessRow(entry, folder));

    public void RetryPending() =>
        Enqueue(() =>
        {
            bool any;
            lock (_lock) any = _pending.Count > 0;
            // With nothing held, the step yields null and no handler is called. Otherwise it
            // reports Written only if every held row left the queue.
            return any ? FlushPending() ? CsvWriteResult.Written : CsvWriteResult.Failed : default(CsvWriteResult?);
        });

    /// Waits for every enqueued operation to finish.
    public void Flush()
    {
        Task tail;
        // Only steps enqueued before this snapshot are awaited. Later calls extend _tail without
        // being waited for.
        lock (_lock) tail = _tail;
        tail.GetAwaiter().GetResult();
    }

    public void Write(LogEntry entry, string folder)
    {
        // Runs on the caller's thread and lets file-system exceptions propagate. TryWrite turns
        // them into results for the queued path.
        _files.EnsureLogFolder(folder, IsDefaultFolder(folder));
        var zone = _zone();
        var path = Path.Combine(folder, FileName(entry.Date, zone));
        var row = Utf8(CsvFormat.Row(Fields(entry, zone)));
        _files.Append(path, row, HeaderData);
    }

    /// Monthly, in the device's logging zone. Uses the offset **at the scan's date**, so a
    /// scan crossing a UTC-offset boundary still files with its own local month.
    public static string FileName(DateTimeOffset date, TimeZoneInfo zone)
    {
        // The scan's own instant picks the month. A scan at 23:30 UTC on a month's last day, in a
        // UTC+2 zone, becomes 01:30 on the next month's first day and files under that next month.
        var local = TimeZoneInfo.ConvertTime(date, zone);
        return string.Create(CultureInfo.InvariantCulture, $"scans-{local.Year:D4}-{local.Month:D2}.csv");
    }

    /// Always 11 values, column for column with [Header].
    public static IReadOnlyList<string> Fields(LogEntry entry, TimeZoneInfo zone) =>
    [
        LocalTime(entry.Date, zone),
        CodeDisplay.Visible(entry.DeviceName),
        entry.ShortDeviceId,
        CodeDisplay.Visible(entry.Code),
        Symbologies.DisplayName(Symbologies.FromLenient(entry.Symbology)),
        entry.Quantity.ToString(CultureInfo.InvariantCulture),
        CodeDisplay.Visible(entry.ListName ?? ""),
        EnumWire<AckResult>.Name(entry.Result),
        entry.Reason is { } reason ? EnumWire<AckReason>.Name(reason) : "",
        CodeDisplay.Visible(entry.Detail ?? ""),
        CodeDisplay.Visible(entry.TargetApp ?? ""),
    ];

    /// Header + rows as a single blob, built from the same singular [Fields] function the
    /// log uses (ADR-015).
    public static byte[] Document(IEnumerable<LogEntry> entries, TimeZoneInfo zone) =>
        CsvFormat.Document(Header, entries.Select(entry => Fields(entry, zone)));

    private void Enqueue(Func<CsvWriteResult?> work)
    {
        lock (_lock)
        {
            // With TaskContinuationOptions.None, a continuation runs even if the previous step
            // faulted, so one failure does not stop later steps. The handler is read when the step
            // finishes, so a handler set after Append still receives that row's result.
            _tail = _tail.ContinueWith(_ =>
            {
                var result = work();
                Action<CsvWriteResult>? handler;
                lock (_lock) handler = _resultHandler;
                if (result is { } value) handler?.Invoke(value);
            }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.Default);
        }
    }

    /// <summary>
    /// Held rows go first. If any remain after the flush attempt, the new row is held behind them
    /// instead of being written, which keeps rows in arrival order. A row refused as an unsafe file
    /// is reported but not held, so it is neither retried nor counted as dropped.
    /// </summary>
    private CsvWriteResult ProcessRow(LogEntry entry, string folder)
    {
        if (!FlushPending())
        {
            Hold(entry, folder);
            return CsvWriteResult.Failed;
        }
        switch (TryWrite(entry, folder))
        {
            case CsvWriteResult.Written: return CsvWriteResult.Written;
            case CsvWriteResult.RefusedUnsafeFile: return CsvWriteResult.RefusedUnsafeFile;
            default: Hold(entry, folder); return CsvWriteResult.Failed;
        }
    }

    private bool FlushPending()
    {
        while (true)
        {
            (LogEntry Entry, string Folder) head;
            lock (_lock)
            {
                // The lock is released before writing, so counters and Hold stay usable during
                // slow file I/O.
                if (_pending.Count == 0) return true;
                head = _pending.Peek();
            }
            // Only Failed keeps the head queued. A RefusedUnsafeFile result also dequeues it, so
            // one refused row cannot block the rows behind it.
            if (TryWrite(head.Entry, head.Folder) == CsvWriteResult.Failed) return false;
            lock (_lock) _pending.Dequeue();
        }
    }

    private void Hold(LogEntry entry, string folder)
    {
        lock (_lock)
        {
            _pending.Enqueue((entry, folder));
            // With 1000 rows held, holding one more makes 1001. The oldest is then discarded and
            // _dropped goes up by one.
            while (_pending.Count > MaxPendingRows)
            {
                _pending.Dequeue();
                _dropped++;
            }
        }
    }

    private CsvWriteResult TryWrite(LogEntry entry, string folder)
    {
        try
        {
            Write(entry, folder);
            return CsvWriteResult.Written;
        }
        catch (UnsafeFileException) { return CsvWriteResult.RefusedUnsafeFile; }
        catch (Exception ex) when (ex is not OutOfMemoryException) { return CsvWriteResult.Failed; }
    }

    /// <summary>
    /// Compares full paths with trailing separators trimmed, so a relative path and an absolute
    /// path naming the same directory match. Case is ignored only on Windows.
    /// </summary>
    private bool IsDefaultFolder(string folder)
    {
        static string Normalize(string path)
        {
            var full = Path.GetFullPath(path);
            return full.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }
        var comparison = OperatingSystem.IsWindows()
            ? StringComparison.OrdinalIgnoreCase
            : StringComparison.Ordinal;
        return string.Equals(Normalize(folder), Normalize(_defaultFolder), comparison);
    }

    /// ISO 8601 to the second, with the colon and `T` made explicit, and the
    /// zone's offset at the scan's date.
    private static string LocalTime(DateTimeOffset date, TimeZoneInfo zone) =>
        TimeZoneInfo.ConvertTime(date, zone).ToString("yyyy-MM-dd'T'HH:mm:sszzz",
            CultureInfo.InvariantCulture);

    /// <summary>
    /// Row bytes carry no BOM. The only BOM in a file is the one at the start of HeaderData.
    /// </summary>
    private static byte[] Utf8(string text) => new UTF8Encoding(false).GetBytes(text);
}

public sealed record LogEntry
{
    /// <summary>
    /// Object initializers run after this constructor, so an Id set by a deserializer or caller
    /// replaces the generated one.
    /// </summary>
    public LogEntry() => Id = Guid.NewGuid();

    public Guid Id { get; init; }
    public required Guid ScanId { get; init; }
    [JsonConverter(typeof(UtcMillisecondsJsonConverter))]
    public required DateTimeOffset Date { get; init; }
    public required string DeviceId { get; init; }
    public required string DeviceName { get; init; }
    public required string Code { get; init; }
    public required string Symbology { get; init; }
    public int Quantity { get; init; } = 1;
    public string? ListName { get; init; }
    public bool IsBatch { get; init; }
    public required AckResult Result { get; init; }
    public AckReason? Reason { get; init; }
    public string? Detail { get; init; }
    public string? TargetApp { get; init; }
    [JsonConverter(typeof(LogNoteJsonConverter))]
    public LogNote? Note { get; init; }

    [JsonIgnore]
    public string ShortDeviceId =>
        DeviceId.Length <= 4 ? DeviceId
        : DeviceId[..4];

    [JsonIgnore]
    public OutcomeCategory OutcomeCategory => Result switch
    {
        AckResult.Typed or AckResult.Duplicate => OutcomeCategory.Typed,
        AckResult.Logged => OutcomeCategory.NotTyped,
        _ => OutcomeCategory.Rejected,
    };
}

/// Writes the UTC instant to the millisecond. Reading accepts any offset.
public sealed class UtcMillisecondsJsonConverter : JsonConverter<DateTimeOffset>
{
    private const string Format = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";

    /// <summary>
    /// Accepts only string tokens. Strings without an offset are taken as UTC, and every result is
    /// adjusted to offset zero. Anything else throws JsonException.
    /// </summary>
    public override DateTimeOffset Read(ref Utf8JsonReader reader, Type typeToConvert,
        JsonSerializerOptions options) =>
        reader.TokenType == JsonTokenType.String
        && DateTimeOffset.TryParse(reader.GetString(), CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var date)
            ? date : throw new JsonException("Invalid date.");

    public override void Write(Utf8JsonWriter writer, DateTimeOffset value,
        JsonSerializerOptions options) =>
        writer.WriteStringValue(value.UtcDateTime.ToString(Format, CultureInfo.InvariantCulture));
}
