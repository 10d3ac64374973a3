namespace Evlebex.App.Demo;

/// <summary>What demo mode draws: one scenario for each state the overview can show.</summary>
public enum DemoScenario
{
    /// <summary>
    /// First, so it is the default: phones connected, a full log and today's totals.
    /// </summary>
    Running,
    NeedsPairing,
    Waiting,
    Paused,
    ReceiverError,
    NetworkBlocked
}
