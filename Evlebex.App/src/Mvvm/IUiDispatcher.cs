// Declared in Evlebex.App rather than Evlebex.App.Mvvm: files that import both Mvvm and
// Evlebex.AppModel.Platform (which has its own IUiDispatcher) then still mean this one.
namespace Evlebex.App;

/// <summary>The app's UI thread.</summary>
public interface IUiDispatcher
{
    /// <summary>Runs <paramref name="action"/> on the UI thread, later, in the order posted.</summary>
    void Post(Action action);

    /// <summary>Whether the caller is on the UI thread.</summary>
    bool CheckAccess();
}
