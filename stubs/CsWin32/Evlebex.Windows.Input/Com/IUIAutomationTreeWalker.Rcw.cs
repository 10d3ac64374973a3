// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the calling (RCW) half of IUIAutomationTreeWalker, whose other half is Evlebex.Windows.Input/src/Windows/Win32/UI/Accessibility/IUIAutomationTreeWalker.cs: a method per vtable slot that
// calls through the object's own vtable, IUnknown's QueryInterface/AddRef/Release, the IID and PopulateVTable.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::System.Runtime.Versioning;
using global::Windows.Win32.Foundation;
using global::Windows.Win32.System.Com;

namespace Windows.Win32.UI.Accessibility;

internal partial struct IUIAutomationTreeWalker
{
    /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.QueryInterface(global::System.Guid*, void**)" />
    internal unsafe global::Windows.Win32.Foundation.HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
        => ((delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT>)lpVtbl[0])((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), riid, ppvObject);

    internal unsafe uint AddRef()
        => ((delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, uint>)lpVtbl[1])((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this));

    internal unsafe uint Release()
        => ((delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, uint>)lpVtbl[2])((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this));

    internal unsafe HRESULT GetParentElement(IUIAutomationElement* element, IUIAutomationElement** parent)
        => ((Vtbl*)lpVtbl)->GetParentElement_4((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), element, parent);

    internal unsafe HRESULT GetFirstChildElement(IUIAutomationElement* element, IUIAutomationElement** first)
        => ((Vtbl*)lpVtbl)->GetFirstChildElement_5((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), element, first);

    internal unsafe HRESULT GetLastChildElement(IUIAutomationElement* element, IUIAutomationElement** last)
        => ((Vtbl*)lpVtbl)->GetLastChildElement_6((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), element, last);

    internal unsafe HRESULT GetNextSiblingElement(IUIAutomationElement* element, IUIAutomationElement** next)
        => ((Vtbl*)lpVtbl)->GetNextSiblingElement_7((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), element, next);

    internal unsafe HRESULT GetPreviousSiblingElement(IUIAutomationElement* element, IUIAutomationElement** previous)
        => ((Vtbl*)lpVtbl)->GetPreviousSiblingElement_8((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), element, previous);

    internal unsafe HRESULT NormalizeElement(IUIAutomationElement* element, IUIAutomationElement** normalized)
        => ((Vtbl*)lpVtbl)->NormalizeElement_9((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), element, normalized);

    internal unsafe HRESULT GetParentElementBuildCache(IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** parent)
        => ((Vtbl*)lpVtbl)->GetParentElementBuildCache_10((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), element, cacheRequest, parent);

    internal unsafe HRESULT GetFirstChildElementBuildCache(IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** first)
        => ((Vtbl*)lpVtbl)->GetFirstChildElementBuildCache_11((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), element, cacheRequest, first);

    internal unsafe HRESULT GetLastChildElementBuildCache(IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** last)
        => ((Vtbl*)lpVtbl)->GetLastChildElementBuildCache_12((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), element, cacheRequest, last);

    internal unsafe HRESULT GetNextSiblingElementBuildCache(IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** next)
        => ((Vtbl*)lpVtbl)->GetNextSiblingElementBuildCache_13((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), element, cacheRequest, next);

    internal unsafe HRESULT GetPreviousSiblingElementBuildCache(IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** previous)
        => ((Vtbl*)lpVtbl)->GetPreviousSiblingElementBuildCache_14((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), element, cacheRequest, previous);

    internal unsafe HRESULT NormalizeElementBuildCache(IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** normalized)
        => ((Vtbl*)lpVtbl)->NormalizeElementBuildCache_15((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), element, cacheRequest, normalized);

    internal unsafe HRESULT get_Condition(IUIAutomationCondition** condition)
        => ((Vtbl*)lpVtbl)->get_Condition_16((IUIAutomationTreeWalker*)Unsafe.AsPointer(ref this), condition);

    static ref readonly global::System.Guid IComIID.Guid => ref IID_Guid;

    static unsafe void IVTable<IUIAutomationTreeWalker, Vtbl>.PopulateVTable(Vtbl* vtable)
    {
        vtable->GetParentElement_4 = &GetParentElement;
        vtable->GetFirstChildElement_5 = &GetFirstChildElement;
        vtable->GetLastChildElement_6 = &GetLastChildElement;
        vtable->GetNextSiblingElement_7 = &GetNextSiblingElement;
        vtable->GetPreviousSiblingElement_8 = &GetPreviousSiblingElement;
        vtable->NormalizeElement_9 = &NormalizeElement;
        vtable->GetParentElementBuildCache_10 = &GetParentElementBuildCache;
        vtable->GetFirstChildElementBuildCache_11 = &GetFirstChildElementBuildCache;
        vtable->GetLastChildElementBuildCache_12 = &GetLastChildElementBuildCache;
        vtable->GetNextSiblingElementBuildCache_13 = &GetNextSiblingElementBuildCache;
        vtable->GetPreviousSiblingElementBuildCache_14 = &GetPreviousSiblingElementBuildCache;
        vtable->NormalizeElementBuildCache_15 = &NormalizeElementBuildCache;
        vtable->get_Condition_16 = &get_Condition;
    }
}
