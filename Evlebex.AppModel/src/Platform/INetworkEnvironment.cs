using System.Collections.Immutable;
using Evlebex.Protocol.Pairing;

namespace Evlebex.AppModel.Platform;

/// <summary>Answers questions about the environment without ever changing it (lib-desktop-model.md §8.3), on whatever thread the platform runs it on.</summary>
public interface INetworkEnvironment
{
    /// <summary>The computer's own name as it advertises itself (spec §12.2). Stable while the application runs.</summary>
    string GetComputerName();

    /// <summary>The addresses this computer can be reached at on a local network.</summary>
    /// <remarks>Carried addresses are always IPv4; a machine reachable only by IPv6 contributes none (spec §5, §12.2).</remarks>
    IReadOnlyList<InterfaceAddress> GetAddresses();

    /// <summary>Raised when the environment plausibly changed: a network came or went, an address changed, or the wake was an actual session change rather than an ignored wake.
    /// It may be delayed from the change itself; it never causes the underlying change, only a re-check. On the macOS thread.</summary>
    event Action? Changed;
}
