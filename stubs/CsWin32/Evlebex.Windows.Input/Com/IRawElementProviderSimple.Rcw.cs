// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the calling (RCW) half of IRawElementProviderSimple, whose other half is Evlebex.Windows.Input/src/Windows/Win32/UI/Accessibility/IRawElementProviderSimple.cs: a method per vtable slot that
// calls through the object's own vtable, IUnknown's QueryInterface/AddRef/Release, the IID and PopulateVTable.

using Windows.Win32.Foundation;
using global::System.Runtime.CompilerServices;

namespace Windows.Win32.UI.Accessibility;

internal partial struct IRawElementProviderSimple
{
    /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.QueryInterface(global::System.Guid*, void**)" />
    internal unsafe global::Windows.Win32.Foundation.HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
        => ((delegate* unmanaged[Stdcall]<IRawElementProviderSimple*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT>)lpVtbl[0])((IRawElementProviderSimple*)Unsafe.AsPointer(ref this), riid, ppvObject);

    internal unsafe uint AddRef()
        => ((delegate* unmanaged[Stdcall]<IRawElementProviderSimple*, uint>)lpVtbl[1])((IRawElementProviderSimple*)Unsafe.AsPointer(ref this));

    internal unsafe uint Release()
        => ((delegate* unmanaged[Stdcall]<IRawElementProviderSimple*, uint>)lpVtbl[2])((IRawElementProviderSimple*)Unsafe.AsPointer(ref this));

    internal unsafe HRESULT get_ProviderOptions(ProviderOptions* pRetVal)
        => ((Vtbl*)lpVtbl)->get_ProviderOptions_4((IRawElementProviderSimple*)Unsafe.AsPointer(ref this), pRetVal);

    internal unsafe HRESULT GetPatternProvider(UIA_PATTERN_ID patternId, global::Windows.Win32.System.Com.IUnknown** pRetVal)
        => ((Vtbl*)lpVtbl)->GetPatternProvider_5((IRawElementProviderSimple*)Unsafe.AsPointer(ref this), patternId, pRetVal);

    internal unsafe HRESULT GetPropertyValue(UIA_PROPERTY_ID propertyId, global::Windows.Win32.System.Variant.VARIANT* pRetVal)
        => ((Vtbl*)lpVtbl)->GetPropertyValue_6((IRawElementProviderSimple*)Unsafe.AsPointer(ref this), propertyId, pRetVal);

    internal unsafe HRESULT get_HostRawElementProvider(IRawElementProviderSimple** pRetVal)
        => ((Vtbl*)lpVtbl)->get_HostRawElementProvider_7((IRawElementProviderSimple*)Unsafe.AsPointer(ref this), pRetVal);

    static ref readonly global::System.Guid IComIID.Guid => ref IID_Guid;

    static unsafe void IVTable<IRawElementProviderSimple, Vtbl>.PopulateVTable(Vtbl* vtable)
    {
        vtable->get_ProviderOptions_4 = &get_ProviderOptions;
        vtable->GetPatternProvider_5 = &GetPatternProvider;
        vtable->GetPropertyValue_6 = &GetPropertyValue;
        vtable->get_HostRawElementProvider_7 = &get_HostRawElementProvider;
    }
}
