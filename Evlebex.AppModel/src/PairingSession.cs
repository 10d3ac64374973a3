using System.Globalization;
using Evlebex.Core.Collections;

namespace Evlebex.AppModel;

/// <summary>The pairing flow as the phase cards draw it — current phase, what to show, what is
/// reachable. Nothing here is a widget: it is plain facts about the session.</summary>
public sealed record PairingSession(
    Guid Id,
    PairingPhase Phase = PairingPhase.Preparing,
    string? Link = null,
    DateTimeOffset? ExpiresAt = null,
    EquatableArray<string> Hosts = default,
    ushort Port = 0,
    string? PairedDeviceName = null)
{
    /// <summary>True once the device is paired.</summary>
    public bool IsFinished => Phase == PairingPhase.Paired;

    /// <summary>True in the phases that need the receiver.</summary>
    public bool NeedsReceiver => PairingPhases.NeedsReceiver(Phase);

    /// <summary>True only while the code is up and a link exists to copy.</summary>
    public bool CanCopyLink => Phase == PairingPhase.ShowingCode && Link is not null;

    /// <summary>True while the code is up, while bring-up is under way, or after it failed.</summary>
    public bool CanRegenerate => Phase is PairingPhase.ShowingCode or PairingPhase.Preparing
        or PairingPhase.Failed;

    /// <summary>
    /// Replaces the generated member list so ToString shows only the id and phase, leaving out the
    /// link, hosts and paired device name.
    /// </summary>
    private bool PrintMembers(System.Text.StringBuilder builder)
    {
        // Invariant culture keeps the text the same regardless of the user's locale.
        builder.Append(CultureInfo.InvariantCulture, $"Id = {Id}, Phase = {Phase}");
        return true;
    }
}
