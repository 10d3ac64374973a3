using Evlebex.AppModel.Platform;
using Evlebex.Protocol.Pairing;

namespace Evlebex.Windows.Host.Adapters;

/// <summary>
/// Computer name and address changes are not delivered by one uniform push on every
/// platform, so the adapter owns detection and the model only ever reads.
/// </summary>
internal sealed class NetworkEnvironmentAdapter : INetworkEnvironment
{
    private readonly Func<string> _computerName;
    private readonly Func<IReadOnlyList<InterfaceAddress>> _readAddresses;
    private readonly IDiagnosticLog _log;
    private IReadOnlyList<InterfaceAddress> _lastAddresses = Array.Empty<InterfaceAddress>();

    public NetworkEnvironmentAdapter(
        Func<string> computerName,
        Func<IReadOnlyList<InterfaceAddress>> readAddresses,
        Action<Action> subscribe,
        IDiagnosticLog log)
    {
        _computerName = computerName;
        _readAddresses = readAddresses;
        _log = log;
        subscribe(() => Changed?.Invoke());
    }

    public event Action? Changed;

    /// <summary>
    /// The name is read live on each call; the adapter does not cache it.
    /// </summary>
    public string GetComputerName() => _computerName();

    public IReadOnlyList<InterfaceAddress> GetAddresses()
    {
        try
        {
            // Only InvalidOperationException is absorbed. Any other exception from the reader
            // reaches the caller.
            var addresses = _readAddresses();
            _lastAddresses = addresses;
            return addresses;
        }
        catch (InvalidOperationException failure)
        {
            // A refused enumeration could be taken for "no interface is up": the pairing
            // endpoint would retract and the machine would look offline to every browser.
            _log.Record(DiagnosticEvent.UnexpectedFailure, failure.HResult);
            // The failure is logged and the last successful reading is returned, so a refused
            // read does not look like a machine with no interfaces.
            return _lastAddresses;
        }
    }
}
