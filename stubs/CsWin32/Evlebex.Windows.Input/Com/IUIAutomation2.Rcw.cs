// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the calling (RCW) half of IUIAutomation2, whose other half is Evlebex.Windows.Input/src/Windows/Win32/UI/Accessibility/IUIAutomation2.cs: a method per vtable slot that
// calls through the object's own vtable, IUnknown's QueryInterface/AddRef/Release, the IID and PopulateVTable.

using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.System.Variant;

namespace Windows.Win32.UI.Accessibility;

internal partial struct IUIAutomation2
{
    /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.QueryInterface(global::System.Guid*, void**)" />
    internal unsafe global::Windows.Win32.Foundation.HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
        => ((delegate* unmanaged[Stdcall]<IUIAutomation2*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT>)lpVtbl[0])((IUIAutomation2*)Unsafe.AsPointer(ref this), riid, ppvObject);

    internal unsafe uint AddRef()
        => ((delegate* unmanaged[Stdcall]<IUIAutomation2*, uint>)lpVtbl[1])((IUIAutomation2*)Unsafe.AsPointer(ref this));

    internal unsafe uint Release()
        => ((delegate* unmanaged[Stdcall]<IUIAutomation2*, uint>)lpVtbl[2])((IUIAutomation2*)Unsafe.AsPointer(ref this));

    internal unsafe HRESULT CompareElements(IUIAutomationElement* el1, IUIAutomationElement* el2, BOOL* areSame)
        => ((Vtbl*)lpVtbl)->CompareElements_4((IUIAutomation2*)Unsafe.AsPointer(ref this), el1, el2, areSame);

    internal unsafe HRESULT CompareRuntimeIds(SAFEARRAY* runtimeId1, SAFEARRAY* runtimeId2, BOOL* areSame)
        => ((Vtbl*)lpVtbl)->CompareRuntimeIds_5((IUIAutomation2*)Unsafe.AsPointer(ref this), runtimeId1, runtimeId2, areSame);

    internal unsafe HRESULT GetRootElement(IUIAutomationElement** root)
        => ((Vtbl*)lpVtbl)->GetRootElement_6((IUIAutomation2*)Unsafe.AsPointer(ref this), root);

    internal unsafe HRESULT ElementFromHandle(HWND hwnd, IUIAutomationElement** element)
        => ((Vtbl*)lpVtbl)->ElementFromHandle_7((IUIAutomation2*)Unsafe.AsPointer(ref this), hwnd, element);

    internal unsafe HRESULT ElementFromPoint(Point pt, IUIAutomationElement** element)
        => ((Vtbl*)lpVtbl)->ElementFromPoint_8((IUIAutomation2*)Unsafe.AsPointer(ref this), pt, element);

    internal unsafe HRESULT GetFocusedElement(IUIAutomationElement** element)
        => ((Vtbl*)lpVtbl)->GetFocusedElement_9((IUIAutomation2*)Unsafe.AsPointer(ref this), element);

    internal unsafe HRESULT GetRootElementBuildCache(IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** root)
        => ((Vtbl*)lpVtbl)->GetRootElementBuildCache_10((IUIAutomation2*)Unsafe.AsPointer(ref this), cacheRequest, root);

    internal unsafe HRESULT ElementFromHandleBuildCache(HWND hwnd, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** element)
        => ((Vtbl*)lpVtbl)->ElementFromHandleBuildCache_11((IUIAutomation2*)Unsafe.AsPointer(ref this), hwnd, cacheRequest, element);

    internal unsafe HRESULT ElementFromPointBuildCache(Point pt, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** element)
        => ((Vtbl*)lpVtbl)->ElementFromPointBuildCache_12((IUIAutomation2*)Unsafe.AsPointer(ref this), pt, cacheRequest, element);

    internal unsafe HRESULT GetFocusedElementBuildCache(IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** element)
        => ((Vtbl*)lpVtbl)->GetFocusedElementBuildCache_13((IUIAutomation2*)Unsafe.AsPointer(ref this), cacheRequest, element);

    internal unsafe HRESULT CreateTreeWalker(IUIAutomationCondition* pCondition, IUIAutomationTreeWalker** walker)
        => ((Vtbl*)lpVtbl)->CreateTreeWalker_14((IUIAutomation2*)Unsafe.AsPointer(ref this), pCondition, walker);

