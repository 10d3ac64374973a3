// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// VariableLengthInlineArray<T>, the trailing variable-length array of a native struct, hand-written in its style.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;

namespace Windows.Win32;

/// <summary>The first element of an array that continues past the end of its struct.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal struct VariableLengthInlineArray<T>
    where T : unmanaged
{
    internal T e0;

    /// <summary>Gets the element at <paramref name="index"/>; nothing checks the bound.</summary>
    [UnscopedRef]
    internal ref T this[int index] => ref Unsafe.Add(ref e0, index);

    /// <summary>Gets the first <paramref name="length"/> elements.</summary>
    [UnscopedRef]
    internal Span<T> AsSpan(int length) => MemoryMarshal.CreateSpan(ref e0, length);
}
