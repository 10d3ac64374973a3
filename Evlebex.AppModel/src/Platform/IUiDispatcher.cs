namespace Evlebex.AppModel.Platform;

/// <summary>Moves work onto the main thread or off it.</summary>
public interface IUiDispatcher
{
    /// <summary>Raises the closure on the main thread, asynchronously, in the order raised.</summary>
    void Post(Action action);

    /// <summary>Runs the closure off the main thread for a job that must not blow up: there is no feedback when it does not run, so the model keeps working.</summary>
    void RunInBackground(Action action);
}
