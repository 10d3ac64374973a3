using Evlebex.Protocol.Wire;

namespace Evlebex.Protocol.Ledger;

/// <summary>Which scans each device has had settled, and how, so a retried scan is answered the
/// way it was first answered rather than rescanned.
///
/// Memory here is per device, so one device cannot clear or evict another's answers. Each
/// device's book is capped, so a phone that invents ScanIds compacts only its own memory -
/// the device's most recent entries survive and the oldest go. An evicted scan reads as unknown
/// and is scanned fresh; that loses an exactly-once guarantee, never a save.</summary>
public sealed class InMemoryScanLedger : IScanLedger
{
    private readonly LedgerBook _book;
    private readonly object _gate = new();

    public InMemoryScanLedger(int capacityPerDevice = ProtocolInfo.LedgerCapacityPerDevice) => _book = new LedgerBook(capacityPerDevice);

    /// <summary>The decision for <paramref name="scanId" />, if this device already had one.</summary>
    public ScanDecision? Decision(string deviceId, Guid scanId)
    {
        lock (_gate) return _book.Decision(deviceId, scanId);
    }

    /// <summary>Remembers a settled scan's decision, evicting the oldest entry.</summary>
    public void Record(string deviceId, Guid scanId, ScanDecision decision)
    {
        lock (_gate) _book.Record(deviceId, scanId, decision);
    }

    /// <summary>Forgets a device: it has let go of its pairing.</summary>
    public void RemoveDevice(string deviceId)
    {
        lock (_gate) _book.RemoveDevice(deviceId);
    }
}

/// <summary>One device's settled ScanIds, keyed by ScanId with the order it arrived in kept
/// alongside so the oldest can be evicted first. <see cref="Record"/> adds to both, and the
/// dictionary never grows past the cap because eviction removes the oldest entries from it.</summary>
internal sealed class LedgerBook
{
    private readonly Dictionary<string, DeviceEntries> _devices = new(StringComparer.Ordinal);

    public LedgerBook(int capacityPerDevice) => CapacityPerDevice = Math.Max(1, capacityPerDevice);

    public int CapacityPerDevice { get; }

    public ScanDecision? Decision(string deviceId, Guid scanId)
    {
        return _devices.TryGetValue(deviceId, out var entries)
            && entries.Decisions.TryGetValue(scanId, out var decision)
            ? decision
            : null;
    }

    /// <summary>Remembers the device's answer, evicting the device's oldest answers once it is
    /// over its cap. A RE-record - the disk ledger replaying its history - adds nothing to the
    /// order: the scan is already there, under its earlier position, and letting it join again
    /// would survive eviction once per record that ever recorded it.</summary>
    public void Record(string deviceId, Guid scanId, ScanDecision decision)
    {
        if (!_devices.TryGetValue(deviceId, out var entries))
        {
            entries = new DeviceEntries();
            _devices[deviceId] = entries;
        }

        // Only a first record joins the order; a repeat just replaces the decision where it sits.
        var isNew = !entries.Decisions.ContainsKey(scanId);
        entries.Decisions[scanId] = decision;
        if (!isNew) return;

        entries.Order.Add(scanId);
        // Eviction walks from Head, so the oldest live scan goes first; with a cap of 2, recording
        // A, B, C evicts A.
        while (entries.Decisions.Count > CapacityPerDevice)
        {
            entries.Decisions.Remove(entries.Order[entries.Head]);
            entries.Head++;
        }

        // Evicted entries stay in the list until the dead head is worth discarding, so eviction
        // is O(1) and the list does not grow with the total number of scans the device has seen.
        if (entries.Head > 1024 && entries.Head * 2 > entries.Order.Count)
        {
            entries.Order.RemoveRange(0, entries.Head);
            entries.Head = 0;
        }
    }

    /// <summary>Forgets a device: it has let go of its pairing.</summary>
    public void RemoveDevice(string deviceId) => _devices.Remove(deviceId);

    /// <summary>Every remembered answer, devices in id order and each device's in arrival order -
    /// a stable order, so writing the ledger down twice writes the same file.</summary>
    public IEnumerable<(string DeviceId, Guid ScanId, ScanDecision Decision)> AllEntries()
    {
        // Ordinal ordering fixes the device order, since dictionary enumeration order is not
        // guaranteed.
        foreach (var (deviceId, entries) in _devices.OrderBy(pair => pair.Key, StringComparer.Ordinal))
        {
            for (var i = entries.Head; i < entries.Order.Count; i++)
            {
                var scanId = entries.Order[i];
                // Entries at or after Head are all still in the dictionary, so this check is a
                // guard rather than a filter.
                if (entries.Decisions.TryGetValue(scanId, out var decision))
                    yield return (deviceId, scanId, decision);
            }
        }
    }

    /// <summary>How many scans a device still has an answer for.</summary>
    public int Count(string deviceId) => _devices.TryGetValue(deviceId, out var entries) ? entries.Decisions.Count : 0;

    private sealed class DeviceEntries
    {
        public Dictionary<Guid, ScanDecision> Decisions { get; } = new();

        /// <summary>ScanIds in arrival order; entries before <see cref="Head"/> were evicted.</summary>
        public List<Guid> Order { get; } = new();

        public int Head { get; set; }
    }
}
