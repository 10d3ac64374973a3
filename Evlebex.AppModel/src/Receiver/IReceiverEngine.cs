using Evlebex.Protocol.Ledger;
using Evlebex.Protocol.Receiver;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Wire;

namespace Evlebex.AppModel.Receiver;

/// <summary>What the model needs from the receiver server (lib-receiver.md §2.2).</summary>
/// <remarks><para>Every member is called on the main thread (lib-desktop-model.md §5.3), so there is no locking of this type's own.</para>
/// <para>A seam of the asynchronous-model design (lib-receiver.md §3.2): the framework's settled answer is a narrow interface with exactly the members the model uses, because the production conformance attaches to a type the framework does not own.</para></remarks>
public interface IReceiverEngine : IAsyncDisposable
{
    /// <summary>True once listening has started and until it stops (lib-receiver.md §2.2).</summary>
    bool IsRunning { get; }

    /// <summary>Opens and starts listening asynchronously so the main thread is never blocked; returns the bound port (lib-receiver.md §4.3).</summary>
    Task<ushort> StartAsync(CancellationToken cancellationToken);

    /// <summary>Stops listening and closes every connection. Subsequent connections close immediately (lib-receiver.md §6.18).</summary>
    void Stop();

    /// <summary>Starts pairing and returns the advertisement (spec §2.2).</summary>
    /// <remarks><paramref name="hosts" /> need not be pre-validated; the receiver validates each and drops malformed ones (lib-receiver.md §6.11).</remarks>
    PairingOffer BeginPairing(IEnumerable<string> hosts);

    /// <summary>Cancels an open pairing without saving anything. No-op when pairing is not open (spec §2.2).</summary>
    void CancelPairing();

    /// <summary>Re-reads state and pushes it to the connections that need it (lib-receiver.md §3.6).</summary>
    void BroadcastState();

    /// <summary>Ends the connection of the device with that 32-byte key. No-op when it has none (lib-receiver.md §6.18).</summary>
    void Disconnect(ReadOnlySpan<byte> devicePublicKey, ByeReason reason);

    /// <summary>Installs a new configuration built from the current one (lib-receiver.md §9.2).</summary>
    /// <remarks>The delegate is called while the engine's lock is held, so it must not call back into the engine; building the new configuration was validated before this (errors live in <see cref="Protocol.Receiver.ReceiverConfiguration.Validate" />).
    /// Two concurrent callers may both compute a change from the same base and each install its own; making the call atomic is a round trip with no use, exactly as with renaming the local computer twice at once (spec §15.1: one administrator acts at a time).</remarks>
    void UpdateConfiguration(Func<ReceiverConfiguration, ReceiverConfiguration> change);
}
