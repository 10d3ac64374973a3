// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.UI.WindowsAndMessaging handle structs, hand-written in its style. Shared by Evlebex.Windows.Input and Evlebex.Windows.Platform.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics;

namespace Windows.Win32.UI.WindowsAndMessaging;

/// <summary>A handle to a menu.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct HMENU : IEquatable<HMENU>
{
    internal readonly void* Value;

    internal HMENU(void* value) => Value = value;

    internal HMENU(IntPtr value) : this((void*)value) { }

    internal static HMENU Null => default;

    internal bool IsNull => Value == default;

    public static bool operator ==(HMENU left, HMENU right) => left.Value == right.Value;

    public static bool operator !=(HMENU left, HMENU right) => !(left == right);

    public bool Equals(HMENU other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HMENU other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator IntPtr(HMENU value) => new IntPtr(value.Value);

    public static explicit operator HMENU(IntPtr value) => new HMENU(value.ToPointer());

    public static explicit operator HMENU(nuint value) => new HMENU(value.ToPointer());

    public static implicit operator void*(HMENU value) => value.Value;

    public static explicit operator HMENU(void* value) => new HMENU(value);
}

/// <summary>A handle to an icon.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct HICON : IEquatable<HICON>
{
    internal readonly void* Value;

    internal HICON(void* value) => Value = value;

    internal HICON(IntPtr value) : this((void*)value) { }

    internal static HICON Null => default;

    internal bool IsNull => Value == default;

    public static bool operator ==(HICON left, HICON right) => left.Value == right.Value;

    public static bool operator !=(HICON left, HICON right) => !(left == right);

    public bool Equals(HICON other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HICON other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator IntPtr(HICON value) => new IntPtr(value.Value);

    public static explicit operator HICON(IntPtr value) => new HICON(value.ToPointer());

    public static explicit operator HICON(nuint value) => new HICON(value.ToPointer());

    public static implicit operator void*(HICON value) => value.Value;

    public static explicit operator HICON(void* value) => new HICON(value);
}

/// <summary>A handle to a cursor.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct HCURSOR : IEquatable<HCURSOR>
{
    internal readonly void* Value;

    internal HCURSOR(void* value) => Value = value;

    internal HCURSOR(IntPtr value) : this((void*)value) { }

    internal static HCURSOR Null => default;

    internal bool IsNull => Value == default;

    public static bool operator ==(HCURSOR left, HCURSOR right) => left.Value == right.Value;

    public static bool operator !=(HCURSOR left, HCURSOR right) => !(left == right);

    public bool Equals(HCURSOR other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HCURSOR other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator IntPtr(HCURSOR value) => new IntPtr(value.Value);

    public static explicit operator HCURSOR(IntPtr value) => new HCURSOR(value.ToPointer());

    public static explicit operator HCURSOR(nuint value) => new HCURSOR(value.ToPointer());

    public static implicit operator void*(HCURSOR value) => value.Value;

    public static explicit operator HCURSOR(void* value) => new HCURSOR(value);
}
