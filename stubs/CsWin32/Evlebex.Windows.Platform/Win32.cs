// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served): the
// Windows.Win32 root types Evlebex.Windows.Platform's declarations name (safe handles, fixed-length inline arrays,
// VariableLengthInlineArray<T>), hand-written in its style. Only the layouts count: nothing reads the arrays.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32;

/// <summary>A module handle released with FreeLibrary.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal class FreeLibrarySafeHandle : SafeHandle
{
    internal FreeLibrarySafeHandle() : base(IntPtr.Zero, true) { }

    internal FreeLibrarySafeHandle(nint preexistingHandle, bool ownsHandle = true)
        : base(IntPtr.Zero, ownsHandle) => SetHandle(preexistingHandle);

    public override bool IsInvalid => handle == IntPtr.Zero;

    protected override unsafe bool ReleaseHandle() => PInvoke.FreeLibrary((HMODULE)(void*)handle);
}

/// <summary>Local memory released with LocalFree.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal class LocalFreeSafeHandle : SafeHandle
{
    internal LocalFreeSafeHandle() : base(IntPtr.Zero, true) { }

    internal LocalFreeSafeHandle(nint preexistingHandle, bool ownsHandle = true)
        : base(IntPtr.Zero, ownsHandle) => SetHandle(preexistingHandle);

    public override bool IsInvalid => handle == IntPtr.Zero;

    protected override unsafe bool ReleaseHandle() => PInvoke.LocalFree((HLOCAL)(void*)handle).IsNull;
}

/// <summary>The first element of an array that continues past the end of its struct.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal struct VariableLengthInlineArray<T>
    where T : unmanaged
{
    internal T e0;

    /// <summary>Gets the element at <paramref name="index"/>; nothing checks the bound.</summary>
    [UnscopedRef]
    internal ref T this[int index] => ref Unsafe.Add(ref e0, index);
}

[InlineArray(3)] internal struct __byte_3 { private byte _0; }
[InlineArray(8)] internal struct __byte_8 { private byte _0; }
[InlineArray(14)] internal struct __byte_14 { private byte _0; }
[InlineArray(16)] internal struct __byte_16 { private byte _0; }
[InlineArray(32)] internal struct __byte_32 { private byte _0; }
[InlineArray(130)] internal struct __byte_130 { private byte _0; }
[InlineArray(18)] internal struct __char_18 { private char _0; }
[InlineArray(21)] internal struct __char_21 { private char _0; }
[InlineArray(33)] internal struct __char_33 { private char _0; }
[InlineArray(256)] internal struct __char_256 { private char _0; }
[InlineArray(257)] internal struct __char_257 { private char _0; }
[InlineArray(4)] internal struct __uint_4 { private uint _0; }
[InlineArray(16)] internal struct __uint_16 { private uint _0; }
[InlineArray(8)] internal struct __ushort_8 { private ushort _0; }
[InlineArray(2)] internal struct __ulong_2 { private ulong _0; }
