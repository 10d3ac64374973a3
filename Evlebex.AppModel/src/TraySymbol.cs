namespace Evlebex.AppModel;

/// <summary>The symbol the tray icon shows.</summary>
public enum TraySymbol
{
    /// <summary>
    /// Normal is the default value, so an unset symbol shows the normal icon.
    /// </summary>
    Normal,
    Paused,
    Attention,
    Typed,
    Problem
}
