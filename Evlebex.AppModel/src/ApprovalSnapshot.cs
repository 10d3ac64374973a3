using System.Globalization;
using Evlebex.Protocol.Receiver;

namespace Evlebex.AppModel;

/// <summary>A pending pairing approval: the requesting device, the code typed so far, the
/// number of wrong attempts and the deadline for answering.</summary>
public sealed record ApprovalSnapshot(
    Guid Id,
    string DeviceName,
    string DeviceId,
    string Host,
    string Platform,
    string AppVersion,
    bool DuplicateName,
    string TypedCode,
    int WrongAttempts,
    DateTimeOffset Deadline)
{
    /// <summary>The device's short grouping id for the card and the matching line.</summary>
    public string ShortId => DeviceId.Length > 4 ? DeviceId[..4] : DeviceId;

    /// <summary>Attempts remaining out of three — never negative.</summary>
    public int AttemptsLeft => Math.Max(0, ApprovalCodeEntry.MaxWrongAttempts - WrongAttempts);

    /// <summary>Whether the typed code matches; set by whoever builds the snapshot.</summary>
    public bool CodeMatches { get; init; }

    /// <summary>
    /// Replaces the record's generated member list, so ToString prints only ids, the wrong-attempt
    /// count and the match flag, never the typed code or device name.
    /// </summary>
    private bool PrintMembers(System.Text.StringBuilder builder)
    {
        // Invariant culture keeps the Guid and counts formatted the same on every machine locale.
        builder.Append(CultureInfo.InvariantCulture,
            $"Id = {Id}, DeviceId = {DeviceId}, WrongAttempts = {WrongAttempts}, CodeMatches = {CodeMatches}");
        // Returning true tells the generated ToString that members were written.
        return true;
    }
}