    internal unsafe HRESULT get_ControlViewWalker(IUIAutomationTreeWalker** walker)
        => ((Vtbl*)lpVtbl)->get_ControlViewWalker_15((IUIAutomation2*)Unsafe.AsPointer(ref this), walker);

    internal unsafe HRESULT get_ContentViewWalker(IUIAutomationTreeWalker** walker)
        => ((Vtbl*)lpVtbl)->get_ContentViewWalker_16((IUIAutomation2*)Unsafe.AsPointer(ref this), walker);

    internal unsafe HRESULT get_RawViewWalker(IUIAutomationTreeWalker** walker)
        => ((Vtbl*)lpVtbl)->get_RawViewWalker_17((IUIAutomation2*)Unsafe.AsPointer(ref this), walker);

    internal unsafe HRESULT get_RawViewCondition(IUIAutomationCondition** condition)
        => ((Vtbl*)lpVtbl)->get_RawViewCondition_18((IUIAutomation2*)Unsafe.AsPointer(ref this), condition);

    internal unsafe HRESULT get_ControlViewCondition(IUIAutomationCondition** condition)
        => ((Vtbl*)lpVtbl)->get_ControlViewCondition_19((IUIAutomation2*)Unsafe.AsPointer(ref this), condition);

    internal unsafe HRESULT get_ContentViewCondition(IUIAutomationCondition** condition)
        => ((Vtbl*)lpVtbl)->get_ContentViewCondition_20((IUIAutomation2*)Unsafe.AsPointer(ref this), condition);

    internal unsafe HRESULT CreateCacheRequest(IUIAutomationCacheRequest** cacheRequest)
        => ((Vtbl*)lpVtbl)->CreateCacheRequest_21((IUIAutomation2*)Unsafe.AsPointer(ref this), cacheRequest);

    internal unsafe HRESULT CreateTrueCondition(IUIAutomationCondition** newCondition)
        => ((Vtbl*)lpVtbl)->CreateTrueCondition_22((IUIAutomation2*)Unsafe.AsPointer(ref this), newCondition);

    internal unsafe HRESULT CreateFalseCondition(IUIAutomationCondition** newCondition)
        => ((Vtbl*)lpVtbl)->CreateFalseCondition_23((IUIAutomation2*)Unsafe.AsPointer(ref this), newCondition);

    internal unsafe HRESULT CreatePropertyCondition(UIA_PROPERTY_ID propertyId, VARIANT value, IUIAutomationCondition** newCondition)
        => ((Vtbl*)lpVtbl)->CreatePropertyCondition_24((IUIAutomation2*)Unsafe.AsPointer(ref this), propertyId, value, newCondition);

    internal unsafe HRESULT CreatePropertyConditionEx(UIA_PROPERTY_ID propertyId, VARIANT value, PropertyConditionFlags flags, IUIAutomationCondition** newCondition)
        => ((Vtbl*)lpVtbl)->CreatePropertyConditionEx_25((IUIAutomation2*)Unsafe.AsPointer(ref this), propertyId, value, flags, newCondition);

    internal unsafe HRESULT CreateAndCondition(IUIAutomationCondition* condition1, IUIAutomationCondition* condition2, IUIAutomationCondition** newCondition)
        => ((Vtbl*)lpVtbl)->CreateAndCondition_26((IUIAutomation2*)Unsafe.AsPointer(ref this), condition1, condition2, newCondition);

    internal unsafe HRESULT CreateAndConditionFromArray(SAFEARRAY* conditions, IUIAutomationCondition** newCondition)
        => ((Vtbl*)lpVtbl)->CreateAndConditionFromArray_27((IUIAutomation2*)Unsafe.AsPointer(ref this), conditions, newCondition);

    internal unsafe HRESULT CreateAndConditionFromNativeArray(IUIAutomationCondition** conditions, int conditionCount, IUIAutomationCondition** newCondition)
        => ((Vtbl*)lpVtbl)->CreateAndConditionFromNativeArray_28((IUIAutomation2*)Unsafe.AsPointer(ref this), conditions, conditionCount, newCondition);

