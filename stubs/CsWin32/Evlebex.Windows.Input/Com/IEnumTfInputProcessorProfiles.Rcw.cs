// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the calling (RCW) half of IEnumTfInputProcessorProfiles, whose other half is Evlebex.Windows.Input/src/Windows/Win32/Foundation/NativeMethods.cs: a method per vtable slot that
// calls through the object's own vtable, IUnknown's QueryInterface/AddRef/Release, the IID and PopulateVTable.

using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.UI.TextServices;

namespace Windows.Win32.UI.TextServices;

internal partial struct IEnumTfInputProcessorProfiles
{
    /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.QueryInterface(global::System.Guid*, void**)" />
    internal unsafe global::Windows.Win32.Foundation.HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
        => ((delegate* unmanaged[Stdcall]<IEnumTfInputProcessorProfiles*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT>)lpVtbl[0])((IEnumTfInputProcessorProfiles*)Unsafe.AsPointer(ref this), riid, ppvObject);

    internal unsafe uint AddRef()
        => ((delegate* unmanaged[Stdcall]<IEnumTfInputProcessorProfiles*, uint>)lpVtbl[1])((IEnumTfInputProcessorProfiles*)Unsafe.AsPointer(ref this));

    internal unsafe uint Release()
        => ((delegate* unmanaged[Stdcall]<IEnumTfInputProcessorProfiles*, uint>)lpVtbl[2])((IEnumTfInputProcessorProfiles*)Unsafe.AsPointer(ref this));

    internal unsafe HRESULT Clone(IEnumTfInputProcessorProfiles** ppEnum)
        => ((Vtbl*)lpVtbl)->Clone_4((IEnumTfInputProcessorProfiles*)Unsafe.AsPointer(ref this), ppEnum);

    internal unsafe HRESULT Next(uint ulCount, TF_INPUTPROCESSORPROFILE* pProfile, uint* pcFetch)
        => ((Vtbl*)lpVtbl)->Next_5((IEnumTfInputProcessorProfiles*)Unsafe.AsPointer(ref this), ulCount, pProfile, pcFetch);

    internal unsafe HRESULT Reset()
        => ((Vtbl*)lpVtbl)->Reset_6((IEnumTfInputProcessorProfiles*)Unsafe.AsPointer(ref this));

    internal unsafe HRESULT Skip(uint ulCount)
        => ((Vtbl*)lpVtbl)->Skip_7((IEnumTfInputProcessorProfiles*)Unsafe.AsPointer(ref this), ulCount);

    static ref readonly global::System.Guid IComIID.Guid => ref IID_Guid;

    static unsafe void IVTable<IEnumTfInputProcessorProfiles, Vtbl>.PopulateVTable(Vtbl* vtable)
    {
        vtable->Clone_4 = &Clone;
        vtable->Next_5 = &Next;
        vtable->Reset_6 = &Reset;
        vtable->Skip_7 = &Skip;
    }
}
