// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the calling (RCW) half of IUIAutomationStructureChangedEventHandler, whose other half is Evlebex.Windows.Input/src/Windows/Win32/UI/Accessibility/IUIAutomationStructureChangedEventHandler.cs: a method per vtable slot that
// calls through the object's own vtable, IUnknown's QueryInterface/AddRef/Release, the IID and PopulateVTable.

using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;

namespace Windows.Win32.UI.Accessibility;

internal partial struct IUIAutomationStructureChangedEventHandler
{
    /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.QueryInterface(global::System.Guid*, void**)" />
    internal unsafe global::Windows.Win32.Foundation.HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
        => ((delegate* unmanaged[Stdcall]<IUIAutomationStructureChangedEventHandler*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT>)lpVtbl[0])((IUIAutomationStructureChangedEventHandler*)Unsafe.AsPointer(ref this), riid, ppvObject);

    internal unsafe uint AddRef()
        => ((delegate* unmanaged[Stdcall]<IUIAutomationStructureChangedEventHandler*, uint>)lpVtbl[1])((IUIAutomationStructureChangedEventHandler*)Unsafe.AsPointer(ref this));

    internal unsafe uint Release()
        => ((delegate* unmanaged[Stdcall]<IUIAutomationStructureChangedEventHandler*, uint>)lpVtbl[2])((IUIAutomationStructureChangedEventHandler*)Unsafe.AsPointer(ref this));

    internal unsafe global::Windows.Win32.Foundation.HRESULT HandleStructureChangedEvent(global::Windows.Win32.UI.Accessibility.IUIAutomationElement* sender, global::Windows.Win32.UI.Accessibility.StructureChangeType changeType, global::Windows.Win32.System.Com.SAFEARRAY* runtimeId)
        => ((Vtbl*)lpVtbl)->HandleStructureChangedEvent_4((IUIAutomationStructureChangedEventHandler*)Unsafe.AsPointer(ref this), sender, changeType, runtimeId);

    static ref readonly global::System.Guid IComIID.Guid => ref IID_Guid;

    static unsafe void IVTable<IUIAutomationStructureChangedEventHandler, Vtbl>.PopulateVTable(Vtbl* vtable)
    {
        vtable->HandleStructureChangedEvent_4 = &HandleStructureChangedEvent;
    }
}