    internal unsafe HRESULT CreateOrCondition(IUIAutomationCondition* condition1, IUIAutomationCondition* condition2, IUIAutomationCondition** newCondition)
        => ((Vtbl*)lpVtbl)->CreateOrCondition_29((IUIAutomation2*)Unsafe.AsPointer(ref this), condition1, condition2, newCondition);

    internal unsafe HRESULT CreateOrConditionFromArray(SAFEARRAY* conditions, IUIAutomationCondition** newCondition)
        => ((Vtbl*)lpVtbl)->CreateOrConditionFromArray_30((IUIAutomation2*)Unsafe.AsPointer(ref this), conditions, newCondition);

    internal unsafe HRESULT CreateOrConditionFromNativeArray(IUIAutomationCondition** conditions, int conditionCount, IUIAutomationCondition** newCondition)
        => ((Vtbl*)lpVtbl)->CreateOrConditionFromNativeArray_31((IUIAutomation2*)Unsafe.AsPointer(ref this), conditions, conditionCount, newCondition);

    internal unsafe HRESULT CreateNotCondition(IUIAutomationCondition* condition, IUIAutomationCondition** newCondition)
        => ((Vtbl*)lpVtbl)->CreateNotCondition_32((IUIAutomation2*)Unsafe.AsPointer(ref this), condition, newCondition);

    internal unsafe HRESULT AddAutomationEventHandler(UIA_EVENT_ID eventId, IUIAutomationElement* element, TreeScope scope, IUIAutomationCacheRequest* cacheRequest, IUIAutomationEventHandler* handler)
        => ((Vtbl*)lpVtbl)->AddAutomationEventHandler_33((IUIAutomation2*)Unsafe.AsPointer(ref this), eventId, element, scope, cacheRequest, handler);

    internal unsafe HRESULT RemoveAutomationEventHandler(UIA_EVENT_ID eventId, IUIAutomationElement* element, IUIAutomationEventHandler* handler)
        => ((Vtbl*)lpVtbl)->RemoveAutomationEventHandler_34((IUIAutomation2*)Unsafe.AsPointer(ref this), eventId, element, handler);

    internal unsafe HRESULT AddPropertyChangedEventHandlerNativeArray(IUIAutomationElement* element, TreeScope scope, IUIAutomationCacheRequest* cacheRequest, IUIAutomationPropertyChangedEventHandler* handler, UIA_PROPERTY_ID* propertyArray, int propertyCount)
        => ((Vtbl*)lpVtbl)->AddPropertyChangedEventHandlerNativeArray_35((IUIAutomation2*)Unsafe.AsPointer(ref this), element, scope, cacheRequest, handler, propertyArray, propertyCount);

    internal unsafe HRESULT AddPropertyChangedEventHandler(IUIAutomationElement* element, TreeScope scope, IUIAutomationCacheRequest* cacheRequest, IUIAutomationPropertyChangedEventHandler* handler, SAFEARRAY* propertyArray)
        => ((Vtbl*)lpVtbl)->AddPropertyChangedEventHandler_36((IUIAutomation2*)Unsafe.AsPointer(ref this), element, scope, cacheRequest, handler, propertyArray);

    internal unsafe HRESULT RemovePropertyChangedEventHandler(IUIAutomationElement* element, IUIAutomationPropertyChangedEventHandler* handler)
        => ((Vtbl*)lpVtbl)->RemovePropertyChangedEventHandler_37((IUIAutomation2*)Unsafe.AsPointer(ref this), element, handler);

    internal unsafe HRESULT AddStructureChangedEventHandler(IUIAutomationElement* element, TreeScope scope, IUIAutomationCacheRequest* cacheRequest, IUIAutomationStructureChangedEventHandler* handler)
        => ((Vtbl*)lpVtbl)->AddStructureChangedEventHandler_38((IUIAutomation2*)Unsafe.AsPointer(ref this), element, scope, cacheRequest, handler);

    internal unsafe HRESULT RemoveStructureChangedEventHandler(IUIAutomationElement* element, IUIAutomationStructureChangedEventHandler* handler)
        => ((Vtbl*)lpVtbl)->RemoveStructureChangedEventHandler_39((IUIAutomation2*)Unsafe.AsPointer(ref this), element, handler);

