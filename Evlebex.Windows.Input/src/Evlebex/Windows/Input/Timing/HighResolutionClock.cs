using System.Collections.Concurrent;
using Evlebex.Core.Pipeline;
using Microsoft.Win32.SafeHandles;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace Evlebex.Windows.Input.Timing;

/// <summary>
/// The platform clock for the pipeline.
///
/// Only waits shorter than 30 ms use a high-resolution waitable timer; longer
/// waits use ordinary task timers.
/// </summary>
public sealed class HighResolutionClock : IClock
{
    public static HighResolutionClock Instance { get; } = new();

    private const uint HighResolution = 0x2;
    private const uint TimerModifyState = 0x2;
    private const uint Synchronize = 0x0010_0000;
    private static readonly TimeSpan ShortDelay = TimeSpan.FromMilliseconds(30);
    private static readonly ConcurrentBag<PooledTimer> Pool = [];

    /// <summary>
    /// Only delays differ from the system clock; time readings pass straight through.
    /// </summary>
    public TimeSpan Now => SystemClock.Instance.Now;
    public DateTimeOffset UtcNow => SystemClock.Instance.UtcNow;
    public TimeZoneInfo TimeZone => SystemClock.Instance.TimeZone;

    /// <summary>
    /// A canceled token wins over a zero or negative delay. Otherwise a non-positive delay
    /// completes at once.
    /// </summary>
    public Task DelayAsync(TimeSpan delay, CancellationToken cancellationToken)
    {
        if (cancellationToken.IsCancellationRequested) return Task.FromCanceled(cancellationToken);
        if (delay <= TimeSpan.Zero) return Task.CompletedTask;

        // Waits of 30 ms and up go to Task.Delay. Shorter ones block a pool thread on a
        // high-resolution timer.
        if (delay >= ShortDelay)
            return Task.Delay(delay, cancellationToken);

        return Task.Run(() => WaitShort(delay, cancellationToken), cancellationToken);
    }

    private static void WaitShort(TimeSpan delay, CancellationToken cancellationToken)
    {
        // Rent returns null when no timer could be created. The wait then falls back to
        // Task.Delay, as it does when arming fails.
        var timer = Rent();
        if (timer == null)
        {
            Task.Delay(delay, cancellationToken).GetAwaiter().GetResult();
            return;
        }

        try
        {
            if (!timer.Start(delay))
            {
                Task.Delay(delay, cancellationToken).GetAwaiter().GetResult();
                return;
            }

            if (!WaitOrCancel(timer, cancellationToken))
            {
                // The timer is auto-reset, so polling it after disarming clears any signal that
                // landed before the cancel, and the timer does not return to the pool already set.
                timer.Disarm();
                cancellationToken.ThrowIfCancellationRequested();
            }
        }
        finally
        {
            // The timer goes back to the pool on every path, canceled ones included.
            Pool.Add(timer);
        }
    }

    private static bool WaitOrCancel(PooledTimer timer, CancellationToken cancellationToken)
    {
        if (!cancellationToken.CanBeCanceled)
        {
            timer.Wait.WaitOne();
            return true;
        }

        try
        {
            // If the token's source was disposed, reading its WaitHandle throws. The wait then
            // runs to the timer as if it could not be canceled.
            return WaitHandle.WaitAny([timer.Wait, cancellationToken.WaitHandle]) == 0;
        }
        catch (ObjectDisposedException)
        {
            timer.Wait.WaitOne();
            return true;
        }
    }

    private static PooledTimer? Rent() => Pool.TryTake(out var timer) ? timer : PooledTimer.Create();

    private sealed class PooledTimer
    {
        private readonly SafeWaitHandle _handle;

        private PooledTimer(SafeWaitHandle handle)
        {
            _handle = handle;
            Wait = new TimerWaitHandle(handle);
        }

        public WaitHandle Wait { get; }

        public static unsafe PooledTimer? Create()
        {
            // The access mask allows setting the timer and waiting on it. Without the manual-reset
            // flag the timer is auto-reset.
            var handle = PInvoke.CreateWaitableTimerEx(
                null, default, HighResolution, TimerModifyState | Synchronize);
            return handle.IsNull ? null : new PooledTimer(new SafeWaitHandle((nint)handle.Value, ownsHandle: true));
        }

        public unsafe bool Start(TimeSpan delay)
        {
            // A negative value is a relative wait in 100 ns units.
            long due = -delay.Ticks;
            // For 5 ms, Ticks is 50,000, so due is -50,000.
            return PInvoke.SetWaitableTimer(new HANDLE(_handle.DangerousGetHandle()), &due, 0, null, null, false);
        }

        public void Disarm()
        {
            PInvoke.CancelWaitableTimer(new HANDLE(_handle.DangerousGetHandle()));
            Wait.WaitOne(0);
        }
    }

    private sealed class TimerWaitHandle : WaitHandle
    {
        public TimerWaitHandle(SafeWaitHandle timer) => SafeWaitHandle = timer;
    }
}
