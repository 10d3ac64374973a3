namespace Evlebex.Protocol.Records;

/// <summary>
/// Where the Receiver keeps its trusted devices. Saving carries the whole
/// group; dates left unset are taken as now. An implementation may throw when
/// it cannot be written; the sessions treat that as 2.1 Bye (7) shutdown.
/// </summary>
public interface IDeviceStorage
{
    /// <summary>The devices in their saved order, most recently used first.</summary>
    IReadOnlyList<TrustedDevice> Load();

    /// <summary>
    /// The whole group is replaced in one call, so passing a partial list drops the devices left
    /// out.
    /// </summary>
    void Save(IReadOnlyList<TrustedDevice> devices);
}
