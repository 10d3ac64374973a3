/*
 * Three notice settings: Off, Batches or EveryScan, each with a WireName.
 */
using Evlebex.Core.Collections;
namespace Evlebex.Core.Settings;

public enum NoticeMode
{
    [WireName("off")] Off,
    [WireName("batches")] Batches,
    [WireName("everyScan")] EveryScan,
}
