/*
 * Three sound styles with WireName strings, Off being one of them.
 */
using Evlebex.Core.Collections;
namespace Evlebex.Core.Settings;

public enum SoundStyle
{
    [WireName("classicScanner")] ClassicScanner,
    [WireName("windowsSounds")] WindowsSounds,
    [WireName("off")] Off,
}
