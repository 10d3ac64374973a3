using System.Buffers;
using System.Buffers.Binary;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Wire;

namespace Evlebex.Protocol.Ledger;

/// <summary>The disk ledger. Every record is <c>{ "device", "scan", "decision" }</c> on a line
/// of its own, and replaying that file rebuilds the ledger - so after a restart a retried scan
/// is still answered the way it was first answered. A malformed line is skipped on its own:
/// one bad line must not take the rest out with it.</summary>
///
/// Lines are <c>{device, scan, decision}</c>, or <c>{device, remove}</c> when a device is
/// forgotten. A line written before a field existed simply does not have it, and is read as
/// absent - which is why the decision's detail rides on the same line.
///
/// When the journal grows, the ledger is rewritten as a snapshot - the current contents,
/// nothing else - and the journal starts again. Recovery reads the snapshot, then the journal,
/// and the later line wins.
public sealed partial class FileScanLedger : IScanLedger, IDisposable
{
    private readonly object _gate = new();
    private readonly string _directory;
    private readonly int _compactionThreshold;
    private readonly LedgerBook _book;
    private FileStream? _journal;
    private int _journalRecords;

    internal const string SnapshotName = "ledger-snapshot.jsonl";
    internal const string JournalName = "ledger-journal.jsonl";

    /// <param name="directory">Where the ledger lives; it is created if it is not there.</param>
    /// <param name="capacityPerDevice">How many most-recent ScanIds a device keeps.</param>
    public FileScanLedger(string directory, int capacityPerDevice = ProtocolInfo.LedgerCapacityPerDevice)
        : this(directory, capacityPerDevice, compactionThreshold: ProtocolInfo.LedgerCompactionThreshold) { }

    internal FileScanLedger(string directory, int capacityPerDevice, int compactionThreshold)
    {
        ArgumentException.ThrowIfNullOrEmpty(directory);
        _directory = directory;
        _compactionThreshold = Math.Max(1, compactionThreshold);
        PrivateFiles.CreateDirectory(directory);

        _book = new LedgerBook(capacityPerDevice);
        // The snapshot is replayed before the journal, so a journal line recorded or removed after
        // the snapshot overrides it.
        foreach (var name in new[] { SnapshotName, JournalName })
            SkippedLineCount += Replay(Path.Combine(directory, name), _book);

        // Compacting at start folds the replayed journal into a fresh snapshot and opens the
        // journal for appending; until this runs, _journal is null and Append throws.
        lock (_gate) Compact();
    }

    /// <summary>Lines that would not read back - skipped, not fatal, because one bad line must
    /// not lose the rest of the ledger.</summary>
    internal int SkippedLineCount { get; }

    /// <summary>The decision for <paramref name="scanId" />, if this device already had one.</summary>
    public ScanDecision? Decision(string deviceId, Guid scanId)
    {
        lock (_gate) return _book.Decision(deviceId, scanId);
    }

    /// <summary>Remembers the device's answer in memory and appends it to the journal, flushed
    /// to disk before this returns.</summary>
    public void Record(string deviceId, Guid scanId, ScanDecision decision)
    {
        ArgumentNullException.ThrowIfNull(deviceId);
        ArgumentNullException.ThrowIfNull(decision);
        lock (_gate)
        {
            _book.Record(deviceId, scanId, decision);
            Append(Line(w =>
            {
                w.WriteString("device", deviceId);
                w.WriteString("scan", scanId.ToString("D", CultureInfo.InvariantCulture).ToUpperInvariant());
                WriteDecision(w, decision);
            }));
            CompactIfNeeded();
        }
    }

    /// <summary>Forgets a device: it has let go of its pairing, so remembering its answers would
    /// only let old ScanIds resurrect on the next pairing.</summary>
    public void RemoveDevice(string deviceId)
    {
        ArgumentNullException.ThrowIfNull(deviceId);
        lock (_gate)
        {
            _book.RemoveDevice(deviceId);
            Append(Line(w =>
            {
                w.WriteString("device", deviceId);
                w.WriteBoolean("remove", true);
            }));
            CompactIfNeeded();
        }
    }

    public void Dispose()
    {
        lock (_gate) { _journal?.Dispose(); _journal = null; }
    }

    // --- writing ----------------------------------------------------------

