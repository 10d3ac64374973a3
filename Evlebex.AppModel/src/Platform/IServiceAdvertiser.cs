namespace Evlebex.AppModel.Platform;

/// <summary>The preferred name the sender looks for, and where the receiver listens (spec §5.1, §9.2).</summary>
/// <remarks>Only what the advertiser uses, so title text, settings and windows never cross.</remarks>
public sealed record ServiceRegistration(string InstanceName, ushort Port, string ComputerId)
{
    /// <summary>Advertised under this name in the property-list key <c>serviceName</c> (spec §5.2).</summary>
    /// <remarks>Fixed for the lifetime of the application: Bonjour, like system-configuration, keeps serving a name after it has changed (lib-os-integration.md §5.2).</remarks>
    public string InstanceName { get; init; } = InstanceName;

    /// <summary>The TCP port the receiver listens on.</summary>
    public ushort Port { get; init; } = Port;

    /// <summary>The advertisement's <c>id</c> and channel episode. Not for display.</summary>
    public string ComputerId { get; init; } = ComputerId;
}

/// <summary>Advertises the receiver's preferred name (spec §5.1, §9.2). Platform threading stays here, not in the model.</summary>
public interface IServiceAdvertiser
{
    /// <summary>Sets the fixed name and begins keeping the platform's registration alive (keep-alive detail, spec §5.1). Throwing leaves the receiver without name-advertising; <see cref="Failed" /> reports a registration that fails after publication.</summary>
    void Start(ServiceRegistration registration);

    /// <summary>Stops keeping the registration alive. Must not be called again after <see cref="Failed" /> is raised this run, since a registration that failed may already be in the middle of replying (lib-os-integration.md §5.4).</summary>
    void Stop();

    /// <summary>Reports that the advertisement is no longer being served on the network; the argument is true when the cause was a name that was already in use (name collision is reported, never silently renamed, spec §5.1).</summary>
    event Action<bool>? Failed;
}
