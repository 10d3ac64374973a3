using Evlebex.Core.App;

namespace Evlebex.AppModel.Platform;

/// <summary>The transient result display (spec §8.10): timing, placement and transitions are the presenter's.</summary>
public interface IHudPresenter
{
    /// <summary>Shows one result's words, in the accent colour the result call names.</summary>
    void ShowResult(ScanPresentation presentation);

    /// <summary>Announces a pause or resume made outside the window, when that window is not showing.</summary>
    void ShowPauseChanged(bool paused, string chord);
}
