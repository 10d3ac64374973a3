using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using Evlebex.Core.Pipeline;

namespace Evlebex.Core.RateLimit;

/// <summary>
/// Per-device <see cref="TokenBucket"/>s for the scan pipeline. Backpressure is
/// token based: when a device's bucket is empty, <see cref="WaitForTokenAsync"/> delays until the
/// next token exists.
/// </summary>
public sealed class DeviceRateLimiter
{
    /// <summary>Default bucket capacity.</summary>
    public const int DefaultBurst = 20;

    /// <summary>Tokens regained per second — 300 sustained scans/min.</summary>
    public const double DefaultRefillPerSecond = 5.0;

    private readonly object _lock = new();
    /// <summary>
    /// Device ids are compared ordinally, so ids differing only in case get separate buckets.
    /// </summary>
    private readonly Dictionary<string, TokenBucket> _buckets = new(StringComparer.Ordinal);
    private readonly IClock _clock;
    private int _burst;
    private double _refillPerSecond;

    public DeviceRateLimiter(
        IClock clock,
        int burst = DefaultBurst,
        double refillPerSecond = DefaultRefillPerSecond)
    {
        _clock = clock;
        _burst = burst;
        _refillPerSecond = refillPerSecond;
    }

    /// <summary>
    /// Applies new rate settings. They take effect for existing buckets on their next take.
    /// </summary>
    public void Configure(int burst, double refillPerSecond)
    {
        lock (_lock)
        {
            _burst = burst;
            _refillPerSecond = refillPerSecond;
        }
    }

    /// <summary>
    /// Try to spend one token for <paramref name="deviceId"/> (creating its bucket on first use).
    /// Returns the wait needed when the bucket is empty, or null if a token was taken.
    /// </summary>
    public TimeSpan? TakeToken(string deviceId)
    {
        lock (_lock)
        {
            var now = _clock.Now;
            // Looking up and inserting through one ref avoids a second dictionary lookup; the lock
            // keeps the add and the write together.
            ref var bucket = ref CollectionsMarshal.GetValueRefOrAddDefault(_buckets, deviceId, out var exists);
            if (!exists)
            {
                // A new device starts with a full bucket, so its first burst passes without
                // waiting.
                bucket = new TokenBucket(_burst, now);
            }

            // Current settings are passed on every take, which is how a call to Configure reaches
            // existing buckets.
            return bucket!.Take(_burst, _refillPerSecond, now);
        }
    }

    /// <summary>
    /// Waits until a token is available for <paramref name="deviceId"/>, looping across tokens.
    /// Returns false if cancelled while waiting.
    /// </summary>
    public async Task<bool> WaitForTokenAsync(string deviceId, CancellationToken cancellationToken)
    {
        while (true)
        {
            // After a delay the token is taken again, since another caller for the same device may
            // have spent it meanwhile.
            var wait = TakeToken(deviceId);
            if (wait is null)
            {
                return true;
            }

            try
            {
                await _clock.DelayAsync(wait.Value, cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                return false;
            }
        }
    }
}
