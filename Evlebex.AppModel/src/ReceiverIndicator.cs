namespace Evlebex.AppModel;

/// <summary>The receiver's condition as an indicator shows it.</summary>
public enum ReceiverIndicator
{
    /// <summary>
    /// Running is the default value, so an unset indicator reads as Running.
    /// </summary>
    Running,
    RunningBlocked,
    Starting,
    Error,
    Off
}
