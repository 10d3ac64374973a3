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
