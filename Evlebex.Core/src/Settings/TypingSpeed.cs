using Evlebex.Core.Collections;
namespace Evlebex.Core.Settings;

public enum TypingSpeed
{
    /// <summary>
    /// Wire names must stay unchanged for stored settings to keep loading.
    /// </summary>
    [WireName("fast")] Fast,
    [WireName("normal")] Normal,
    [WireName("careful")] Careful,
}

public static class TypingSpeeds
{
    /// <summary>
    /// The delay applied after each typed character; 0 runs at OS speed.
    /// </summary>
    public static int CharacterDelayMilliseconds(this TypingSpeed speed) => speed switch
    {
        TypingSpeed.Fast => 0,
        TypingSpeed.Normal => 4,
        TypingSpeed.Careful => 15,
        _ => throw new ArgumentOutOfRangeException(nameof(speed)),
    };
}
