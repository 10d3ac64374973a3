/*
 * Abstracts two power calls behind an interface and names execution-state flags; OR-ing
 * ES_CONTINUOUS with ES_SYSTEM_REQUIRED keeps the system awake until the state is reset.
 */
using System.Runtime.CompilerServices;
using Windows.Win32.System.Power;

namespace Evlebex.Windows.Platform.Power;

internal interface IPowerRequests
{
    uint SetExecutionState(uint state);
    bool SetThrottlingOptOut(bool optOut);
}

internal static class PowerState
{
    public const uint Continuous = (uint)EXECUTION_STATE.ES_CONTINUOUS;
    public const uint SystemRequired = (uint)EXECUTION_STATE.ES_SYSTEM_REQUIRED;
    public const uint ContinuousSystemRequired = Continuous | SystemRequired;
}
