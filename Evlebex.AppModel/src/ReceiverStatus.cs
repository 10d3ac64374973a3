namespace Evlebex.AppModel;

/// <summary>What the computer receiver is doing about phones, and on which port.</summary>
public readonly record struct ReceiverStatus(ReceiverState State, ushort Port = 0)
{
    /// <summary>The port number only means something while listening.</summary>
    public static ReceiverStatus Listening(ushort port) => new(ReceiverState.Listening, port);

    /// <summary>
    /// True only in the listening state; the port is not checked, so a listening status built with
    /// port 0 still counts.
    /// </summary>
    public bool IsListening => State == ReceiverState.Listening;

    /// <summary>
    /// The shared non-listening statuses keep the default port 0.
    /// </summary>
    public static ReceiverStatus Stopped { get; } = new(ReceiverState.Stopped);
    public static ReceiverStatus Starting { get; } = new(ReceiverState.Starting);
    public static ReceiverStatus Failed { get; } = new(ReceiverState.Failed);
}
