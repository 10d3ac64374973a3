// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.Graphics.Gdi monitor types Evlebex.App uses, hand-written in its style.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Gdi;

/// <summary>A handle to a display monitor.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct HMONITOR : IEquatable<HMONITOR>
{
    internal readonly void* Value;

    internal HMONITOR(void* value) => Value = value;

    internal HMONITOR(IntPtr value) : this((void*)value) { }

    internal static HMONITOR Null => default;

    internal bool IsNull => Value == default;

    public static bool operator ==(HMONITOR left, HMONITOR right) => left.Value == right.Value;

    public static bool operator !=(HMONITOR left, HMONITOR right) => !(left == right);

    public bool Equals(HMONITOR other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HMONITOR other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public static implicit operator IntPtr(HMONITOR value) => new IntPtr(value.Value);

    public static explicit operator HMONITOR(IntPtr value) => new HMONITOR(value.ToPointer());
}

/// <summary>A display monitor's rectangle and work area.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct MONITORINFO
{
    internal uint cbSize;
    internal RECT rcMonitor;
    internal RECT rcWork;
    internal uint dwFlags;
}

/// <summary>Which monitor to return when none matches.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum MONITOR_FROM_FLAGS : uint
{
    MONITOR_DEFAULTTONULL = 0x00000000,
    MONITOR_DEFAULTTOPRIMARY = 0x00000001,
    MONITOR_DEFAULTTONEAREST = 0x00000002,
}
