namespace Evlebex.App.Controls;

/// <summary>The tint of a <see cref="StatusBadge"/> or a result glyph.</summary>
public enum BadgeTint
{
    Accent,
    Danger,
    Warning,
    Secondary,
}

/// <summary>The tint of a <see cref="StatusDot"/>.</summary>
public enum DotTint
{
    Success,
    Warning,
    Danger,
    Neutral,
}

/// <summary>The theme resource each tint is drawn with.</summary>
internal static class Tints
{
    internal static string ResourceKey(BadgeTint tint) => tint switch
    {
        BadgeTint.Danger => "Brand.DangerBrush",
        BadgeTint.Warning => "Brand.WarningBrush",
        BadgeTint.Secondary => "Brand.NeutralBrush",
        _ => "Brand.AccentBrush",
    };

    internal static string ResourceKey(DotTint tint) => tint switch
    {
        DotTint.Success => "Brand.MintBrush",
        DotTint.Warning => "Brand.WarningBrush",
        DotTint.Danger => "Brand.DangerBrush",
        _ => "Brand.NeutralBrush",
    };
}
