using System.Collections.Concurrent;

namespace Evlebex.Protocol.Limits;

/// <summary>
/// Limits how often a PING is answered: a brief burst first, then a steady rate of a few answers
/// per heartbeat interval.
/// </summary>
public sealed class PingBudget
{
    private readonly TokenBucket _bucket;
    private readonly double _refillPerSecond;

    public PingBudget(TimeSpan heartbeatInterval, TimeProvider timeProvider = null)
    {
        _bucket = new TokenBucket(Burst, timeProvider);
        // Four answers per interval: with a 2-second heartbeat that is 2 tokens per second. The
        // floor of 0.001 s avoids dividing by zero.
        _refillPerSecond = RefillPerHeartbeatInterval / Math.Max(heartbeatInterval.TotalSeconds, 0.001);
    }

    /// <summary>
    /// Passing the same Burst keeps the cap equal to the starting fill.
    /// </summary>
    public bool AllowsPing() => _bucket.Take(Burst, _refillPerSecond) is null;

    private const int Burst = 5;
    private const double RefillPerHeartbeatInterval = 4;
}
