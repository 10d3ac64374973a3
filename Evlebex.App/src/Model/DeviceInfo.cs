using Evlebex.Protocol.Records;

namespace Evlebex.App.Model;

/// <summary>
/// One paired device as the administration window shows it.
/// </summary>
/// <remarks>
/// Connected state is not stored with the device: <see cref="From" /> sets it when a host is known
/// for the device.
/// </remarks>
public sealed record DeviceInfo(
    string Id,
    string Name,
    bool IsConnected,
    bool Enabled,
    DateTimeOffset PairedAt,
    DateTimeOffset? LastSeenAt = null,
    string? Platform = null,
    string? AppVersion = null,
    string? Host = null)
{
    /// <summary>
    /// The first four characters of <see cref="Id" />.
    /// </summary>
    public string ShortId => Id.Length > 4 ? Id[..4] : Id;

    /// <summary>
    /// IsConnected is true exactly when a host is passed; the stored device carries no connected
    /// flag.
    /// </summary>
    public static DeviceInfo From(TrustedDevice device, string? host = null)
    {
        ArgumentNullException.ThrowIfNull(device);

        // A null host means disconnected, and Host stays null with it.
        return new(device.Id, device.Name, host is not null, device.Enabled, device.PairedAt, device.LastSeenAt, device.Platform, device.AppVersion, host);
    }
}
