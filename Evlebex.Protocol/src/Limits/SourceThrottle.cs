using System.Collections.Concurrent;

namespace Evlebex.Protocol.Limits;

/// <summary>
/// Failure history per source, shared by a subsystem's connections. The window's opening time is
/// remembered, so a source that keeps failing stays refused until the whole window has passed from
/// when it started. Bounded in size — a flood of failures from distinct sources cannot grow it
/// without limit.
/// </summary>
public sealed class SourceThrottle
{
    /// <summary>
    /// Once full, the oldest-opened source is dropped to make room.
    /// </summary>
    public const int DefaultCapacity = 16384;

    private readonly TimeProvider _time;
    private readonly int _capacity;
    private readonly object _gate = new();
    // The window opens when a source's history is first created and is not extended by repeated
    // failures or refusal checks.
    private readonly Dictionary<string, (long OpenedAt, int Failures)> _windows = new();
    /// <summary>
    /// Sources in the order their windows opened, so the oldest window is always at the head.
    /// </summary>
    private readonly Queue<string> _order = new();

    public SourceThrottle(TimeProvider timeProvider = null, int capacity = DefaultCapacity)
    {
        _time = timeProvider ?? TimeProvider.System;
        _capacity = Math.Max(1, capacity);
    }

    internal int TrackedCount { get { lock (_gate) return _windows.Count; } }

    public void RecordFailure(string source, TimeSpan window)
    {
        ArgumentNullException.ThrowIfNull(source);
        lock (_gate)
        {
            var now = _time.GetTimestamp();
            // Only windows at the head are examined, so expiry stops at the first live one; the
            // window argument of this call applies to all sources.
            ForgetExpired(now, window);
            if (_windows.TryGetValue(source, out var current))
            {
                // Keeps the original opening time; only the count grows.
                _windows[source] = (current.OpenedAt, current.Failures + 1);
                return;
            }
            while (_windows.Count >= _capacity && _order.TryDequeue(out var oldest)) _windows.Remove(oldest);
            _windows[source] = (now, 1);
            _order.Enqueue(source);
        }
    }

    public bool IsRefused(string source, TimeSpan window, int limit)
    {
        ArgumentNullException.ThrowIfNull(source);
        lock (_gate)
        {
            if (!_windows.TryGetValue(source, out var entry)) return false;
            // Example: limit 3 and a 60 s window; three failures by 10 s refuse the source until
            // 60 s from its first failure.
            return _time.GetElapsedTime(entry.OpenedAt, _time.GetTimestamp()) < window && entry.Failures >= limit;
        }
    }

    private void ForgetExpired(long now, TimeSpan window)
    {
        while (_order.TryPeek(out var oldest) && _time.GetElapsedTime(_windows[oldest].OpenedAt, now) >= window)
        {
            _order.Dequeue();
            _windows.Remove(oldest);
        }
    }
}
