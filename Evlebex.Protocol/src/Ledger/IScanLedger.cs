namespace Evlebex.Protocol.Ledger;

using Evlebex.Protocol.Wire;

/// <summary>
/// Records the accepted or rejected outcome of each scan id per device.
/// </summary>
public interface IScanLedger
{
    /// <summary>
    /// The outcome already recorded for the scan on this device.
    /// </summary>
    ScanDecision? Decision(string deviceId, Guid scanId);

    /// <summary>Records that the user accepted or rejected the current scan.</summary>
    void Record(string deviceId, Guid scanId, ScanDecision decision);
    
    /// <summary>Forgets everything recorded for a device.</summary>
    void RemoveDevice(string deviceId);
}
