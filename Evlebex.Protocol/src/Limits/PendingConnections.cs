namespace Evlebex.Protocol.Limits;

/// <summary>
/// The responder's not-yet-authenticated inbound connections, bounded per source and in total.
/// When a limit is reached, the longest-waiting connection that is not at the approval dialog is
/// evicted first, so one source cannot occupy every slot.
/// </summary>
public sealed class PendingConnections<T> where T : class
{
    private readonly object _gate = new();
    private readonly List<Entry> _entries = new();

    public int Count { get { lock (_gate) return _entries.Count; } }

    /// <summary>
    /// Admits a connection, returning the pending ones to evict — close them OUTSIDE this lock. A
    /// connection from a source already at its limit takes that source's own oldest entry, not the
    /// first of another source, so one address exhausts its own allowance and no one else's.
    /// </summary>
    public IReadOnlyList<T> Admit(T connection, string source, int maxPerSource, int maxTotal)
    {
        ArgumentNullException.ThrowIfNull(connection);
        ArgumentNullException.ThrowIfNull(source);
        var evict = new List<T>();
        lock (_gate)
        {
            // Limits below one are treated as one, so the new connection always fits.
            var sourceLimit = Math.Max(1, maxPerSource);
            // Evicting within the source first means a flood from one address displaces only its
            // own entries.
            while (_entries.Count(entry => entry.Source == source) >= sourceLimit)
            {
                var oldest = Candidate(_entries.Where(entry => entry.Source == source));
                // Candidate returns null only for an empty list, which the count condition already
                // excludes.
                if (oldest is null) break;
                evict.Add(oldest.Connection);
                _entries.Remove(oldest);
            }
            var limit = Math.Max(1, maxTotal);
            // Runs after the per-source pass, so the total limit may evict other sources' entries
            // too.
            while (_entries.Count >= limit)
            {
                var oldest = Candidate(_entries);
                if (oldest is null) break;
                evict.Add(oldest.Connection);
                _entries.Remove(oldest);
            }
            // Entries are appended, so list order is arrival order and "first" means oldest.
            _entries.Add(new Entry(connection, source));
        }
        return evict;
    }

    /// <summary>The connection sits at the approval dialog — it is evicted only after those that are not.</summary>
    public void MarkInApproval(T connection)
    {
        lock (_gate)
        {
            // Matches by reference, not by Equals.
            var entry = _entries.Find(entry => ReferenceEquals(entry.Connection, connection));
            if (entry is not null) entry.InApproval = true;
        }
    }

    /// <summary>Removes the connection if it is still pending — true when this call removed it, false when it was already evicted.</summary>
    public bool Remove(T connection)
    {
        lock (_gate) return _entries.RemoveAll(entry => ReferenceEquals(entry.Connection, connection)) > 0;
    }

    public IReadOnlyList<T> Clear()
    {
        lock (_gate)
        {
            // The caller receives every connection and must close them outside the lock.
            var all = _entries.Select(entry => entry.Connection).ToList();
            _entries.Clear();
            return all;
        }
    }

    private static Entry Candidate(IEnumerable<Entry> entries)
    {
        var list = entries.ToList();
        // Prefers the oldest entry not at the approval dialog, and falls back to the oldest
        // overall.
        return list.FirstOrDefault(entry => !entry.InApproval) ?? list.FirstOrDefault();
    }

    private sealed class Entry(T connection, string source)
    {
        public T Connection { get; } = connection;
        public string Source { get; } = source;
        public bool InApproval { get; set; }
    }
}