    /// <summary>Appends one line to the journal and flushes it to disk. If the write fails, the
    /// journal is cut back to its length before the write, so no partial line is left in front
    /// of later records; a failure to cut it back is ignored and the original error rethrown.</summary>
    private void Append(byte[] line)
    {
        var stream = _journal ?? throw new ObjectDisposedException(nameof(FileScanLedger));
        // Remembering the end offset lets a failed write be cut back to exactly this length.
        var before = stream.Seek(0, SeekOrigin.End);
        try
        {
            stream.Write(line);
            // Flushing to disk before returning means a decision the caller acts on survives a
            // crash.
            stream.Flush(flushToDisk: true);
        }
        catch
        {
            // A failed cut-back is swallowed so the original write error, not this one, reaches
            // the caller.
            try { stream.SetLength(before); }
            catch (IOException) { }
            throw;
        }
        // The counter only moves after a successful flush, so a failed write never brings
        // compaction nearer.
        _journalRecords++;
    }

    private void CompactIfNeeded()
    {
        if (_journalRecords < _compactionThreshold) return;
        // A failed compaction loses nothing: the journal still holds every record. The counter is
        // reset so the next attempt waits for another full threshold of records.
        try { Compact(); }
        catch (Exception fault) when (fault is IOException or UnauthorizedAccessException)
        {
            _journalRecords = 0;
        }
    }

    /// <summary>Writes the ledger down as the snapshot, replacing the old one, then starts a
    /// fresh journal beside it.</summary>
    private void Compact()
    {
        var snapshot = new ArrayBufferWriter<byte>(4096);
        foreach (var (device, scanId, decision) in _book.AllEntries())
            snapshot.Write(Line(w =>
            {
                w.WriteString("device", device);
                w.WriteString("scan", scanId.ToString("D", CultureInfo.InvariantCulture).ToUpperInvariant());
                WriteDecision(w, decision);
            }));
        // The snapshot is written before the journal is truncated; the other order would leave a
        // moment where neither file holds the records.
        PrivateFiles.WriteReplacing(Path.Combine(_directory, SnapshotName), snapshot.WrittenSpan);

        // FileMode.Create truncates the old journal, whose records the snapshot now holds.
        var fresh = PrivateFiles.OpenWrite(Path.Combine(_directory, JournalName), FileMode.Create);
        // The new stream is opened before the old one is disposed, so a failure to open leaves the
        // old journal in use.
        _journal?.Dispose();
        _journal = fresh;
        _journalRecords = 0;
        fresh.Flush(flushToDisk: true);
    }

    // --- the file format --------------------------------------------------

    private static readonly JsonWriterOptions WriterOptions = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>One record, as its own line.</summary>
    private static byte[] Line(Action<Utf8JsonWriter> fields)
    {
        var buffer = new ArrayBufferWriter<byte>(160);
        using (var writer = new Utf8JsonWriter(buffer, WriterOptions))
        {
            writer.WriteStartObject();
            fields(writer);
            writer.WriteEndObject();
        }
        // One record per line: the newline goes after the closing brace, and Utf8JsonWriter's
        // default compact output keeps the object itself on one line.
        buffer.Write("\n"u8);
        return buffer.WrittenSpan.ToArray();
    }

    private static void WriteDecision(Utf8JsonWriter writer, ScanDecision decision)
    {
        writer.WritePropertyName("decision");
        writer.WriteStartObject();
        if (decision.Detail is { } detail) writer.WriteString("detail", detail);
        if (decision.Reason is { } reason) writer.WriteString("reason", WireNames.Of(reason));
        writer.WriteString("result", WireNames.Of(decision.Result));
        writer.WriteEndObject();
    }

    /// <summary>Replays one file into the book; a missing file is an empty one. Returns how many
    /// lines would not read back.</summary>
    private static int Replay(string path, LedgerBook book)
    {
        byte[] data;
        // A missing file reads as empty, so a first start with no ledger yet replays nothing.
        try { data = PrivateFiles.ReadAllBytes(path); }
        catch (Exception fault) when (fault is FileNotFoundException or DirectoryNotFoundException)
        {
            return 0;
        }

        var skipped = 0;
        foreach (var range in SplitLines(data))
        {
            // A line that does not parse is counted and skipped; the lines after it still replay.
            if (!TryReadLine(data.AsMemory(range), out var line)) { skipped++; continue; }
            // A remove line needs no scan or decision; replaying it drops everything recorded for
            // the device before it.
            if (line.Remove) { book.RemoveDevice(line.Device); continue; }
            // A non-remove line without both a scan and a decision cannot be recorded, so it
            // counts as skipped.
            if (line.ScanId is not { } scanId || line.Decision is not { } decision) { skipped++; continue; }
            book.Record(line.Device, scanId, decision);
        }
        return skipped;
    }

