// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.UI.HiDpi enum Evlebex.App uses, hand-written in its style.

using global::System.CodeDom.Compiler;

namespace Windows.Win32.UI.HiDpi;

/// <summary>Which DPI of a monitor is asked for.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum MONITOR_DPI_TYPE
{
    MDT_EFFECTIVE_DPI = 0,
    MDT_ANGULAR_DPI = 1,
    MDT_RAW_DPI = 2,
    MDT_DEFAULT = 0,
}
