// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.Foundation members Evlebex.App needs beyond stubs/CsWin32/Common, hand-written in its style.
// PCWSTR is here because Common's WNDCLASSEXW uses it and Common leaves it to each assembly.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics;

namespace Windows.Win32.Foundation;

internal readonly partial struct HWND
{
    /// <summary>Places a window above all windows that are not topmost.</summary>
    internal static readonly HWND HWND_TOPMOST = new HWND((IntPtr)(-1));
}

/// <summary>A pointer to a list of null-terminated wide strings, ended by an empty one.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct PZZWSTR : IEquatable<PZZWSTR>
{
    internal readonly char* Value;

    internal PZZWSTR(char* value) => Value = value;

    public static implicit operator char*(PZZWSTR value) => value.Value;

    public static implicit operator PZZWSTR(char* value) => new PZZWSTR(value);

    public static bool operator ==(PZZWSTR left, PZZWSTR right) => left.Value == right.Value;

    public static bool operator !=(PZZWSTR left, PZZWSTR right) => !(left == right);

    public bool Equals(PZZWSTR other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is PZZWSTR other && Equals(other);

    public override int GetHashCode() => unchecked((int)(nint)Value);
}

/// <summary>A pointer to a constant null-terminated wide string.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct PCWSTR : IEquatable<PCWSTR>
{
    internal readonly char* Value;

    internal PCWSTR(char* value) => Value = value;

    public static implicit operator char*(PCWSTR value) => value.Value;

    public static implicit operator PCWSTR(char* value) => new PCWSTR(value);

    public static bool operator ==(PCWSTR left, PCWSTR right) => left.Value == right.Value;

    public static bool operator !=(PCWSTR left, PCWSTR right) => !(left == right);

    public bool Equals(PCWSTR other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is PCWSTR other && Equals(other);

    public override int GetHashCode() => unchecked((int)(nint)Value);

    public override string? ToString() => Value is null ? null : new string(Value);
}
