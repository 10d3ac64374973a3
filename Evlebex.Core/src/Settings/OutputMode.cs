/*
 * Type, Paste or Off output modes, each paired with a lowercase WireName.
 */
using Evlebex.Core.Collections;
namespace Evlebex.Core.Settings;

public enum OutputMode
{
    [WireName("type")] Type,
    [WireName("paste")] Paste,
    [WireName("off")] Off,
}
