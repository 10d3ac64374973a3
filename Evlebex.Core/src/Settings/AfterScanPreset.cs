/*
 * Three choices for after a scan: Enter, Tab or None.
 */
namespace Evlebex.Core.Settings;

public enum AfterScanPreset { Enter, Tab, None }
