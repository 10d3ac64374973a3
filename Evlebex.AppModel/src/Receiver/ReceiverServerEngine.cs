using Evlebex.Protocol.Ledger;
using Evlebex.Protocol.Receiver;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Wire;

namespace Evlebex.AppModel.Receiver;

/// <summary>The real engine: the production <see cref="ReceiverServer" />.</summary>
public sealed class ReceiverServerEngine : IReceiverEngine
{
    private readonly ReceiverServer _server;

    /// <summary>Wraps an existing, idle <see cref="ReceiverServer" />.</summary>
    public ReceiverServerEngine(ReceiverServer server)
    {
        // A null server would otherwise surface only at the first forwarded call, far from where
        // it was supplied.
        ArgumentNullException.ThrowIfNull(server);
        _server = server;
    }

    /// <summary>Builds the server and wraps it (lib-receiver.md §4).</summary>
    public static IReceiverEngine Create(StaticIdentity identity, ReceiverConfiguration configuration, IScanLedger ledger, IReceiverHandlers handlers)
    {
        // The engine owns the server it builds, so disposing the engine disposes that server.
        return new ReceiverServerEngine(new ReceiverServer(identity, configuration, ledger, handlers));
    }

    /// <inheritdoc />
    public bool IsRunning => _server.IsRunning;

    /// <summary>Blocks on socket setup, so it is moved off the caller's thread (lib-receiver.md §4.3).</summary>
    public Task<ushort> StartAsync(CancellationToken cancellationToken)
    {
        // The token is not passed to Task.Run, so cancelling never abandons a start that is
        // already binding; the caller's token is ignored here.
        return Task.Run(_server.Start, CancellationToken.None);
    }

    /// <inheritdoc />
    public void Stop()
    {
        _server.Stop();
    }

    /// <inheritdoc />
    public PairingOffer BeginPairing(IEnumerable<string> hosts)
    {
        return _server.BeginPairing(hosts);
    }

    /// <inheritdoc />
    public void CancelPairing()
    {
        _server.CancelPairing();
    }

    /// <inheritdoc />
    public void BroadcastState()
    {
        _server.BroadcastState();
    }

    /// <inheritdoc />
    public void Disconnect(ReadOnlySpan<byte> devicePublicKey, ByeReason reason)
    {
        // The key is a span, so it cannot be captured; it is passed straight through on the
        // caller's thread.
        _server.Disconnect(devicePublicKey, reason);
    }

    /// <inheritdoc />
    public void UpdateConfiguration(Func<ReceiverConfiguration, ReceiverConfiguration> change)
    {
        _server.UpdateConfiguration(change);
    }

    /// <inheritdoc />
    public ValueTask DisposeAsync()
    {
        return _server.DisposeAsync();
    }
}
