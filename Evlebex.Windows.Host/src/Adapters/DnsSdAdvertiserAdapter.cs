using System.Threading;
using Evlebex.AppModel.Platform;
using Evlebex.Windows.Platform.Discovery;

namespace Evlebex.Windows.Host.Adapters;

/// <summary>
/// Advertises the instance over mDNS and reports when the operating system stops doing
/// so, in a vocabulary the model shares with every platform.
/// </summary>
internal sealed class DnsSdAdvertiserAdapter : IServiceAdvertiser
{
    private readonly DnsSdAdvertiser _advertiser;
    /// <summary>
    /// Zero means not advertising; Port reports it as null, so a registration on port zero reads as
    /// absent.
    /// </summary>
    private int _port;

    public DnsSdAdvertiserAdapter(DnsSdAdvertiser advertiser)
    {
        _advertiser = advertiser;
        _advertiser.StatusChanged += OnStatusChanged;
    }

    public event Action<bool>? Failed;

    /// <summary>The listening port while advertising; the firewall probes that one.</summary>
    public ushort? Port
    {
        get
        {
            var port = Volatile.Read(ref _port);
            return port == 0 ? null : (ushort)port;
        }
    }

    /// <summary>
    /// Throws on a null registration. Failed(false) means the request never reached the operating
    /// system, so there is nothing to repair.
    /// </summary>
    public void Start(ServiceRegistration registration)
    {
        ArgumentNullException.ThrowIfNull(registration);
        try
        {
            _advertiser.Advertise(new DnsSdAdvertisement(
                registration.InstanceName, registration.Port, registration.ComputerId));
            // The port is stored only after Advertise returns. The firewall therefore never probes
            // a port that was rejected.
            Volatile.Write(ref _port, registration.Port);
        }
        catch (ArgumentException)
        {
            // Nothing reached the operating system: there is no registration to repair.
            Failed?.Invoke(false);
        }
    }

    public void Stop()
    {
        // The port is cleared before the advertiser stops, so a concurrent read sees no port
        // rather than one being withdrawn.
        Volatile.Write(ref _port, 0);
        _advertiser.Stop();
    }

    /// <summary>
    /// Null and non-failure statuses are ignored.
    /// </summary>
    internal void OnStatusChanged(object? sender, DnsSdStatus status)
    {
        // A registration the operating system dropped mid-session leaves the whole listener
        // unreachable by name; the model answers by binding a new one. A failure to stop is
        // not an inconsistent posture, so it is not reported.
        if (status is not null && status.State == DnsSdState.Failed
            && status.FailedOperation == DnsSdOperation.Register)
        {
            Failed?.Invoke(true);
        }
    }
}
