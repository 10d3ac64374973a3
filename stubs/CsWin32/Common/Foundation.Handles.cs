// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.Foundation handle structs, hand-written in its style. Shared by Evlebex.Windows.Input and Evlebex.Windows.Platform.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics;

namespace Windows.Win32.Foundation;

/// <summary>A handle to an object.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct HANDLE : IEquatable<HANDLE>
{
    internal readonly void* Value;

    internal HANDLE(void* value) => Value = value;

    internal HANDLE(IntPtr value) : this((void*)value) { }

    internal static HANDLE Null => default;

    internal bool IsNull => Value == default;

    public static bool operator ==(HANDLE left, HANDLE right) => left.Value == right.Value;

    public static bool operator !=(HANDLE left, HANDLE right) => !(left == right);

    public bool Equals(HANDLE other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HANDLE other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator IntPtr(HANDLE value) => new IntPtr(value.Value);

    public static explicit operator HANDLE(IntPtr value) => new HANDLE(value.ToPointer());

    public static explicit operator HANDLE(nuint value) => new HANDLE(value.ToPointer());

    public static implicit operator void*(HANDLE value) => value.Value;

    public static explicit operator HANDLE(void* value) => new HANDLE(value);
}

/// <summary>A handle to a window.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct HWND : IEquatable<HWND>
{
    internal readonly void* Value;

    internal HWND(void* value) => Value = value;

    internal HWND(IntPtr value) : this((void*)value) { }

    internal static HWND Null => default;

    internal bool IsNull => Value == default;

    public static bool operator ==(HWND left, HWND right) => left.Value == right.Value;

    public static bool operator !=(HWND left, HWND right) => !(left == right);

    public bool Equals(HWND other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HWND other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator IntPtr(HWND value) => new IntPtr(value.Value);

    public static explicit operator HWND(IntPtr value) => new HWND(value.ToPointer());

    public static explicit operator HWND(nuint value) => new HWND(value.ToPointer());

    public static implicit operator void*(HWND value) => value.Value;

    public static explicit operator HWND(void* value) => new HWND(value);

    public static implicit operator HANDLE(HWND value) => new HANDLE(value.Value);
}

/// <summary>A handle to an instance (the base address of a module in memory).</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct HINSTANCE : IEquatable<HINSTANCE>
{
    internal readonly void* Value;

    internal HINSTANCE(void* value) => Value = value;

    internal HINSTANCE(IntPtr value) : this((void*)value) { }

    internal static HINSTANCE Null => default;

    internal bool IsNull => Value == default;

    public static bool operator ==(HINSTANCE left, HINSTANCE right) => left.Value == right.Value;

    public static bool operator !=(HINSTANCE left, HINSTANCE right) => !(left == right);

    public bool Equals(HINSTANCE other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HINSTANCE other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator IntPtr(HINSTANCE value) => new IntPtr(value.Value);

    public static explicit operator HINSTANCE(IntPtr value) => new HINSTANCE(value.ToPointer());

    public static explicit operator HINSTANCE(nuint value) => new HINSTANCE(value.ToPointer());

    public static implicit operator void*(HINSTANCE value) => value.Value;

    public static explicit operator HINSTANCE(void* value) => new HINSTANCE(value);

    public static implicit operator HMODULE(HINSTANCE value) => new HMODULE(value.Value);
}

/// <summary>A handle to a loaded module.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct HMODULE : IEquatable<HMODULE>
{
    internal readonly void* Value;

    internal HMODULE(void* value) => Value = value;

    internal HMODULE(IntPtr value) : this((void*)value) { }

    internal static HMODULE Null => default;

    internal bool IsNull => Value == default;

    public static bool operator ==(HMODULE left, HMODULE right) => left.Value == right.Value;

    public static bool operator !=(HMODULE left, HMODULE right) => !(left == right);

    public bool Equals(HMODULE other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HMODULE other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator IntPtr(HMODULE value) => new IntPtr(value.Value);

    public static explicit operator HMODULE(IntPtr value) => new HMODULE(value.ToPointer());

    public static explicit operator HMODULE(nuint value) => new HMODULE(value.ToPointer());

    public static implicit operator void*(HMODULE value) => value.Value;

    public static explicit operator HMODULE(void* value) => new HMODULE(value);

    public static implicit operator HINSTANCE(HMODULE value) => new HINSTANCE(value.Value);
}

/// <summary>A handle to a local memory block.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct HLOCAL : IEquatable<HLOCAL>
{
    internal readonly void* Value;

    internal HLOCAL(void* value) => Value = value;

    internal HLOCAL(IntPtr value) : this((void*)value) { }

    internal static HLOCAL Null => default;

    internal bool IsNull => Value == default;

    public static bool operator ==(HLOCAL left, HLOCAL right) => left.Value == right.Value;

    public static bool operator !=(HLOCAL left, HLOCAL right) => !(left == right);

    public bool Equals(HLOCAL other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HLOCAL other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator IntPtr(HLOCAL value) => new IntPtr(value.Value);

    public static explicit operator HLOCAL(IntPtr value) => new HLOCAL(value.ToPointer());

    public static explicit operator HLOCAL(nuint value) => new HLOCAL(value.ToPointer());

    public static implicit operator void*(HLOCAL value) => value.Value;

    public static explicit operator HLOCAL(void* value) => new HLOCAL(value);
}

/// <summary>A handle to a global memory block.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct HGLOBAL : IEquatable<HGLOBAL>
{
    internal readonly void* Value;

    internal HGLOBAL(void* value) => Value = value;

    internal HGLOBAL(IntPtr value) : this((void*)value) { }

    internal static HGLOBAL Null => default;

    internal bool IsNull => Value == default;

    public static bool operator ==(HGLOBAL left, HGLOBAL right) => left.Value == right.Value;

    public static bool operator !=(HGLOBAL left, HGLOBAL right) => !(left == right);

    public bool Equals(HGLOBAL other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HGLOBAL other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator IntPtr(HGLOBAL value) => new IntPtr(value.Value);

    public static explicit operator HGLOBAL(IntPtr value) => new HGLOBAL(value.ToPointer());

    public static explicit operator HGLOBAL(nuint value) => new HGLOBAL(value.ToPointer());

    public static implicit operator void*(HGLOBAL value) => value.Value;

    public static explicit operator HGLOBAL(void* value) => new HGLOBAL(value);
}

/// <summary>A pointer to a security identifier.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe partial struct PSID : IEquatable<PSID>
{
    internal readonly void* Value;

    internal PSID(void* value) => Value = value;

    internal PSID(IntPtr value) : this((void*)value) { }

    internal static PSID Null => default;

    internal bool IsNull => Value == default;

    public static bool operator ==(PSID left, PSID right) => left.Value == right.Value;

    public static bool operator !=(PSID left, PSID right) => !(left == right);

    public bool Equals(PSID other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is PSID other && Equals(other);

    public override int GetHashCode() => unchecked((int)Value);

    public override string ToString() => $"0x{(nuint)Value:x}";

    public static implicit operator IntPtr(PSID value) => new IntPtr(value.Value);

    public static explicit operator PSID(IntPtr value) => new PSID(value.ToPointer());

    public static explicit operator PSID(nuint value) => new PSID(value.ToPointer());

    public static implicit operator void*(PSID value) => value.Value;

    public static explicit operator PSID(void* value) => new PSID(value);
}
