namespace Evlebex.App.ViewModels;

using Evlebex.Core.Settings;

/// <summary>
/// One segment of the after-scan control, with its wording resolved.
/// </summary>
/// <param name="Label">The segment's wording.</param>
/// <param name="Preset">The preset it selects.</param>
public sealed record AfterScanSegment(string Label, AfterScanPreset? Preset)
{
    /// <summary>The segment's wording.</summary>
    public override string ToString() => Label;
}
