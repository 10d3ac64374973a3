using Evlebex.AppModel.Platform;

namespace Evlebex.Windows.Host.Adapters;

/// <summary>
/// Window messages arrive on the process's own loop, so the host pumps them here and the
/// model never sees Win32.
/// </summary>
internal sealed class SystemEventsRelay : ISystemEvents
{
    public event Action? SessionEnding;

    public event Action? Resumed;

    public event Action? TimeChanged;

    /// <summary>
    /// Handlers run synchronously on the calling thread, which is the host's message loop. A
    /// throwing handler propagates to the pump.
    /// </summary>
    public void RaiseSessionEnding() => SessionEnding?.Invoke();

    public void RaiseResumed() => Resumed?.Invoke();

    public void RaiseTimeChanged() => TimeChanged?.Invoke();
}
