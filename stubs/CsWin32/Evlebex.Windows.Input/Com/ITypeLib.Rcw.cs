// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the calling (RCW) half of ITypeLib, whose other half is Evlebex.Windows.Input/src/Windows/Win32/System/Com/ITypeLib.g.cs: a method per vtable slot that
// calls through the object's own vtable, IUnknown's QueryInterface/AddRef/Release, the IID and PopulateVTable.

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.System.Com;

internal partial struct ITypeLib
{
    /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.QueryInterface(global::System.Guid*, void**)" />
    internal unsafe global::Windows.Win32.Foundation.HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
        => ((delegate* unmanaged[Stdcall]<ITypeLib*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT>)lpVtbl[0])((ITypeLib*)Unsafe.AsPointer(ref this), riid, ppvObject);

    internal unsafe uint AddRef()
        => ((delegate* unmanaged[Stdcall]<ITypeLib*, uint>)lpVtbl[1])((ITypeLib*)Unsafe.AsPointer(ref this));

    internal unsafe uint Release()
        => ((delegate* unmanaged[Stdcall]<ITypeLib*, uint>)lpVtbl[2])((ITypeLib*)Unsafe.AsPointer(ref this));

    internal unsafe uint GetTypeInfoCount()
        => ((Vtbl*)lpVtbl)->GetTypeInfoCount_4((ITypeLib*)Unsafe.AsPointer(ref this));

    internal unsafe Windows.Win32.Foundation.HRESULT GetTypeInfo(uint index, ITypeInfo** ppTInfo)
        => ((Vtbl*)lpVtbl)->GetTypeInfo_5((ITypeLib*)Unsafe.AsPointer(ref this), index, ppTInfo);

    internal unsafe Windows.Win32.Foundation.HRESULT GetTypeInfoType(uint index, TYPEKIND* pTKind)
        => ((Vtbl*)lpVtbl)->GetTypeInfoType_6((ITypeLib*)Unsafe.AsPointer(ref this), index, pTKind);

    internal unsafe Windows.Win32.Foundation.HRESULT GetTypeInfoOfGuid(Guid* guid, ITypeInfo** ppTinfo)
        => ((Vtbl*)lpVtbl)->GetTypeInfoOfGuid_7((ITypeLib*)Unsafe.AsPointer(ref this), guid, ppTinfo);

    internal unsafe Windows.Win32.Foundation.HRESULT GetLibAttr(TLIBATTR** ppTLibAttr)
        => ((Vtbl*)lpVtbl)->GetLibAttr_8((ITypeLib*)Unsafe.AsPointer(ref this), ppTLibAttr);

    internal unsafe Windows.Win32.Foundation.HRESULT GetTypeComp(ITypeComp** ppTComp)
        => ((Vtbl*)lpVtbl)->GetTypeComp_9((ITypeLib*)Unsafe.AsPointer(ref this), ppTComp);

    internal unsafe Windows.Win32.Foundation.HRESULT GetDocumentation(int index, Windows.Win32.Foundation.BSTR* pBstrName, Windows.Win32.Foundation.BSTR* pBstrDocString, uint* pdwHelpContext, Windows.Win32.Foundation.BSTR* pBstrHelpFile)
        => ((Vtbl*)lpVtbl)->GetDocumentation_10((ITypeLib*)Unsafe.AsPointer(ref this), index, pBstrName, pBstrDocString, pdwHelpContext, pBstrHelpFile);

    internal unsafe Windows.Win32.Foundation.HRESULT IsName(Windows.Win32.Foundation.PWSTR szNameBuf, uint lHashVal, Windows.Win32.Foundation.BOOL* pfName)
        => ((Vtbl*)lpVtbl)->IsName_11((ITypeLib*)Unsafe.AsPointer(ref this), szNameBuf, lHashVal, pfName);

    internal unsafe Windows.Win32.Foundation.HRESULT FindName(Windows.Win32.Foundation.PWSTR szNameBuf, uint lHashVal, ITypeInfo** ppTInfo, int* rgMemId, ushort* pcFound)
        => ((Vtbl*)lpVtbl)->FindName_12((ITypeLib*)Unsafe.AsPointer(ref this), szNameBuf, lHashVal, ppTInfo, rgMemId, pcFound);

    internal unsafe void ReleaseTLibAttr(TLIBATTR* pTLibAttr)
        => ((Vtbl*)lpVtbl)->ReleaseTLibAttr_13((ITypeLib*)Unsafe.AsPointer(ref this), pTLibAttr);

    static ref readonly global::System.Guid IComIID.Guid => ref IID_Guid;

    static unsafe void IVTable<ITypeLib, Vtbl>.PopulateVTable(Vtbl* vtable)
    {
        vtable->GetTypeInfoCount_4 = &GetTypeInfoCount;
        vtable->GetTypeInfo_5 = &GetTypeInfo;
        vtable->GetTypeInfoType_6 = &GetTypeInfoType;
        vtable->GetTypeInfoOfGuid_7 = &GetTypeInfoOfGuid;
        vtable->GetLibAttr_8 = &GetLibAttr;
        vtable->GetTypeComp_9 = &GetTypeComp;
        vtable->GetDocumentation_10 = &GetDocumentation;
        vtable->IsName_11 = &IsName;
        vtable->FindName_12 = &FindName;
        vtable->ReleaseTLibAttr_13 = &ReleaseTLibAttr;
    }
}
