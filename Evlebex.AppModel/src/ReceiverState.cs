namespace Evlebex.AppModel;

/// <summary>The receiver's lifecycle.</summary>
public enum ReceiverState
{
    /// <summary>
    /// Stopped is the default value, so a receiver not yet started reads as Stopped.
    /// </summary>
    Stopped,
    Starting,
    Listening,
    Failed
}