    internal unsafe HRESULT AddFocusChangedEventHandler(IUIAutomationCacheRequest* cacheRequest, IUIAutomationFocusChangedEventHandler* handler)
        => ((Vtbl*)lpVtbl)->AddFocusChangedEventHandler_40((IUIAutomation2*)Unsafe.AsPointer(ref this), cacheRequest, handler);

    internal unsafe HRESULT RemoveFocusChangedEventHandler(IUIAutomationFocusChangedEventHandler* handler)
        => ((Vtbl*)lpVtbl)->RemoveFocusChangedEventHandler_41((IUIAutomation2*)Unsafe.AsPointer(ref this), handler);

    internal unsafe HRESULT RemoveAllEventHandlers()
        => ((Vtbl*)lpVtbl)->RemoveAllEventHandlers_42((IUIAutomation2*)Unsafe.AsPointer(ref this));

    internal unsafe HRESULT IntNativeArrayToSafeArray(int* array, int arrayCount, SAFEARRAY** safeArray)
        => ((Vtbl*)lpVtbl)->IntNativeArrayToSafeArray_43((IUIAutomation2*)Unsafe.AsPointer(ref this), array, arrayCount, safeArray);

    internal unsafe HRESULT IntSafeArrayToNativeArray(SAFEARRAY* intArray, int** array, int* arrayCount)
        => ((Vtbl*)lpVtbl)->IntSafeArrayToNativeArray_44((IUIAutomation2*)Unsafe.AsPointer(ref this), intArray, array, arrayCount);

    internal unsafe HRESULT RectToVariant(Windows.Win32.Foundation.RECT rc, VARIANT* var)
        => ((Vtbl*)lpVtbl)->RectToVariant_45((IUIAutomation2*)Unsafe.AsPointer(ref this), rc, var);

    internal unsafe HRESULT VariantToRect(VARIANT var, Windows.Win32.Foundation.RECT* rc)
        => ((Vtbl*)lpVtbl)->VariantToRect_46((IUIAutomation2*)Unsafe.AsPointer(ref this), var, rc);

    internal unsafe HRESULT SafeArrayToRectNativeArray(SAFEARRAY* rects, Windows.Win32.Foundation.RECT** rectArray, int* rectArrayCount)
        => ((Vtbl*)lpVtbl)->SafeArrayToRectNativeArray_47((IUIAutomation2*)Unsafe.AsPointer(ref this), rects, rectArray, rectArrayCount);

    internal unsafe HRESULT CreateProxyFactoryEntry(IUIAutomationProxyFactory* factory, IUIAutomationProxyFactoryEntry** factoryEntry)
        => ((Vtbl*)lpVtbl)->CreateProxyFactoryEntry_48((IUIAutomation2*)Unsafe.AsPointer(ref this), factory, factoryEntry);

    internal unsafe HRESULT get_ProxyFactoryMapping(IUIAutomationProxyFactoryMapping** factoryMapping)
        => ((Vtbl*)lpVtbl)->get_ProxyFactoryMapping_49((IUIAutomation2*)Unsafe.AsPointer(ref this), factoryMapping);

    internal unsafe HRESULT GetPropertyProgrammaticName(UIA_PROPERTY_ID property, BSTR* name)
        => ((Vtbl*)lpVtbl)->GetPropertyProgrammaticName_50((IUIAutomation2*)Unsafe.AsPointer(ref this), property, name);

    internal unsafe HRESULT GetPatternProgrammaticName(UIA_PATTERN_ID pattern, BSTR* name)
        => ((Vtbl*)lpVtbl)->GetPatternProgrammaticName_51((IUIAutomation2*)Unsafe.AsPointer(ref this), pattern, name);

    internal unsafe HRESULT PollForPotentialSupportedPatterns(IUIAutomationElement* pElement, SAFEARRAY** patternIds, SAFEARRAY** patternNames)
        => ((Vtbl*)lpVtbl)->PollForPotentialSupportedPatterns_52((IUIAutomation2*)Unsafe.AsPointer(ref this), pElement, patternIds, patternNames);

    internal unsafe HRESULT PollForPotentialSupportedProperties(IUIAutomationElement* pElement, SAFEARRAY** propertyIds, SAFEARRAY** propertyNames)
        => ((Vtbl*)lpVtbl)->PollForPotentialSupportedProperties_53((IUIAutomation2*)Unsafe.AsPointer(ref this), pElement, propertyIds, propertyNames);

