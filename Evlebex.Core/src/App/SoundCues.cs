using Evlebex.Core.Settings;

namespace Evlebex.Core.App;

/// <summary>Which sound each style uses for each cue: the classic scanner tones or the built-in
/// Windows sounds.</summary>
public readonly record struct SoundCueSpec(string Name, float Volume);

public static class SoundCues
{
    /// <summary>
    /// Unknown styles return null, meaning no sound; the classic tones play at one tenth volume.
    /// </summary>
    public static SoundCueSpec? Resolve(SoundCue cue, SoundStyle style) => style switch
    {
        SoundStyle.ClassicScanner => new SoundCueSpec(
            cue == SoundCue.Typed ? "scan-classic-accepted" : "scan-classic-rejected", 0.1f),
        SoundStyle.WindowsSounds => new SoundCueSpec(
            cue == SoundCue.Typed ? "SystemAsterisk" : "SystemHand", 1f),
        _ => null,
    };
}
