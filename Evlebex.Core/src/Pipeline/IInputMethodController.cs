namespace Evlebex.Core.Pipeline;

/// <summary>Reads and changes the focused app's keyboard layout.</summary>
public interface IInputMethodController
{
    /// <summary>
    /// Reads the layout the focused app is using right now, so a switch can be judged needed or
    /// not.
    /// </summary>
    ValueTask<InputMethodInfo> GetCurrentAsync(CancellationToken cancellationToken);

    /// <summary>Asks for Latin text.</summary>
    ValueTask<InputMethodSwitch> SwitchToEnglishAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Puts back the layout that was in use before the switch to English.
    /// </summary>
    ValueTask RestoreAsync(CancellationToken cancellationToken);
}

public enum InputMethodSwitch { Switched, NotNeeded, Failed }
