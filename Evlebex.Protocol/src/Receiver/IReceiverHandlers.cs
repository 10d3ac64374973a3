using Evlebex.Protocol.Records;
using Evlebex.Protocol.Wire;

namespace Evlebex.Protocol.Receiver;

/// <summary>
/// What the Receiver's sessions need from the rest of the application, kept
/// behind an interface so the Protocol stays free of user-interface code.
/// These run on session tasks and may apply a decision to application state,
/// so implementations must not block; approval is asynchronous because the
/// person is the one answering (Receiver serving specification 8.1, 8.4).
/// </summary>
public interface IReceiverHandlers
{
    /// <summary>The trusted device with this key, or <c>null</c> (2.2.6).</summary>
    TrustedDevice? FindDevice(ReadOnlySpan<byte> publicKey);

    /// <summary>Whether the person accepted this pairing. Refusal becomes 2.4 Bye declined (15); shutdown cancels the wait.</summary>
    Task<bool> ApprovePairingAsync(PairingRequest request, CancellationToken cancellationToken);

    /// <summary>Told once a pairing or resumption is established.</summary>
    void DidPair(TrustedDevice device);

    /// <summary>What the computer did with a scan; the decision becomes the Sender's ack and confirmation, and an item not Delivered is not recorded.</summary>
    Task<ScanDecision> HandleScanAsync(ScanItem item, TrustedDevice device, CancellationToken cancellationToken);

    /// <summary>The current state, gathered with the rest of the application (8.3.1).</summary>
    ComputerState CurrentState(TrustedDevice device);

    /// <summary>A message for the interface and the log; never affects the sessions.</summary>
    void OnEvent(ReceiverEvent receiverEvent);
}

/// <summary>What became of a byte stream the listener opened.</summary>
internal enum SessionOutcome
{
    /// <summary>
    /// Registered means the session joined the Receiver; Refused means a refusal was sent; Gone
    /// means the stream ended before either.
    /// </summary>
    Registered,
    Refused,
    Gone,
}
