using Evlebex.Protocol.Receiver;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Wire;

namespace Evlebex.AppModel.Receiver;

/// <summary>The seam between the wire server and the controller — it speaks wire types, the
/// controller speaks app-model types, and this file is the only place that knows both.</summary>
internal sealed class ReceiverHandlers : IReceiverHandlers
{
    /// <summary>
    /// Set once in the constructor; every callback forwards to this controller.
    /// </summary>
    private ReceiverController _controller;

    public ReceiverHandlers(ReceiverController controller)
    {
        _controller = controller;
    }

    /// <summary>
    /// Receives the raw public key from the wire and passes it straight on; the lookup and its miss
    /// result belong to the controller.
    /// </summary>
    public TrustedDevice? FindDevice(ReadOnlySpan<byte> publicKey)
    {
        return _controller.FindDevice(publicKey);
    }

    /// <summary>
    /// The returned task completes only when the controller decides, so the server's pairing waits
    /// on it; the token lets the server cancel that wait.
    /// </summary>
    public Task<bool> ApprovePairingAsync(PairingRequest request, CancellationToken cancellationToken)
    {
        return _controller.ApproveAsync(request, cancellationToken);
    }

    public void DidPair(TrustedDevice device)
    {
        _controller.DidPair(device);
    }

    /// <summary>
    /// Converts the wire item and device to app types, awaits the controller, and converts the
    /// decision back. ConfigureAwait(false) keeps the continuation off the caller's context.
    /// </summary>
    public async Task<ScanDecision> HandleScanAsync(ScanItem item, TrustedDevice device, CancellationToken cancellationToken)
    {
        return WireMapping.ToWire(await _controller.HandleScanAsync(WireMapping.ToCore(item), WireMapping.ToCore(device), cancellationToken).ConfigureAwait(false));
    }

    /// <summary>
    /// Answers synchronously, so the controller must be able to report state for a device without
    /// waiting.
    /// </summary>
    public ComputerState CurrentState(TrustedDevice device)
    {
        return WireMapping.ToWire(_controller.ComputerStateFor(device));
    }

    public void OnEvent(ReceiverEvent receiverEvent)
    {
        _controller.OnReceiverEvent(receiverEvent);
    }
}
