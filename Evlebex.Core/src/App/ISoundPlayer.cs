using Evlebex.Core.Settings;

namespace Evlebex.Core.App;

/// <summary>Plays the sound for a cue in the chosen style.</summary>
public interface ISoundPlayer
{
    void Play(SoundCue cue, SoundStyle style);
}

/// <summary>
/// Any category other than typed maps to Problem.
/// </summary>
public enum SoundCue
{
    /// <summary>The scan was typed.</summary>
    Typed,

    /// <summary>The scan was not typed.</summary>
    Problem,
}
