using System.Runtime.CompilerServices;

namespace Evlebex.Windows.Platform.Power;

internal interface IPowerRequests
{
    /// <summary>
    /// Returns the previous execution state flags, so the caller can restore them later.
    /// </summary>
    uint SetExecutionState(uint state);
    bool SetThrottlingOptOut(bool optOut);
}

internal static class PowerState
{
    /// <summary>
    /// Continuous keeps the request in force until replaced; without it SystemRequired only resets
    /// the idle timer once.
    /// </summary>
    public const uint Continuous = 0x80000000u;
    public const uint SystemRequired = 0x00000001u;
    public const uint ContinuousSystemRequired = Continuous | SystemRequired;
}
