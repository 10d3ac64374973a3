using Evlebex.AppModel.Platform;
using Evlebex.Windows.Platform.Power;

namespace Evlebex.Windows.Host.Adapters;

/// <summary>
/// Scanning asks that the machine stay awake while scans are flowing. KeepAwake holds a
/// single request, withdrawn when the newest activity ends.
/// </summary>
internal sealed class PowerRequestsAdapter : IPowerRequests
{
    private KeepAwake _keepAwake;
    private long _newest;

    public PowerRequestsAdapter(KeepAwake keepAwake)
    {
        _keepAwake = keepAwake;
    }

    /// <summary>
    /// The reason is not passed on. Each Begin overwrites the single request, so the latest
    /// caller's preventSystemSleep setting wins.
    /// </summary>
    public IDisposable Begin(bool preventSystemSleep, string reason)
    {
        _keepAwake.Update(true, preventSystemSleep);
        // Activities are numbered 1, 2, 3 and so on. The request is updated before the number is
        // taken.
        return new Activity(this, Interlocked.Increment(ref _newest));
    }

    private void End(long activity)
    {
        // Only the newest activity withdraws the request; an older one finishing late must
        // not reset a request a later activity has set.
        if (Interlocked.Read(ref _newest) == activity)
        {
            _keepAwake.Update(false, false);
        }
    }

    private sealed class Activity : IDisposable
    {
        private PowerRequestsAdapter? _owner;
        private readonly long _number;
        private int _ended;

        public Activity(PowerRequestsAdapter owner, long number)
        {
            _owner = owner;
            _number = number;
        }

        public void Dispose()
        {
            // Safe to call more than once.
            if (Interlocked.Exchange(ref _ended, 1) == 0)
            {
                _owner!.End(_number);
            }
        }
    }
}
