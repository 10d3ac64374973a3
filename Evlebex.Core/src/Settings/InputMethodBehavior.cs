/*
 * Three input-method choices; SwitchToEnglish keeps the wire name switchToABC.
 */
using Evlebex.Core.Collections;
namespace Evlebex.Core.Settings;

public enum InputMethodBehavior
{
    [WireName("pasteText")] PasteText,
    [WireName("switchToABC")] SwitchToEnglish,
    [WireName("typeAnyway")] TypeAnyway,
}
