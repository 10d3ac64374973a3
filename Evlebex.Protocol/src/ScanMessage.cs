/*
 * Carries one scanned item over the link as a "scan" message.
 */
using Evlebex.Protocol.Wire;

namespace Evlebex.Protocol;

/// <summary>
/// The codec writes the item as a nested "item" object.
/// </summary>
public sealed record ScanMessage(ScanItem Item)
    : WireMessage;