    internal unsafe HRESULT CheckNotSupported(VARIANT value, BOOL* isNotSupported)
        => ((Vtbl*)lpVtbl)->CheckNotSupported_54((IUIAutomation2*)Unsafe.AsPointer(ref this), value, isNotSupported);

    internal unsafe HRESULT get_ReservedNotSupportedValue(global::Windows.Win32.System.Com.IUnknown** notSupportedValue)
        => ((Vtbl*)lpVtbl)->get_ReservedNotSupportedValue_55((IUIAutomation2*)Unsafe.AsPointer(ref this), notSupportedValue);

    internal unsafe HRESULT get_ReservedMixedAttributeValue(global::Windows.Win32.System.Com.IUnknown** mixedAttributeValue)
        => ((Vtbl*)lpVtbl)->get_ReservedMixedAttributeValue_56((IUIAutomation2*)Unsafe.AsPointer(ref this), mixedAttributeValue);

    internal unsafe HRESULT ElementFromIAccessible(IAccessible* accessible, int childId, IUIAutomationElement** element)
        => ((Vtbl*)lpVtbl)->ElementFromIAccessible_57((IUIAutomation2*)Unsafe.AsPointer(ref this), accessible, childId, element);

    internal unsafe HRESULT ElementFromIAccessibleBuildCache(IAccessible* accessible, int childId, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** element)
        => ((Vtbl*)lpVtbl)->ElementFromIAccessibleBuildCache_58((IUIAutomation2*)Unsafe.AsPointer(ref this), accessible, childId, cacheRequest, element);

    internal unsafe HRESULT get_AutoSetFocus(BOOL* autoSetFocus)
        => ((Vtbl*)lpVtbl)->get_AutoSetFocus_59((IUIAutomation2*)Unsafe.AsPointer(ref this), autoSetFocus);

    internal unsafe HRESULT put_AutoSetFocus(BOOL autoSetFocus)
        => ((Vtbl*)lpVtbl)->put_AutoSetFocus_60((IUIAutomation2*)Unsafe.AsPointer(ref this), autoSetFocus);

    internal unsafe HRESULT get_ConnectionTimeout(uint* timeout)
        => ((Vtbl*)lpVtbl)->get_ConnectionTimeout_61((IUIAutomation2*)Unsafe.AsPointer(ref this), timeout);

    internal unsafe HRESULT put_ConnectionTimeout(uint timeout)
        => ((Vtbl*)lpVtbl)->put_ConnectionTimeout_62((IUIAutomation2*)Unsafe.AsPointer(ref this), timeout);

    internal unsafe HRESULT get_TransactionTimeout(uint* timeout)
        => ((Vtbl*)lpVtbl)->get_TransactionTimeout_63((IUIAutomation2*)Unsafe.AsPointer(ref this), timeout);

    internal unsafe HRESULT put_TransactionTimeout(uint timeout)
        => ((Vtbl*)lpVtbl)->put_TransactionTimeout_64((IUIAutomation2*)Unsafe.AsPointer(ref this), timeout);

    static ref readonly global::System.Guid IComIID.Guid => ref IID_Guid;

