namespace Evlebex.Protocol.Receiver;

using Evlebex.Protocol.Records;

// Events the desktop app consumes to update the window and drive the tray
// icon.
public abstract record ReceiverEvent
{
  /// <summary>
  /// The private protected constructor keeps the set of event kinds closed to this assembly, so a
  /// switch over the nested records can be exhaustive.
  /// </summary>
  private protected ReceiverEvent()
  {
  }

  public sealed record Listening(ushort Port):ReceiverEvent;

  public sealed record Stopped(string Reason):ReceiverEvent;

  public sealed record DeviceConnected(TrustedDevice Device, string Host):ReceiverEvent;

  public sealed record DeviceDisconnected(TrustedDevice Device):ReceiverEvent;

  // The refused handshake used the pairing code, which is now rotated, and
  // the client must scan the QR code again.
  public sealed record PairingCodeUsed():ReceiverEvent;

  public sealed record Paired(TrustedDevice Device):ReceiverEvent;

  public sealed record PairingDeclined(string DeviceName):ReceiverEvent;

  /// <summary>
  /// Refused events are droppable under backlog unless the reason is exactly "pairing could not be
  /// saved".
  /// </summary>
  public sealed record Refused(string Host, string Reason):ReceiverEvent;

  /// <summary>
  /// Diagnostic is also how the queue reports how many droppable events it discarded.
  /// </summary>
  public sealed record Diagnostic(string Message):ReceiverEvent;
}
