using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.System.Variant;

namespace Windows.Win32.UI.Accessibility;

[Guid("34723AFF-0C9D-49D0-9896-7AB52DF8CD8A")]
[global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct IUIAutomation2 : IVTable<IUIAutomation2, IUIAutomation2.Vtbl>, IVTable, IComIID
{
	private unsafe void** lpVtbl;

	internal unsafe HRESULT QueryInterface<T>(out T* ppvObject) where T : unmanaged
	{
		Guid iID = typeof(T).GUID;
		void* pointer;
		HRESULT result = QueryInterface(&iID, &pointer);
		ppvObject = (T*)pointer;
		return result;
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CompareElements(IUIAutomation2* pThis, IUIAutomationElement* el1, IUIAutomationElement* el2, BOOL* areSame)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CompareElements(el1, el2, areSame);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CompareRuntimeIds(IUIAutomation2* pThis, SAFEARRAY* runtimeId1, SAFEARRAY* runtimeId2, BOOL* areSame)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CompareRuntimeIds(runtimeId1, runtimeId2, areSame);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT GetRootElement(IUIAutomation2* pThis, IUIAutomationElement** root)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.GetRootElement(root);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT ElementFromHandle(IUIAutomation2* pThis, HWND hwnd, IUIAutomationElement** element)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.ElementFromHandle(hwnd, element);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT ElementFromPoint(IUIAutomation2* pThis, Point pt, IUIAutomationElement** element)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.ElementFromPoint(pt, element);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT GetFocusedElement(IUIAutomation2* pThis, IUIAutomationElement** element)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.GetFocusedElement(element);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT GetRootElementBuildCache(IUIAutomation2* pThis, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** root)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.GetRootElementBuildCache(cacheRequest, root);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT ElementFromHandleBuildCache(IUIAutomation2* pThis, HWND hwnd, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** element)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.ElementFromHandleBuildCache(hwnd, cacheRequest, element);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT ElementFromPointBuildCache(IUIAutomation2* pThis, Point pt, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** element)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.ElementFromPointBuildCache(pt, cacheRequest, element);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT GetFocusedElementBuildCache(IUIAutomation2* pThis, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** element)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.GetFocusedElementBuildCache(cacheRequest, element);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreateTreeWalker(IUIAutomation2* pThis, IUIAutomationCondition* pCondition, IUIAutomationTreeWalker** walker)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreateTreeWalker(pCondition, walker);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT get_ControlViewWalker(IUIAutomation2* pThis, IUIAutomationTreeWalker** walker)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			*walker = ccw.ControlViewWalker;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT get_ContentViewWalker(IUIAutomation2* pThis, IUIAutomationTreeWalker** walker)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			*walker = ccw.ContentViewWalker;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT get_RawViewWalker(IUIAutomation2* pThis, IUIAutomationTreeWalker** walker)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			*walker = ccw.RawViewWalker;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT get_RawViewCondition(IUIAutomation2* pThis, IUIAutomationCondition** condition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			*condition = ccw.RawViewCondition;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT get_ControlViewCondition(IUIAutomation2* pThis, IUIAutomationCondition** condition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			*condition = ccw.ControlViewCondition;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT get_ContentViewCondition(IUIAutomation2* pThis, IUIAutomationCondition** condition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			*condition = ccw.ContentViewCondition;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreateCacheRequest(IUIAutomation2* pThis, IUIAutomationCacheRequest** cacheRequest)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreateCacheRequest(cacheRequest);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreateTrueCondition(IUIAutomation2* pThis, IUIAutomationCondition** newCondition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreateTrueCondition(newCondition);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreateFalseCondition(IUIAutomation2* pThis, IUIAutomationCondition** newCondition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreateFalseCondition(newCondition);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreatePropertyCondition(IUIAutomation2* pThis, UIA_PROPERTY_ID propertyId, VARIANT value, IUIAutomationCondition** newCondition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreatePropertyCondition(propertyId, value, newCondition);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreatePropertyConditionEx(IUIAutomation2* pThis, UIA_PROPERTY_ID propertyId, VARIANT value, PropertyConditionFlags flags, IUIAutomationCondition** newCondition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreatePropertyConditionEx(propertyId, value, flags, newCondition);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreateAndCondition(IUIAutomation2* pThis, IUIAutomationCondition* condition1, IUIAutomationCondition* condition2, IUIAutomationCondition** newCondition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreateAndCondition(condition1, condition2, newCondition);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreateAndConditionFromArray(IUIAutomation2* pThis, SAFEARRAY* conditions, IUIAutomationCondition** newCondition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreateAndConditionFromArray(conditions, newCondition);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreateAndConditionFromNativeArray(IUIAutomation2* pThis, IUIAutomationCondition** conditions, int conditionCount, IUIAutomationCondition** newCondition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreateAndConditionFromNativeArray(conditions, conditionCount, newCondition);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreateOrCondition(IUIAutomation2* pThis, IUIAutomationCondition* condition1, IUIAutomationCondition* condition2, IUIAutomationCondition** newCondition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreateOrCondition(condition1, condition2, newCondition);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreateOrConditionFromArray(IUIAutomation2* pThis, SAFEARRAY* conditions, IUIAutomationCondition** newCondition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreateOrConditionFromArray(conditions, newCondition);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreateOrConditionFromNativeArray(IUIAutomation2* pThis, IUIAutomationCondition** conditions, int conditionCount, IUIAutomationCondition** newCondition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreateOrConditionFromNativeArray(conditions, conditionCount, newCondition);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreateNotCondition(IUIAutomation2* pThis, IUIAutomationCondition* condition, IUIAutomationCondition** newCondition)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreateNotCondition(condition, newCondition);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT AddAutomationEventHandler(IUIAutomation2* pThis, UIA_EVENT_ID eventId, IUIAutomationElement* element, TreeScope scope, IUIAutomationCacheRequest* cacheRequest, IUIAutomationEventHandler* handler)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.AddAutomationEventHandler(eventId, element, scope, cacheRequest, handler);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT RemoveAutomationEventHandler(IUIAutomation2* pThis, UIA_EVENT_ID eventId, IUIAutomationElement* element, IUIAutomationEventHandler* handler)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.RemoveAutomationEventHandler(eventId, element, handler);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	internal unsafe void AddPropertyChangedEventHandlerNativeArray(IUIAutomationElement* element, TreeScope scope, IUIAutomationCacheRequest* cacheRequest, IUIAutomationPropertyChangedEventHandler* handler, global::System.ReadOnlySpan<UIA_PROPERTY_ID> propertyArray)
	{
		fixed (UIA_PROPERTY_ID* propertyArray2 = &global::System.Runtime.InteropServices.MemoryMarshal.GetReference(propertyArray))
		{
			AddPropertyChangedEventHandlerNativeArray(element, scope, cacheRequest, handler, propertyArray2, propertyArray.Length);
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT AddPropertyChangedEventHandlerNativeArray(IUIAutomation2* pThis, IUIAutomationElement* element, TreeScope scope, IUIAutomationCacheRequest* cacheRequest, IUIAutomationPropertyChangedEventHandler* handler, UIA_PROPERTY_ID* propertyArray, int propertyCount)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.AddPropertyChangedEventHandlerNativeArray(element, scope, cacheRequest, handler, propertyArray, propertyCount);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT AddPropertyChangedEventHandler(IUIAutomation2* pThis, IUIAutomationElement* element, TreeScope scope, IUIAutomationCacheRequest* cacheRequest, IUIAutomationPropertyChangedEventHandler* handler, SAFEARRAY* propertyArray)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.AddPropertyChangedEventHandler(element, scope, cacheRequest, handler, propertyArray);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT RemovePropertyChangedEventHandler(IUIAutomation2* pThis, IUIAutomationElement* element, IUIAutomationPropertyChangedEventHandler* handler)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.RemovePropertyChangedEventHandler(element, handler);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT AddStructureChangedEventHandler(IUIAutomation2* pThis, IUIAutomationElement* element, TreeScope scope, IUIAutomationCacheRequest* cacheRequest, IUIAutomationStructureChangedEventHandler* handler)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.AddStructureChangedEventHandler(element, scope, cacheRequest, handler);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT RemoveStructureChangedEventHandler(IUIAutomation2* pThis, IUIAutomationElement* element, IUIAutomationStructureChangedEventHandler* handler)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.RemoveStructureChangedEventHandler(element, handler);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT AddFocusChangedEventHandler(IUIAutomation2* pThis, IUIAutomationCacheRequest* cacheRequest, IUIAutomationFocusChangedEventHandler* handler)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.AddFocusChangedEventHandler(cacheRequest, handler);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT RemoveFocusChangedEventHandler(IUIAutomation2* pThis, IUIAutomationFocusChangedEventHandler* handler)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.RemoveFocusChangedEventHandler(handler);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT RemoveAllEventHandlers(IUIAutomation2* pThis)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.RemoveAllEventHandlers();
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	internal unsafe SAFEARRAY* IntNativeArrayToSafeArray(global::System.ReadOnlySpan<int> array)
	{
		fixed (int* array2 = &global::System.Runtime.InteropServices.MemoryMarshal.GetReference(array))
		{
			return IntNativeArrayToSafeArray(array2, array.Length);
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT IntNativeArrayToSafeArray(IUIAutomation2* pThis, int* array, int arrayCount, SAFEARRAY** safeArray)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.IntNativeArrayToSafeArray(array, arrayCount, safeArray);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT IntSafeArrayToNativeArray(IUIAutomation2* pThis, SAFEARRAY* intArray, int** array, int* arrayCount)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.IntSafeArrayToNativeArray(intArray, array, arrayCount);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT RectToVariant(IUIAutomation2* pThis, Windows.Win32.Foundation.RECT rc, VARIANT* var)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.RectToVariant(rc, var);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT VariantToRect(IUIAutomation2* pThis, VARIANT var, Windows.Win32.Foundation.RECT* rc)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.VariantToRect(var, rc);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT SafeArrayToRectNativeArray(IUIAutomation2* pThis, SAFEARRAY* rects, Windows.Win32.Foundation.RECT** rectArray, int* rectArrayCount)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.SafeArrayToRectNativeArray(rects, rectArray, rectArrayCount);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CreateProxyFactoryEntry(IUIAutomation2* pThis, IUIAutomationProxyFactory* factory, IUIAutomationProxyFactoryEntry** factoryEntry)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CreateProxyFactoryEntry(factory, factoryEntry);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT get_ProxyFactoryMapping(IUIAutomation2* pThis, IUIAutomationProxyFactoryMapping** factoryMapping)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			*factoryMapping = ccw.ProxyFactoryMapping;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT GetPropertyProgrammaticName(IUIAutomation2* pThis, UIA_PROPERTY_ID property, BSTR* name)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.GetPropertyProgrammaticName(property, name);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT GetPatternProgrammaticName(IUIAutomation2* pThis, UIA_PATTERN_ID pattern, BSTR* name)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.GetPatternProgrammaticName(pattern, name);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[OverloadResolutionPriority(1)]
	internal unsafe void PollForPotentialSupportedPatterns(IUIAutomationElement* pElement, out SAFEARRAY* patternIds, out SAFEARRAY* patternNames)
	{
		fixed (SAFEARRAY** patternNames2 = &patternNames)
		{
			fixed (SAFEARRAY** patternIds2 = &patternIds)
			{
				PollForPotentialSupportedPatterns(pElement, patternIds2, patternNames2);
			}
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT PollForPotentialSupportedPatterns(IUIAutomation2* pThis, IUIAutomationElement* pElement, SAFEARRAY** patternIds, SAFEARRAY** patternNames)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.PollForPotentialSupportedPatterns(pElement, patternIds, patternNames);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[OverloadResolutionPriority(1)]
	internal unsafe void PollForPotentialSupportedProperties(IUIAutomationElement* pElement, out SAFEARRAY* propertyIds, out SAFEARRAY* propertyNames)
	{
		fixed (SAFEARRAY** propertyNames2 = &propertyNames)
		{
			fixed (SAFEARRAY** propertyIds2 = &propertyIds)
			{
				PollForPotentialSupportedProperties(pElement, propertyIds2, propertyNames2);
			}
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT PollForPotentialSupportedProperties(IUIAutomation2* pThis, IUIAutomationElement* pElement, SAFEARRAY** propertyIds, SAFEARRAY** propertyNames)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.PollForPotentialSupportedProperties(pElement, propertyIds, propertyNames);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT CheckNotSupported(IUIAutomation2* pThis, VARIANT value, BOOL* isNotSupported)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.CheckNotSupported(value, isNotSupported);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT get_ReservedNotSupportedValue(IUIAutomation2* pThis, global::Windows.Win32.System.Com.IUnknown** notSupportedValue)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			*notSupportedValue = ccw.ReservedNotSupportedValue;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT get_ReservedMixedAttributeValue(IUIAutomation2* pThis, global::Windows.Win32.System.Com.IUnknown** mixedAttributeValue)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			*mixedAttributeValue = ccw.ReservedMixedAttributeValue;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT ElementFromIAccessible(IUIAutomation2* pThis, IAccessible* accessible, int childId, IUIAutomationElement** element)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.ElementFromIAccessible(accessible, childId, element);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT ElementFromIAccessibleBuildCache(IUIAutomation2* pThis, IAccessible* accessible, int childId, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** element)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			return ccw.ElementFromIAccessibleBuildCache(accessible, childId, cacheRequest, element);
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT get_AutoSetFocus(IUIAutomation2* pThis, BOOL* autoSetFocus)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			*autoSetFocus = ccw.AutoSetFocus;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT put_AutoSetFocus(IUIAutomation2* pThis, BOOL autoSetFocus)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			ccw.AutoSetFocus = autoSetFocus;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT get_ConnectionTimeout(IUIAutomation2* pThis, uint* timeout)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			*timeout = ccw.ConnectionTimeout;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT put_ConnectionTimeout(IUIAutomation2* pThis, uint timeout)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			ccw.ConnectionTimeout = timeout;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT get_TransactionTimeout(IUIAutomation2* pThis, uint* timeout)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			*timeout = ccw.TransactionTimeout;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
	private unsafe static HRESULT put_TransactionTimeout(IUIAutomation2* pThis, uint timeout)
	{
		try
		{
			HRESULT result = ComHelpers.UnwrapCCW<IUIAutomation2, Interface>(pThis, out var ccw);
			if (result.Failed)
			{
				return result;
			}
			ccw.TransactionTimeout = timeout;
			return HRESULT.S_OK;
		}
		catch (global::System.Exception exception)
		{
			return (HRESULT)exception.HResult;
		}
	}

	internal static readonly Guid IID_Guid = new Guid(0x34723AFF, 0x0C9D, 0x49D0, 0x98, 0x96, 0x7A, 0xB5, 0x2D, 0xF8, 0xCD, 0x8A);

	[ComImport]
	[Guid("34723AFF-0C9D-49D0-9896-7AB52DF8CD8A")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[global::System.Runtime.Versioning.SupportedOSPlatform("windows8.0")]
	internal interface Interface : IUIAutomation.Interface
	{
		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CompareElements(IUIAutomationElement* el1, IUIAutomationElement* el2, BOOL* areSame);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CompareRuntimeIds(SAFEARRAY* runtimeId1, SAFEARRAY* runtimeId2, BOOL* areSame);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT GetRootElement(IUIAutomationElement** root);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT ElementFromHandle(HWND hwnd, IUIAutomationElement** element);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT ElementFromPoint(Point pt, IUIAutomationElement** element);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT GetFocusedElement(IUIAutomationElement** element);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT GetRootElementBuildCache(IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** root);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT ElementFromHandleBuildCache(HWND hwnd, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** element);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT ElementFromPointBuildCache(Point pt, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** element);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT GetFocusedElementBuildCache(IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** element);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreateTreeWalker(IUIAutomationCondition* pCondition, IUIAutomationTreeWalker** walker);

		unsafe IUIAutomationTreeWalker* ControlViewWalker { get; }

		unsafe IUIAutomationTreeWalker* ContentViewWalker { get; }

		unsafe IUIAutomationTreeWalker* RawViewWalker { get; }

		unsafe IUIAutomationCondition* RawViewCondition { get; }

		unsafe IUIAutomationCondition* ControlViewCondition { get; }

		unsafe IUIAutomationCondition* ContentViewCondition { get; }

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreateCacheRequest(IUIAutomationCacheRequest** cacheRequest);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreateTrueCondition(IUIAutomationCondition** newCondition);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreateFalseCondition(IUIAutomationCondition** newCondition);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreatePropertyCondition(UIA_PROPERTY_ID propertyId, VARIANT value, IUIAutomationCondition** newCondition);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreatePropertyConditionEx(UIA_PROPERTY_ID propertyId, VARIANT value, PropertyConditionFlags flags, IUIAutomationCondition** newCondition);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreateAndCondition(IUIAutomationCondition* condition1, IUIAutomationCondition* condition2, IUIAutomationCondition** newCondition);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreateAndConditionFromArray(SAFEARRAY* conditions, IUIAutomationCondition** newCondition);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreateAndConditionFromNativeArray(IUIAutomationCondition** conditions, int conditionCount, IUIAutomationCondition** newCondition);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreateOrCondition(IUIAutomationCondition* condition1, IUIAutomationCondition* condition2, IUIAutomationCondition** newCondition);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreateOrConditionFromArray(SAFEARRAY* conditions, IUIAutomationCondition** newCondition);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreateOrConditionFromNativeArray(IUIAutomationCondition** conditions, int conditionCount, IUIAutomationCondition** newCondition);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreateNotCondition(IUIAutomationCondition* condition, IUIAutomationCondition** newCondition);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT AddAutomationEventHandler(UIA_EVENT_ID eventId, IUIAutomationElement* element, TreeScope scope, IUIAutomationCacheRequest* cacheRequest, IUIAutomationEventHandler* handler);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT RemoveAutomationEventHandler(UIA_EVENT_ID eventId, IUIAutomationElement* element, IUIAutomationEventHandler* handler);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT AddPropertyChangedEventHandlerNativeArray(IUIAutomationElement* element, TreeScope scope, IUIAutomationCacheRequest* cacheRequest, IUIAutomationPropertyChangedEventHandler* handler, UIA_PROPERTY_ID* propertyArray, int propertyCount);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT AddPropertyChangedEventHandler(IUIAutomationElement* element, TreeScope scope, IUIAutomationCacheRequest* cacheRequest, IUIAutomationPropertyChangedEventHandler* handler, SAFEARRAY* propertyArray);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT RemovePropertyChangedEventHandler(IUIAutomationElement* element, IUIAutomationPropertyChangedEventHandler* handler);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT AddStructureChangedEventHandler(IUIAutomationElement* element, TreeScope scope, IUIAutomationCacheRequest* cacheRequest, IUIAutomationStructureChangedEventHandler* handler);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT RemoveStructureChangedEventHandler(IUIAutomationElement* element, IUIAutomationStructureChangedEventHandler* handler);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT AddFocusChangedEventHandler(IUIAutomationCacheRequest* cacheRequest, IUIAutomationFocusChangedEventHandler* handler);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT RemoveFocusChangedEventHandler(IUIAutomationFocusChangedEventHandler* handler);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		HRESULT RemoveAllEventHandlers();

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT IntNativeArrayToSafeArray(int* array, int arrayCount, SAFEARRAY** safeArray);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT IntSafeArrayToNativeArray(SAFEARRAY* intArray, int** array, int* arrayCount);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT RectToVariant(Windows.Win32.Foundation.RECT rc, VARIANT* var);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT VariantToRect(VARIANT var, Windows.Win32.Foundation.RECT* rc);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT SafeArrayToRectNativeArray(SAFEARRAY* rects, Windows.Win32.Foundation.RECT** rectArray, int* rectArrayCount);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CreateProxyFactoryEntry(IUIAutomationProxyFactory* factory, IUIAutomationProxyFactoryEntry** factoryEntry);

		unsafe IUIAutomationProxyFactoryMapping* ProxyFactoryMapping { get; }

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT GetPropertyProgrammaticName(UIA_PROPERTY_ID property, BSTR* name);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT GetPatternProgrammaticName(UIA_PATTERN_ID pattern, BSTR* name);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT PollForPotentialSupportedPatterns(IUIAutomationElement* pElement, SAFEARRAY** patternIds, SAFEARRAY** patternNames);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT PollForPotentialSupportedProperties(IUIAutomationElement* pElement, SAFEARRAY** propertyIds, SAFEARRAY** propertyNames);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT CheckNotSupported(VARIANT value, BOOL* isNotSupported);

		unsafe global::Windows.Win32.System.Com.IUnknown* ReservedNotSupportedValue { get; }

		unsafe global::Windows.Win32.System.Com.IUnknown* ReservedMixedAttributeValue { get; }

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT ElementFromIAccessible(IAccessible* accessible, int childId, IUIAutomationElement** element);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		unsafe HRESULT ElementFromIAccessibleBuildCache(IAccessible* accessible, int childId, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** element);

		BOOL AutoSetFocus { get; set; }

		uint ConnectionTimeout { get; set; }

		uint TransactionTimeout { get; set; }
	}

	internal struct Vtbl
	{
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, Guid*, void**, HRESULT> QueryInterface_1;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, uint> AddRef_2;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, uint> Release_3;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationElement*, IUIAutomationElement*, BOOL*, HRESULT> CompareElements_4;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, SAFEARRAY*, SAFEARRAY*, BOOL*, HRESULT> CompareRuntimeIds_5;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationElement**, HRESULT> GetRootElement_6;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, HWND, IUIAutomationElement**, HRESULT> ElementFromHandle_7;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, Point, IUIAutomationElement**, HRESULT> ElementFromPoint_8;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationElement**, HRESULT> GetFocusedElement_9;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCacheRequest*, IUIAutomationElement**, HRESULT> GetRootElementBuildCache_10;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, HWND, IUIAutomationCacheRequest*, IUIAutomationElement**, HRESULT> ElementFromHandleBuildCache_11;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, Point, IUIAutomationCacheRequest*, IUIAutomationElement**, HRESULT> ElementFromPointBuildCache_12;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCacheRequest*, IUIAutomationElement**, HRESULT> GetFocusedElementBuildCache_13;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCondition*, IUIAutomationTreeWalker**, HRESULT> CreateTreeWalker_14;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationTreeWalker**, HRESULT> get_ControlViewWalker_15;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationTreeWalker**, HRESULT> get_ContentViewWalker_16;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationTreeWalker**, HRESULT> get_RawViewWalker_17;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCondition**, HRESULT> get_RawViewCondition_18;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCondition**, HRESULT> get_ControlViewCondition_19;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCondition**, HRESULT> get_ContentViewCondition_20;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCacheRequest**, HRESULT> CreateCacheRequest_21;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCondition**, HRESULT> CreateTrueCondition_22;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCondition**, HRESULT> CreateFalseCondition_23;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, UIA_PROPERTY_ID, VARIANT, IUIAutomationCondition**, HRESULT> CreatePropertyCondition_24;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, UIA_PROPERTY_ID, VARIANT, PropertyConditionFlags, IUIAutomationCondition**, HRESULT> CreatePropertyConditionEx_25;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCondition*, IUIAutomationCondition*, IUIAutomationCondition**, HRESULT> CreateAndCondition_26;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, SAFEARRAY*, IUIAutomationCondition**, HRESULT> CreateAndConditionFromArray_27;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCondition**, int, IUIAutomationCondition**, HRESULT> CreateAndConditionFromNativeArray_28;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCondition*, IUIAutomationCondition*, IUIAutomationCondition**, HRESULT> CreateOrCondition_29;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, SAFEARRAY*, IUIAutomationCondition**, HRESULT> CreateOrConditionFromArray_30;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCondition**, int, IUIAutomationCondition**, HRESULT> CreateOrConditionFromNativeArray_31;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCondition*, IUIAutomationCondition**, HRESULT> CreateNotCondition_32;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, UIA_EVENT_ID, IUIAutomationElement*, TreeScope, IUIAutomationCacheRequest*, IUIAutomationEventHandler*, HRESULT> AddAutomationEventHandler_33;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, UIA_EVENT_ID, IUIAutomationElement*, IUIAutomationEventHandler*, HRESULT> RemoveAutomationEventHandler_34;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationElement*, TreeScope, IUIAutomationCacheRequest*, IUIAutomationPropertyChangedEventHandler*, UIA_PROPERTY_ID*, int, HRESULT> AddPropertyChangedEventHandlerNativeArray_35;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationElement*, TreeScope, IUIAutomationCacheRequest*, IUIAutomationPropertyChangedEventHandler*, SAFEARRAY*, HRESULT> AddPropertyChangedEventHandler_36;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationElement*, IUIAutomationPropertyChangedEventHandler*, HRESULT> RemovePropertyChangedEventHandler_37;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationElement*, TreeScope, IUIAutomationCacheRequest*, IUIAutomationStructureChangedEventHandler*, HRESULT> AddStructureChangedEventHandler_38;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationElement*, IUIAutomationStructureChangedEventHandler*, HRESULT> RemoveStructureChangedEventHandler_39;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationCacheRequest*, IUIAutomationFocusChangedEventHandler*, HRESULT> AddFocusChangedEventHandler_40;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationFocusChangedEventHandler*, HRESULT> RemoveFocusChangedEventHandler_41;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, HRESULT> RemoveAllEventHandlers_42;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, int*, int, SAFEARRAY**, HRESULT> IntNativeArrayToSafeArray_43;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, SAFEARRAY*, int**, int*, HRESULT> IntSafeArrayToNativeArray_44;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, Windows.Win32.Foundation.RECT, VARIANT*, HRESULT> RectToVariant_45;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, VARIANT, Windows.Win32.Foundation.RECT*, HRESULT> VariantToRect_46;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, SAFEARRAY*, Windows.Win32.Foundation.RECT**, int*, HRESULT> SafeArrayToRectNativeArray_47;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationProxyFactory*, IUIAutomationProxyFactoryEntry**, HRESULT> CreateProxyFactoryEntry_48;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationProxyFactoryMapping**, HRESULT> get_ProxyFactoryMapping_49;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, UIA_PROPERTY_ID, BSTR*, HRESULT> GetPropertyProgrammaticName_50;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, UIA_PATTERN_ID, BSTR*, HRESULT> GetPatternProgrammaticName_51;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationElement*, SAFEARRAY**, SAFEARRAY**, HRESULT> PollForPotentialSupportedPatterns_52;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IUIAutomationElement*, SAFEARRAY**, SAFEARRAY**, HRESULT> PollForPotentialSupportedProperties_53;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, VARIANT, BOOL*, HRESULT> CheckNotSupported_54;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, global::Windows.Win32.System.Com.IUnknown**, HRESULT> get_ReservedNotSupportedValue_55;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, global::Windows.Win32.System.Com.IUnknown**, HRESULT> get_ReservedMixedAttributeValue_56;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IAccessible*, int, IUIAutomationElement**, HRESULT> ElementFromIAccessible_57;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, IAccessible*, int, IUIAutomationCacheRequest*, IUIAutomationElement**, HRESULT> ElementFromIAccessibleBuildCache_58;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, BOOL*, HRESULT> get_AutoSetFocus_59;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, BOOL, HRESULT> put_AutoSetFocus_60;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, uint*, HRESULT> get_ConnectionTimeout_61;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, uint, HRESULT> put_ConnectionTimeout_62;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, uint*, HRESULT> get_TransactionTimeout_63;
		internal unsafe delegate* unmanaged[Stdcall]<IUIAutomation2*, uint, HRESULT> put_TransactionTimeout_64;
	}
}
