namespace Evlebex.App.Hud;

/// <summary>How a HUD line is tinted: success mint, info accent, warning amber.</summary>
public enum HudStyle
{
    Success,
    Info,
    Warning,
}

/// <summary>How urgently a HUD line is announced to screen readers.</summary>
public enum HudPriority
{
    Low,
    Medium,
    High,
}
