// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the calling (RCW) half of IEnumGUID, whose other half is Evlebex.Windows.Input/src/Windows/Win32/System/Com/IEnumGUID.cs: a method per vtable slot that
// calls through the object's own vtable, IUnknown's QueryInterface/AddRef/Release, the IID and PopulateVTable.

using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Windows.Win32.System.Com;

internal partial struct IEnumGUID
{
    /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.QueryInterface(global::System.Guid*, void**)" />
    internal unsafe global::Windows.Win32.Foundation.HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
        => ((delegate* unmanaged[Stdcall]<IEnumGUID*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT>)lpVtbl[0])((IEnumGUID*)Unsafe.AsPointer(ref this), riid, ppvObject);

    internal unsafe uint AddRef()
        => ((delegate* unmanaged[Stdcall]<IEnumGUID*, uint>)lpVtbl[1])((IEnumGUID*)Unsafe.AsPointer(ref this));

    internal unsafe uint Release()
        => ((delegate* unmanaged[Stdcall]<IEnumGUID*, uint>)lpVtbl[2])((IEnumGUID*)Unsafe.AsPointer(ref this));

    internal unsafe Foundation.HRESULT Next(uint celt, Guid* rgelt, uint* pceltFetched)
        => ((Vtbl*)lpVtbl)->Next_4((IEnumGUID*)Unsafe.AsPointer(ref this), celt, rgelt, pceltFetched);

    internal unsafe Foundation.HRESULT Skip(uint celt)
        => ((Vtbl*)lpVtbl)->Skip_5((IEnumGUID*)Unsafe.AsPointer(ref this), celt);

    internal unsafe Foundation.HRESULT Reset()
        => ((Vtbl*)lpVtbl)->Reset_6((IEnumGUID*)Unsafe.AsPointer(ref this));

    internal unsafe Foundation.HRESULT Clone(IEnumGUID** ppenum)
        => ((Vtbl*)lpVtbl)->Clone_7((IEnumGUID*)Unsafe.AsPointer(ref this), ppenum);

    static ref readonly global::System.Guid IComIID.Guid => ref IID_Guid;

    static unsafe void IVTable<IEnumGUID, Vtbl>.PopulateVTable(Vtbl* vtable)
    {
        vtable->Next_4 = &Next;
        vtable->Skip_5 = &Skip;
        vtable->Reset_6 = &Reset;
        vtable->Clone_7 = &Clone;
    }
}
