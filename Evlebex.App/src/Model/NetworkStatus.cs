namespace Evlebex.App.Model;

/// <summary>
/// What the Network page shows about the receiver and the addresses it can be reached at.
/// </summary>
public sealed record NetworkStatus
{
    public ReceiverState Receiver { get; init; }

    /// <summary>The port the receiver listens on; null while it is not listening.</summary>
    public ushort? Port { get; init; }

    public IReadOnlyList<string> Addresses { get; init; } = [];

    /// <summary>True when none of <see cref="Addresses"/> is on a local network.</summary>
    public bool OnlyNonLocalAddresses { get; init; }

    public string ServiceName { get; init; } = "";

    public string ComputerName { get; init; } = "";

    /// <summary>Whether the receiver is meant to be running now.</summary>
    public bool ReceiverShouldRun { get; init; }
}

/// <summary>The receiver's lifecycle, as the shell shows it.</summary>
public enum ReceiverState
{
    /// <summary>
    /// Stopped is the default value, so a receiver not yet started reads as Stopped.
    /// </summary>
    Stopped,
    Starting,
    Listening,
    Failed
}

/// <summary>Whether the firewall lets phones reach this computer, as the shell shows it.</summary>
public enum FirewallState
{
    /// <summary>Unknown is the default value, so a state not yet read shows no verdict.</summary>
    Unknown,
    Allowed,
    Blocked
}
