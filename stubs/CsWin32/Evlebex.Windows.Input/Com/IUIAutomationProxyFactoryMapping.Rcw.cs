// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the calling (RCW) half of IUIAutomationProxyFactoryMapping, whose other half is Evlebex.Windows.Input/src/Windows/Win32/UI/Accessibility/IUIAutomationProxyFactoryMapping.cs: a method per vtable slot that
// calls through the object's own vtable, IUnknown's QueryInterface/AddRef/Release, the IID and PopulateVTable.

using global::System.Runtime.CompilerServices;

namespace Windows.Win32.UI.Accessibility;

internal partial struct IUIAutomationProxyFactoryMapping
{
    /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.QueryInterface(global::System.Guid*, void**)" />
    internal unsafe global::Windows.Win32.Foundation.HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
        => ((delegate* unmanaged[Stdcall]<IUIAutomationProxyFactoryMapping*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT>)lpVtbl[0])((IUIAutomationProxyFactoryMapping*)Unsafe.AsPointer(ref this), riid, ppvObject);

    internal unsafe uint AddRef()
        => ((delegate* unmanaged[Stdcall]<IUIAutomationProxyFactoryMapping*, uint>)lpVtbl[1])((IUIAutomationProxyFactoryMapping*)Unsafe.AsPointer(ref this));

    internal unsafe uint Release()
        => ((delegate* unmanaged[Stdcall]<IUIAutomationProxyFactoryMapping*, uint>)lpVtbl[2])((IUIAutomationProxyFactoryMapping*)Unsafe.AsPointer(ref this));

    internal unsafe global::Windows.Win32.Foundation.HRESULT get_Count(uint* count)
        => ((Vtbl*)lpVtbl)->get_Count_4((IUIAutomationProxyFactoryMapping*)Unsafe.AsPointer(ref this), count);

    internal unsafe global::Windows.Win32.Foundation.HRESULT GetTable(global::Windows.Win32.System.Com.SAFEARRAY** table)
        => ((Vtbl*)lpVtbl)->GetTable_5((IUIAutomationProxyFactoryMapping*)Unsafe.AsPointer(ref this), table);

    internal unsafe global::Windows.Win32.Foundation.HRESULT GetEntry(uint index, global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryEntry** entry)
        => ((Vtbl*)lpVtbl)->GetEntry_6((IUIAutomationProxyFactoryMapping*)Unsafe.AsPointer(ref this), index, entry);

    internal unsafe global::Windows.Win32.Foundation.HRESULT SetTable(global::Windows.Win32.System.Com.SAFEARRAY* factoryList)
        => ((Vtbl*)lpVtbl)->SetTable_7((IUIAutomationProxyFactoryMapping*)Unsafe.AsPointer(ref this), factoryList);

    internal unsafe global::Windows.Win32.Foundation.HRESULT InsertEntries(uint before, global::Windows.Win32.System.Com.SAFEARRAY* factoryList)
        => ((Vtbl*)lpVtbl)->InsertEntries_8((IUIAutomationProxyFactoryMapping*)Unsafe.AsPointer(ref this), before, factoryList);

    internal unsafe global::Windows.Win32.Foundation.HRESULT InsertEntry(uint before, global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryEntry* factory)
        => ((Vtbl*)lpVtbl)->InsertEntry_9((IUIAutomationProxyFactoryMapping*)Unsafe.AsPointer(ref this), before, factory);

    internal unsafe global::Windows.Win32.Foundation.HRESULT RemoveEntry(uint index)
        => ((Vtbl*)lpVtbl)->RemoveEntry_10((IUIAutomationProxyFactoryMapping*)Unsafe.AsPointer(ref this), index);

    internal unsafe global::Windows.Win32.Foundation.HRESULT ClearTable()
        => ((Vtbl*)lpVtbl)->ClearTable_11((IUIAutomationProxyFactoryMapping*)Unsafe.AsPointer(ref this));

    internal unsafe global::Windows.Win32.Foundation.HRESULT RestoreDefaultTable()
        => ((Vtbl*)lpVtbl)->RestoreDefaultTable_12((IUIAutomationProxyFactoryMapping*)Unsafe.AsPointer(ref this));

    static ref readonly global::System.Guid IComIID.Guid => ref IID_Guid;

    static unsafe void IVTable<IUIAutomationProxyFactoryMapping, Vtbl>.PopulateVTable(Vtbl* vtable)
    {
        vtable->get_Count_4 = &get_Count;
        vtable->GetTable_5 = &GetTable;
        vtable->GetEntry_6 = &GetEntry;
        vtable->SetTable_7 = &SetTable;
        vtable->InsertEntries_8 = &InsertEntries;
        vtable->InsertEntry_9 = &InsertEntry;
        vtable->RemoveEntry_10 = &RemoveEntry;
        vtable->ClearTable_11 = &ClearTable;
        vtable->RestoreDefaultTable_12 = &RestoreDefaultTable;
    }
}
