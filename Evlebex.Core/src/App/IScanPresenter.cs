using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;

namespace Evlebex.Core.App;

/// <summary>The screen surface of the result: the HUD and the tray flash.</summary>
public interface IScanPresenter
{
    void ShowResult(ScanPresentation presentation);

    void FlashTray(TrayFlash flash);
}

/// <summary>
/// Chosen from the outcome category: anything not typed flashes as a problem.
/// </summary>
public enum TrayFlash
{
    /// <summary>The scan was typed.</summary>
    Typed,

    /// <summary>The scan was not typed.</summary>
    Problem,
}

/// <summary>
/// BatchCount is the position in the current batch run, or 0 when the scan is not a typed batch
/// scan.
/// </summary>
public sealed record ScanPresentation(
    PipelineOutcome Outcome,
    LogEntry Entry,
    int BatchCount);
