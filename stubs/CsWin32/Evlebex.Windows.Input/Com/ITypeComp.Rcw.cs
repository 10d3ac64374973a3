// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the calling (RCW) half of ITypeComp, whose other half is Evlebex.Windows.Input/src/Windows/Win32/System/Com/ITypeComp.cs: a method per vtable slot that
// calls through the object's own vtable, IUnknown's QueryInterface/AddRef/Release, the IID and PopulateVTable.

using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.System.Com;

internal partial struct ITypeComp
{
    /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.QueryInterface(global::System.Guid*, void**)" />
    internal unsafe global::Windows.Win32.Foundation.HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
        => ((delegate* unmanaged[Stdcall]<ITypeComp*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT>)lpVtbl[0])((ITypeComp*)Unsafe.AsPointer(ref this), riid, ppvObject);

    internal unsafe uint AddRef()
        => ((delegate* unmanaged[Stdcall]<ITypeComp*, uint>)lpVtbl[1])((ITypeComp*)Unsafe.AsPointer(ref this));

    internal unsafe uint Release()
        => ((delegate* unmanaged[Stdcall]<ITypeComp*, uint>)lpVtbl[2])((ITypeComp*)Unsafe.AsPointer(ref this));

    internal unsafe Foundation.HRESULT Bind(Foundation.PWSTR szName, uint lHashVal, ushort wFlags, ITypeInfo** ppTInfo, DESCKIND* pDescKind, BINDPTR* pBindPtr)
        => ((Vtbl*)lpVtbl)->Bind_4((ITypeComp*)Unsafe.AsPointer(ref this), szName, lHashVal, wFlags, ppTInfo, pDescKind, pBindPtr);

    internal unsafe Foundation.HRESULT BindType(Foundation.PWSTR szName, uint lHashVal, ITypeInfo** ppTInfo, ITypeComp** ppTComp)
        => ((Vtbl*)lpVtbl)->BindType_5((ITypeComp*)Unsafe.AsPointer(ref this), szName, lHashVal, ppTInfo, ppTComp);

    static ref readonly global::System.Guid IComIID.Guid => ref IID_Guid;

    static unsafe void IVTable<ITypeComp, Vtbl>.PopulateVTable(Vtbl* vtable)
    {
        vtable->Bind_4 = &Bind;
        vtable->BindType_5 = &BindType;
    }
}