    /// <summary>The line ranges in a JSON-Lines file: every non-empty line, the last one whether
    /// or not it ends in <c>\n</c>. A trailing <c>\r</c> is left in; the JSON parser reads it as
    /// whitespace.</summary>
    private static IEnumerable<Range> SplitLines(byte[] data)
    {
        var start = 0;
        // Running to data.Length, one past the last byte, yields a final line with no trailing
        // newline, e.g. "a\nb" gives 0..1 and 2..3.
        for (var i = 0; i <= data.Length; i++)
        {
            if (i != data.Length && data[i] != (byte)'\n') continue;
            // Empty lines, such as "\n\n", yield no range and are not counted as skipped.
            if (i > start) yield return start..i;
            start = i + 1;
        }
    }

    private readonly record struct LedgerLine(string Device, Guid? ScanId, ScanDecision? Decision, bool Remove);

    /// <summary>One line as one JSON object: a <c>device</c> string, and either <c>remove: true</c>
    /// or a <c>scan</c> and its <c>decision</c>. A missing scan or decision is left absent; bad
    /// JSON or a field of the wrong kind makes the line unreadable.</summary>
    private static bool TryReadLine(ReadOnlyMemory<byte> data, out LedgerLine line)
    {
        line = default;
        try
        {
            using var document = JsonDocument.Parse(data);
            var root = document.RootElement;
            if (root.ValueKind != JsonValueKind.Object
                || !root.TryGetProperty("device", out var deviceElement)
                || deviceElement.ValueKind != JsonValueKind.String)
            {
                return false;
            }

            var remove = false;
            if (root.TryGetProperty("remove", out var removeElement))
            {
                if (removeElement.ValueKind is not (JsonValueKind.True or JsonValueKind.False)) return false;
                remove = removeElement.GetBoolean();
            }

            Guid? scanId = null;
            if (root.TryGetProperty("scan", out var scanElement))
            {
                if (scanElement.ValueKind != JsonValueKind.String
                    || !Guid.TryParseExact(scanElement.GetString(), "D", out var parsed))
                {
                    return false;
                }
                scanId = parsed;
            }

            ScanDecision? decision = null;
            if (root.TryGetProperty("decision", out var decisionElement))
            {
                if (!TryReadDecision(decisionElement, out var read)) return false;
                decision = read;
            }

            line = new LedgerLine(deviceElement.GetString()!, scanId, decision, remove);
            return true;
        }
        catch (JsonException)
        {
            return false;
        }
    }

    /// <summary>The decision of a ledger line: its <c>result</c>, its <c>reason</c> and its
    /// <c>detail</c>. A missing or null reason or detail is read as absent, and so is a reason
    /// this version does not know; a missing or unknown result, or a field of the wrong kind,
    /// is a line the ledger cannot trust, and the caller skips it.</summary>
    private static bool TryReadDecision(JsonElement element, out ScanDecision decision)
    {
        // The placeholder decision is only there to satisfy the out parameter; callers ignore it
        // when this returns false.
        decision = new ScanDecision(AckResult.Logged, null);
        if (element.ValueKind != JsonValueKind.Object
            || !element.TryGetProperty("result", out var resultElement)
            || resultElement.ValueKind != JsonValueKind.String
            || !WireNames.TryParse(resultElement.GetString(), out AckResult result))
        {
            return false;
        }

        AckReason? reason = null;
        if (element.TryGetProperty("reason", out var reasonElement) && reasonElement.ValueKind is not JsonValueKind.Null)
        {
            if (reasonElement.ValueKind is not JsonValueKind.String)
                return false;
            // An unknown reason name is kept as absent, not rejected, so a line written with a
            // newer reason still replays.
            reason = WireNames.TryParse(reasonElement.GetString(), out AckReason parsed) ? parsed : null;
        }

        string? detail = null;
        if (element.TryGetProperty("detail", out var detailElement) && detailElement.ValueKind is not JsonValueKind.Null)
        {
            if (detailElement.ValueKind is not JsonValueKind.String) return false;
            detail = detailElement.GetString();
        }

        decision = new ScanDecision(result, reason, detail);
        return true;
    }
}
