/*
 * Options for a line break: space, tab, Enter, or removal.
 */
namespace Evlebex.Core.Output;

public enum LineBreakHandling
{
    Space,
    Tab,
    Enter,
    Remove,
}
