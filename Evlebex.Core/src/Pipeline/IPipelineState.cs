using Evlebex.Core.Settings;
namespace Evlebex.Core.Pipeline;

/// <summary>What the pipeline reads from the rest of the app, fresh per scan.</summary>
public interface IPipelineState
{
    /// <summary>
    /// Read once per scan, so a settings change takes effect on the next scan.
    /// </summary>
    OutputConfiguration GetConfiguration();
    bool IsPaused();
    /// <summary>
    /// Lets a scan from a switched-off scanner be dropped before any output.
    /// </summary>
    bool IsDeviceEnabled(string deviceId);

    /// <summary>Whether the evlebex's own windows may receive output.</summary>
    bool IsSelfTargetAllowed();
}
