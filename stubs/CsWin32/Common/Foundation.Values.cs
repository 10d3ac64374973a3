// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.Foundation value structs, hand-written in its style. Shared by Evlebex.Windows.Input and
// Evlebex.Windows.Platform.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics;
using global::System.Runtime.InteropServices;

namespace Windows.Win32.Foundation;

/// <summary>A 32-bit Boolean: zero is false, anything else true.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly partial struct BOOL : IEquatable<BOOL>
{
    internal readonly int Value;

    internal BOOL(bool value) => Value = value ? 1 : 0;

    internal BOOL(int value) => Value = value;

    public static implicit operator bool(BOOL value) => value.Value != 0;

    public static implicit operator BOOL(bool value) => new BOOL(value);

    public static explicit operator BOOL(int value) => new BOOL(value);

    public static bool operator ==(BOOL left, BOOL right) => left.Value == right.Value;

    public static bool operator !=(BOOL left, BOOL right) => !(left == right);

    public bool Equals(BOOL other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is BOOL other && Equals(other);

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => $"0x{Value:x}";
}

/// <summary>An 8-bit Boolean: zero is false, anything else true.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly partial struct BOOLEAN : IEquatable<BOOLEAN>
{
    internal readonly byte Value;

    internal BOOLEAN(byte value) => Value = value;

    internal BOOLEAN(bool value) => Value = value ? (byte)1 : (byte)0;

    public static implicit operator bool(BOOLEAN value) => value.Value != 0;

    public static implicit operator BOOLEAN(bool value) => new BOOLEAN(value);

    public static implicit operator byte(BOOLEAN value) => value.Value;

    public static explicit operator BOOLEAN(byte value) => new BOOLEAN(value);

    public static bool operator ==(BOOLEAN left, BOOLEAN right) => left.Value == right.Value;

    public static bool operator !=(BOOLEAN left, BOOLEAN right) => !(left == right);

    public bool Equals(BOOLEAN other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is BOOLEAN other && Equals(other);

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => $"0x{Value:x}";
}

/// <summary>A COM status code: negative values are failures.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly partial struct HRESULT : IEquatable<HRESULT>
{
    internal static readonly HRESULT S_OK = (HRESULT)0;
    internal static readonly HRESULT S_FALSE = (HRESULT)1;
    internal static readonly HRESULT E_NOINTERFACE = (HRESULT)unchecked((int)0x80004002);
    internal static readonly HRESULT E_POINTER = (HRESULT)unchecked((int)0x80004003);
    internal static readonly HRESULT E_FAIL = (HRESULT)unchecked((int)0x80004005);
    internal static readonly HRESULT E_INVALIDARG = (HRESULT)unchecked((int)0x80070057);

    internal readonly int Value;

    internal HRESULT(int value) => Value = value;

    public static implicit operator int(HRESULT value) => value.Value;

    public static explicit operator uint(HRESULT value) => (uint)value.Value;

    public static explicit operator HRESULT(int value) => new HRESULT(value);

    public static explicit operator HRESULT(uint value) => new HRESULT((int)value);

    public static bool operator ==(HRESULT left, HRESULT right) => left.Value == right.Value;

    public static bool operator !=(HRESULT left, HRESULT right) => !(left == right);

    public bool Equals(HRESULT other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is HRESULT other && Equals(other);

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => $"0x{Value:X8}";

    internal bool Succeeded => Value >= 0;

    internal bool Failed => Value < 0;

    /// <summary>Throws the exception that stands for this code when it is a failure.</summary>
    internal HRESULT ThrowOnFailure(IntPtr errorInfo = default)
    {
        Marshal.ThrowExceptionForHR(Value, errorInfo);
        return this;
    }
}

/// <summary>A message parameter of pointer width, signed.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly partial struct LPARAM : IEquatable<LPARAM>
{
    internal readonly nint Value;

    internal LPARAM(nint value) => Value = value;

    public static implicit operator nint(LPARAM value) => value.Value;

    public static implicit operator LPARAM(nint value) => new LPARAM(value);

    public static unsafe explicit operator void*(LPARAM value) => (void*)value.Value;

    public static unsafe explicit operator LPARAM(void* value) => new LPARAM((nint)value);

    public static bool operator ==(LPARAM left, LPARAM right) => left.Value == right.Value;

    public static bool operator !=(LPARAM left, LPARAM right) => !(left == right);

    public bool Equals(LPARAM other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is LPARAM other && Equals(other);

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => $"0x{Value:x}";
}

/// <summary>A message parameter of pointer width, unsigned.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly partial struct WPARAM : IEquatable<WPARAM>
{
    internal readonly nuint Value;

    internal WPARAM(nuint value) => Value = value;

    public static implicit operator nuint(WPARAM value) => value.Value;

    public static implicit operator WPARAM(nuint value) => new WPARAM(value);

    public static bool operator ==(WPARAM left, WPARAM right) => left.Value == right.Value;

    public static bool operator !=(WPARAM left, WPARAM right) => !(left == right);

    public bool Equals(WPARAM other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is WPARAM other && Equals(other);

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => $"0x{Value:x}";
}

/// <summary>The result of a window procedure.</summary>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly partial struct LRESULT : IEquatable<LRESULT>
{
    internal readonly nint Value;

    internal LRESULT(nint value) => Value = value;

    public static implicit operator nint(LRESULT value) => value.Value;

    public static explicit operator LRESULT(nint value) => new LRESULT(value);

    public static bool operator ==(LRESULT left, LRESULT right) => left.Value == right.Value;

    public static bool operator !=(LRESULT left, LRESULT right) => !(left == right);

    public bool Equals(LRESULT other) => Value == other.Value;

    public override bool Equals(object? obj) => obj is LRESULT other && Equals(other);

    public override int GetHashCode() => Value.GetHashCode();

    public override string ToString() => $"0x{Value:x}";
}

/// <summary>The x- and y-coordinates of a point.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct POINT
{
    internal int x;
    internal int y;
}

/// <summary>The upper-left and lower-right corners of a rectangle.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct RECT
{
    internal int left;
    internal int top;
    internal int right;
    internal int bottom;
}

/// <summary>Win32 error codes (the values GetLastError returns).</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum WIN32_ERROR : uint
{
    NO_ERROR = 0U,
    ERROR_SUCCESS = 0U,
    ERROR_INVALID_FUNCTION = 1U,
    ERROR_FILE_NOT_FOUND = 2U,
    ERROR_PATH_NOT_FOUND = 3U,
    ERROR_ACCESS_DENIED = 5U,
    ERROR_INVALID_HANDLE = 6U,
    ERROR_NOT_ENOUGH_MEMORY = 8U,
    ERROR_OUTOFMEMORY = 14U,
    ERROR_SHARING_VIOLATION = 32U,
    ERROR_NOT_SUPPORTED = 50U,
    ERROR_FILE_EXISTS = 80U,
    ERROR_INVALID_PARAMETER = 87U,
    ERROR_BUFFER_OVERFLOW = 111U,
    ERROR_INSUFFICIENT_BUFFER = 122U,
    ERROR_ALREADY_EXISTS = 183U,
    ERROR_MORE_DATA = 234U,
    WAIT_TIMEOUT = 258U,
    ERROR_NO_MORE_ITEMS = 259U,
    ERROR_OPERATION_ABORTED = 995U,
    ERROR_IO_PENDING = 997U,
    ERROR_NOT_FOUND = 1168U,
    ERROR_CANCELLED = 1223U,
    ERROR_CLASS_ALREADY_EXISTS = 1410U,
    ERROR_TIMEOUT = 1460U,
    APPMODEL_ERROR_NO_PACKAGE = 15700U,
}
