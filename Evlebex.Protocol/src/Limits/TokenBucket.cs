namespace Evlebex.Protocol.Limits;

/// <summary>
/// Token bucket limiting how often an answer may be sent.
/// </summary>
public sealed class TokenBucket
{
    private readonly object _gate = new();
    private readonly TimeProvider _time;
    private double _tokens;
    private long _updatedAt;

    public TokenBucket(int burst, TimeProvider timeProvider = null)
    {
        _time = timeProvider ?? TimeProvider.System;
        // Starts full, so a burst is answered at once.
        _tokens = Math.Max(1, burst);
        _updatedAt = _time.GetTimestamp();
    }

    /// <summary>Takes one token, refilling at the given rate up to `burst`. Returns null when the information may be sent, otherwise how long until a token arrives.</summary>
    public TimeSpan? Take(int burst, double refillPerSecond)
    {
        // A non-positive rate disables limiting and always allows.
        if (refillPerSecond <= 0) return null;
        lock (_gate)
        {
            var now = _time.GetTimestamp();
            var cap = Math.Max(1, burst);
            // Elapsed time adds tokens at the given rate, capped at burst; 0.5 s at 2 per second
            // adds one token.
            _tokens = Math.Min(cap, _tokens + _time.GetElapsedTime(_updatedAt, now).TotalSeconds * refillPerSecond);
            _updatedAt = now;
            if (_tokens >= 1) { _tokens -= 1; return null; }
            // Example: 0.25 tokens at 2 per second means 0.375 s until a whole token.
            return TimeSpan.FromSeconds((1 - _tokens) / refillPerSecond);
        }
    }
}
