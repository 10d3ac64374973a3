// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.Foundation string pointers PCWSTR, PWSTR and PSTR, hand-written in its style. Evlebex.Windows.Input declares its
// own copies in its first-commit files, so these are compiled into Evlebex.Windows.Platform only.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics;

namespace Windows.Win32.Foundation;

/// <summary>A pointer to a constant, null-terminated string of 16-bit Unicode characters.</summary>
[DebuggerDisplay("{DebuggerDisplay}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct PCWSTR : IEquatable<PCWSTR>
{
    internal readonly char* Value;

    internal PCWSTR(char* value) => Value = value;

    public static implicit operator char*(PCWSTR value) => value.Value;

    public static implicit operator PCWSTR(char* value) => new PCWSTR(value);

    public bool Equals(PCWSTR other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is PCWSTR other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    /// <summary>The number of characters up to the first null character; zero for a null pointer.</summary>
    internal int Length => Value is null ? 0 : new ReadOnlySpan<char>(Value, int.MaxValue).IndexOf('\0');

    public override string? ToString() => Value is null ? null : new string(Value);

    private string? DebuggerDisplay => ToString();
}

/// <summary>A pointer to a null-terminated string of 16-bit Unicode characters.</summary>
[DebuggerDisplay("{DebuggerDisplay}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct PWSTR : IEquatable<PWSTR>
{
    internal readonly char* Value;

    internal PWSTR(char* value) => Value = value;

    public static implicit operator char*(PWSTR value) => value.Value;

    public static implicit operator PWSTR(char* value) => new PWSTR(value);

    public static implicit operator PCWSTR(PWSTR value) => new PCWSTR(value.Value);

    public bool Equals(PWSTR other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is PWSTR other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string? ToString() => Value is null ? null : new string(Value);

    private string? DebuggerDisplay => ToString();
}

/// <summary>A pointer to a null-terminated string of 8-bit characters.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct PSTR : IEquatable<PSTR>
{
    internal readonly byte* Value;

    internal PSTR(byte* value) => Value = value;

    public static implicit operator byte*(PSTR value) => value.Value;

    public static implicit operator PSTR(byte* value) => new PSTR(value);

    public bool Equals(PSTR other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is PSTR other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string? ToString() => Value is null ? null : new string((sbyte*)Value);
}
