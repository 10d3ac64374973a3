namespace Evlebex.Windows.Input.Keyboard;

/// <summary>
/// The path that puts synthetic input into the input stream.
/// </summary>
internal interface IInputSender
{
    /// <summary>
    /// The events go in one call, so no other input can fall between them.
    /// </summary>
    SendResult Send(ReadOnlySpan<InputEvent> events);
}
