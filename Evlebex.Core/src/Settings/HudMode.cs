/*
 * Three HUD modes, each tied by WireName to its string spelling.
 */
using Evlebex.Core.Collections;
namespace Evlebex.Core.Settings;

public enum HudMode
{
    [WireName("always")] Always,
    [WireName("problemsOnly")] ProblemsOnly,
    [WireName("never")] Never,
}
