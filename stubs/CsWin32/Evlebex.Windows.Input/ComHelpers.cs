// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the COM helper types it adds to Windows.Win32 (IComIID, IVTable, ComHelpers), hand-written in its style.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32;

/// <summary>A COM interface struct that knows its own IID.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal interface IComIID
{
    /// <summary>Gets the interface ID.</summary>
    static abstract ref readonly Guid Guid { get; }
}

/// <summary>A COM interface struct with a vtable that managed code can populate.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal interface IVTable
{
}

/// <summary>Helpers for COM objects implemented in managed code.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal static class ComHelpers
{
    /// <summary>Maps a native COM pointer handed to a vtable thunk back to its managed implementation.</summary>
    internal static unsafe HRESULT UnwrapCCW<TThis, TInterface>(TThis* @this, out TInterface @object)
        where TThis : unmanaged
        where TInterface : class
    {
        @object = ComWrappers.ComInterfaceDispatch.GetInstance<TInterface>((ComWrappers.ComInterfaceDispatch*)@this);
        return @object is null ? HRESULT.E_POINTER : HRESULT.S_OK;
    }
}
