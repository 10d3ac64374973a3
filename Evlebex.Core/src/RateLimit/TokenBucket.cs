namespace Evlebex.Core.RateLimit;

/// <summary>
/// A refill-on-demand token bucket. <see cref="Take"/> spends one token when available and
/// otherwise reports how long until the next one exists. Not thread-safe —
/// <c>DeviceRateLimiter</c> serializes access under its own lock.
/// </summary>
public sealed class TokenBucket
{
    private double _tokens;
    private TimeSpan _updatedAt;

    /// <param name="burst">Maximum tokens — also the starting fill.</param>
    /// <param name="now">Timestamp on the same time base <see cref="Take"/> will be given —
    /// <c>IClock.Now</c> in the app; any consistent monotonic scale works for tests.</param>
    public TokenBucket(int burst, TimeSpan now)
    {
        // Capacity is at least one, so a burst of zero or less still lets one scan through.
        _tokens = Math.Max(1, burst);
        _updatedAt = now;
    }

    /// <summary>
    /// Tries to spend one token at time <paramref name="now"/>.
    /// Returns null on success; otherwise how long until the next token accrues. A non-positive
    /// refill rate fails open (allows).
    /// </summary>
    public TimeSpan? Take(int burst, double refillPerSecond, TimeSpan now)
    {
        if (refillPerSecond <= 0)
        {
            return null; // Fail open on invalid config.
        }

        var capacity = Math.Max(1, burst);
        var elapsed = (now - _updatedAt).TotalSeconds;
        // Refill is capped at capacity; e.g. 2.5 tokens, 0.4 s elapsed at 5 per second gives 4.5,
        // and a long idle gap never exceeds burst.
        _tokens = Math.Min(capacity, _tokens + (elapsed * refillPerSecond));
        // The timestamp moves forward even on failure, so accrued fractions stay in the token
        // count and are not counted twice.
        _updatedAt = now;

        if (_tokens >= 1)
        {
            _tokens -= 1;
            return null;
        }

        // The wait covers only the missing fraction; e.g. 0.4 tokens at 5 per second waits (1 -
        // 0.4) / 5 = 0.12 s.
        return TimeSpan.FromSeconds((1 - _tokens) / refillPerSecond);
    }
}
