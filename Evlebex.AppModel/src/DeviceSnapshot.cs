using Evlebex.Protocol.Records;

namespace Evlebex.AppModel;

/// <summary>A trusted mobile device as the app lists it — public data only, never key material.</summary>
public sealed record DeviceSnapshot(
    string Id,
    string Name,
    bool Enabled,
    DateTimeOffset PairedAt,
    DateTimeOffset? LastSeenAt,
    string Platform,
    string AppVersion)
{
    /// <summary>The first four characters of the device id, or the whole id when it is shorter.</summary>
    public string ShortId => Id.Length > 4 ? Id[..4] : Id;

    /// <summary>
    /// Copies only the listed public fields from the trusted device, so nothing else on it, such as
    /// key material, reaches the snapshot.
    /// </summary>
    public static DeviceSnapshot From(TrustedDevice device) => new(
        device.Id, device.Name, device.Enabled, device.PairedAt, device.LastSeenAt,
        device.Platform, device.AppVersion);
}

/// <summary>A device id and the host it is connected from.</summary>
public sealed record ConnectedHost(string DeviceId, string Host);
