// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.Graphics.Gdi handle structs, hand-written in its style. Shared by Evlebex.Windows.Input and Evlebex.Windows.Platform.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics;

namespace Windows.Win32.Graphics.Gdi;

/// <summary>A handle to a brush.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct HBRUSH : IEquatable<HBRUSH>
{
    internal readonly void* Value;

    internal HBRUSH(void* value) => Value = value;

    internal HBRUSH(IntPtr value) : this((void*)value) { }

    internal static HBRUSH Null => default;

    internal bool IsNull => Value == default;

    public static bool operator ==(HBRUSH left, HBRUSH right) => left.Value == right.Value;

    public static bool operator !=(HBRUSH left, HBRUSH right) => !(left == right);

    public bool Equals(HBRUSH other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HBRUSH other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator IntPtr(HBRUSH value) => new IntPtr(value.Value);

    public static explicit operator HBRUSH(IntPtr value) => new HBRUSH(value.ToPointer());

    public static explicit operator HBRUSH(nuint value) => new HBRUSH(value.ToPointer());

    public static implicit operator void*(HBRUSH value) => value.Value;

    public static explicit operator HBRUSH(void* value) => new HBRUSH(value);
}

/// <summary>A handle to a GDI object.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct HGDIOBJ : IEquatable<HGDIOBJ>
{
    internal readonly void* Value;

    internal HGDIOBJ(void* value) => Value = value;

    internal HGDIOBJ(IntPtr value) : this((void*)value) { }

    internal static HGDIOBJ Null => default;

    internal bool IsNull => Value == default;

    public static bool operator ==(HGDIOBJ left, HGDIOBJ right) => left.Value == right.Value;

    public static bool operator !=(HGDIOBJ left, HGDIOBJ right) => !(left == right);

    public bool Equals(HGDIOBJ other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HGDIOBJ other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator IntPtr(HGDIOBJ value) => new IntPtr(value.Value);

    public static explicit operator HGDIOBJ(IntPtr value) => new HGDIOBJ(value.ToPointer());

    public static explicit operator HGDIOBJ(nuint value) => new HGDIOBJ(value.ToPointer());

    public static implicit operator void*(HGDIOBJ value) => value.Value;

    public static explicit operator HGDIOBJ(void* value) => new HGDIOBJ(value);
}