    static unsafe void IVTable<IUIAutomation2, Vtbl>.PopulateVTable(Vtbl* vtable)
    {
        vtable->CompareElements_4 = &CompareElements;
        vtable->CompareRuntimeIds_5 = &CompareRuntimeIds;
        vtable->GetRootElement_6 = &GetRootElement;
        vtable->ElementFromHandle_7 = &ElementFromHandle;
        vtable->ElementFromPoint_8 = &ElementFromPoint;
        vtable->GetFocusedElement_9 = &GetFocusedElement;
        vtable->GetRootElementBuildCache_10 = &GetRootElementBuildCache;
        vtable->ElementFromHandleBuildCache_11 = &ElementFromHandleBuildCache;
        vtable->ElementFromPointBuildCache_12 = &ElementFromPointBuildCache;
        vtable->GetFocusedElementBuildCache_13 = &GetFocusedElementBuildCache;
        vtable->CreateTreeWalker_14 = &CreateTreeWalker;
        vtable->get_ControlViewWalker_15 = &get_ControlViewWalker;
        vtable->get_ContentViewWalker_16 = &get_ContentViewWalker;
        vtable->get_RawViewWalker_17 = &get_RawViewWalker;
        vtable->get_RawViewCondition_18 = &get_RawViewCondition;
        vtable->get_ControlViewCondition_19 = &get_ControlViewCondition;
        vtable->get_ContentViewCondition_20 = &get_ContentViewCondition;
        vtable->CreateCacheRequest_21 = &CreateCacheRequest;
        vtable->CreateTrueCondition_22 = &CreateTrueCondition;
        vtable->CreateFalseCondition_23 = &CreateFalseCondition;
        vtable->CreatePropertyCondition_24 = &CreatePropertyCondition;
        vtable->CreatePropertyConditionEx_25 = &CreatePropertyConditionEx;
        vtable->CreateAndCondition_26 = &CreateAndCondition;
        vtable->CreateAndConditionFromArray_27 = &CreateAndConditionFromArray;
        vtable->CreateAndConditionFromNativeArray_28 = &CreateAndConditionFromNativeArray;
        vtable->CreateOrCondition_29 = &CreateOrCondition;
        vtable->CreateOrConditionFromArray_30 = &CreateOrConditionFromArray;
        vtable->CreateOrConditionFromNativeArray_31 = &CreateOrConditionFromNativeArray;
        vtable->CreateNotCondition_32 = &CreateNotCondition;
        vtable->AddAutomationEventHandler_33 = &AddAutomationEventHandler;
        vtable->RemoveAutomationEventHandler_34 = &RemoveAutomationEventHandler;
        vtable->AddPropertyChangedEventHandlerNativeArray_35 = &AddPropertyChangedEventHandlerNativeArray;
        vtable->AddPropertyChangedEventHandler_36 = &AddPropertyChangedEventHandler;
        vtable->RemovePropertyChangedEventHandler_37 = &RemovePropertyChangedEventHandler;
        vtable->AddStructureChangedEventHandler_38 = &AddStructureChangedEventHandler;
        vtable->RemoveStructureChangedEventHandler_39 = &RemoveStructureChangedEventHandler;
        vtable->AddFocusChangedEventHandler_40 = &AddFocusChangedEventHandler;
        vtable->RemoveFocusChangedEventHandler_41 = &RemoveFocusChangedEventHandler;
        vtable->RemoveAllEventHandlers_42 = &RemoveAllEventHandlers;
        vtable->IntNativeArrayToSafeArray_43 = &IntNativeArrayToSafeArray;
        vtable->IntSafeArrayToNativeArray_44 = &IntSafeArrayToNativeArray;
        vtable->RectToVariant_45 = &RectToVariant;
        vtable->VariantToRect_46 = &VariantToRect;
        vtable->SafeArrayToRectNativeArray_47 = &SafeArrayToRectNativeArray;
        vtable->CreateProxyFactoryEntry_48 = &CreateProxyFactoryEntry;
        vtable->get_ProxyFactoryMapping_49 = &get_ProxyFactoryMapping;
        vtable->GetPropertyProgrammaticName_50 = &GetPropertyProgrammaticName;
        vtable->GetPatternProgrammaticName_51 = &GetPatternProgrammaticName;
        vtable->PollForPotentialSupportedPatterns_52 = &PollForPotentialSupportedPatterns;
        vtable->PollForPotentialSupportedProperties_53 = &PollForPotentialSupportedProperties;
        vtable->CheckNotSupported_54 = &CheckNotSupported;
        vtable->get_ReservedNotSupportedValue_55 = &get_ReservedNotSupportedValue;
        vtable->get_ReservedMixedAttributeValue_56 = &get_ReservedMixedAttributeValue;
        vtable->ElementFromIAccessible_57 = &ElementFromIAccessible;
        vtable->ElementFromIAccessibleBuildCache_58 = &ElementFromIAccessibleBuildCache;
        vtable->get_AutoSetFocus_59 = &get_AutoSetFocus;
        vtable->put_AutoSetFocus_60 = &put_AutoSetFocus;
        vtable->get_ConnectionTimeout_61 = &get_ConnectionTimeout;
        vtable->put_ConnectionTimeout_62 = &put_ConnectionTimeout;
        vtable->get_TransactionTimeout_63 = &get_TransactionTimeout;
        vtable->put_TransactionTimeout_64 = &put_TransactionTimeout;
    }
}
