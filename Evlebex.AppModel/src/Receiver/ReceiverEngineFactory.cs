using Evlebex.Protocol.Ledger;
using Evlebex.Protocol.Receiver;
using Evlebex.Protocol.Records;

namespace Evlebex.AppModel.Receiver;

/// <summary>Builds a <see cref="Evlebex.AppModel.Receiver.IReceiverEngine" /> from the model's view of it (lib-desktop-model.md §8.8).</summary>
public delegate IReceiverEngine ReceiverEngineFactory(StaticIdentity identity, ReceiverConfiguration configuration, IScanLedger ledger, IReceiverHandlers handlers);
