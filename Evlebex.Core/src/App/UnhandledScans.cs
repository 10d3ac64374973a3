using System.Collections.Concurrent;

namespace Evlebex.Core.App;

/// <summary>Scans that could not be output yet, keyed by device and scan.</summary>
public sealed class UnhandledScans
{
    /// <summary>
    /// Used as a set; the byte value is ignored.
    /// </summary>
    private readonly ConcurrentDictionary<(string DeviceId, Guid ScanId), byte> _keys = new();

    /// <summary>
    /// Inserting the same pair twice keeps one record.
    /// </summary>
    public void Insert(string deviceId, Guid scanId) => _keys[(deviceId, scanId)] = 0;

    /// <summary>Consumes the record, so it is taken only once.</summary>
    public bool Take(string deviceId, Guid scanId) => _keys.TryRemove((deviceId, scanId), out _);

    /// <summary>
    /// Keys are snapshotted before removal, so concurrent inserts during the loop may survive.
    /// </summary>
    public void RemoveDevice(string deviceId)
    {
        foreach (var key in _keys.Keys.Where(key => key.DeviceId == deviceId))
        {
            _keys.TryRemove(key, out _);
        }
    }

    public int Count => _keys.Count;
}
