using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;

namespace Evlebex.App.Model;

/// <summary>
/// The state the window reads to decide which warnings and overview to show.
/// </summary>
public sealed record AppStatus
{
    /// <summary>
    /// When true, the overview shows the receiver error ahead of every other state.
    /// </summary>
    public bool ReceiverFailed { get; init; }

    public bool NetworkBlocked { get; init; }

    public InputMethodInfo InputMethod { get; init; } = InputMethodInfo.Unknown;

    public FirewallState Firewall { get; init; }

    public NetworkStatus Network { get; init; } = new();

    /// <summary>
    /// Starts true, so a status that never checked the hotkey raises no warning.
    /// </summary>
    public bool HotkeyAvailable { get; init; } = true;

    public CsvWriteResult CsvWrite { get; init; }
}
