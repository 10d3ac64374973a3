using System.IO;
using Evlebex.Core.IO;
using Evlebex.Protocol.Ledger;
using Evlebex.Protocol.Receiver;
using Evlebex.Protocol.Records;

namespace Evlebex.AppModel;

/// <summary>
/// Everything the host supplies beyond the platform-agnostic services: the platform storage, how a device folder's key
/// derivation reaches X25519, how a folder's ledger is opened, and how a support folder is created. The persistence
/// adapters (file and CSV-backed name and group stores, reading and writing the record format) each live with the record
/// they handle, so <c>WindowsAppHost</c> assembles them from these.
/// </summary>
public sealed record StorageServices
{
    /// <summary>The platform's private storage: exclusive, atomic writes in the application's own data folder.</summary>
    public required IPrivateFileStore Files { get; init; }

    /// <summary>The platform's CSV storage: the name-match and vintage-group files, through its delimiter and encoding.</summary>
    public required ICsvFileSystem CsvFiles { get; init; }

    /// <summary>The identity keypair's first-launch creation and access.</summary>
    public required IIdentityStorage Identity { get; init; }

    /// <summary>The folder of the device paired with.</summary>
    public required IDeviceStorage Devices { get; init; }

    /// <summary>Derives a device folder's X25519 public key from the stored key derivation.</summary>
    public IPublicKeyDeriver KeyDeriver { get; init; } = X25519PublicKeyDeriver.Instance;

    /// <summary>Opens a device folder's ledger of decisions already made about scans.</summary>
    public Func<string, IScanLedger> OpenLedger { get; init; } = directory => new FileScanLedger(directory);

    /// <summary>Creates the support folder and everything inside it, once support is enabled.</summary>
    public Action<string> EnsureSupportFolder { get; init; } = folder => Directory.CreateDirectory(folder);
}
