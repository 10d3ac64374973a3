// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.UI.TextServices profile structs with their full layouts (GetActiveProfile writes the whole
// TF_INPUTPROCESSORPROFILE), hand-written in its style.

using global::System;
using global::System.CodeDom.Compiler;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Input.KeyboardAndMouse;

namespace Windows.Win32.UI.TextServices;

/// <summary>An input processor profile (a keyboard layout or a text service).</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct TF_INPUTPROCESSORPROFILE
{
    internal uint dwProfileType;
    internal ushort langid;
    internal Guid clsid;
    internal Guid guidProfile;
    internal Guid catid;
    internal HKL hklSubstitute;
    internal uint dwCaps;
    internal HKL hkl;
    internal uint dwFlags;
}

/// <summary>A language profile of a text service.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct TF_LANGUAGEPROFILE
{
    internal Guid clsid;
    internal ushort langid;
    internal Guid catid;
    internal BOOL fActive;
    internal Guid guidProfile;
}
