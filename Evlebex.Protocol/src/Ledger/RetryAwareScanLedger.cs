using Evlebex.Protocol.Wire;

namespace Evlebex.Protocol.Ledger;

/// <summary>A ledger that passes everything to an inner ledger, except that the decision for a
/// scan marked in <see cref="UnhandledScans" /> is not recorded: the mark is taken instead, so
/// only a later decision for that scan is remembered. Forgetting a device clears both.</summary>
public sealed class RetryAwareScanLedger : IScanLedger
{
    private readonly IScanLedger _inner;
    private readonly UnhandledScans _unhandled;

    public RetryAwareScanLedger(IScanLedger inner, UnhandledScans unhandled)
    {
        ArgumentNullException.ThrowIfNull(inner);
        ArgumentNullException.ThrowIfNull(unhandled);
        _inner = inner;
        _unhandled = unhandled;
    }

    public ScanDecision? Decision(string deviceId, Guid scanId) => _inner.Decision(deviceId, scanId);

    public void Record(string deviceId, Guid scanId, ScanDecision decision)
    {
        // A marked scan's decision is dropped and its mark consumed, so the next decision for that
        // scan is recorded.
        if (_unhandled.Take(deviceId, scanId)) return;
        _inner.Record(deviceId, scanId, decision);
    }

    public void RemoveDevice(string deviceId)
    {
        // Marks are cleared first, so no mark outlives the device's ledger entries.
        _unhandled.RemoveDevice(deviceId);
        _inner.RemoveDevice(deviceId);
    }
}

/// <summary>
/// The scans, per device, whose next decision is not to be remembered. State is only in
/// memory, never on disk.<para />
///
/// Thread-safety: every access is under _gate.</summary>
public sealed class UnhandledScans
{
    public void Insert(string deviceId, Guid scanId)
    {
        lock (_gate) _keys.Add((deviceId, scanId));
    }

    /// <param name="deviceId">the phone's derived device id</param>
    /// <param name="scanId">the client's scan id</param>
    /// <returns>true if this scan was marked, in which case the mark is removed; false
    /// otherwise</returns>
    public bool Take(string deviceId, Guid scanId)
    {
        lock (_gate) return _keys.Remove((deviceId, scanId));
    }

    public void RemoveDevice(string deviceId)
    {
        // Every mark of the device goes, whatever its scan id.
        lock (_gate) _keys.RemoveWhere(key => key.deviceId == deviceId);
    }

    private readonly object _gate = new();
    private readonly HashSet<(string deviceId, Guid scanId)> _keys = new();
}
