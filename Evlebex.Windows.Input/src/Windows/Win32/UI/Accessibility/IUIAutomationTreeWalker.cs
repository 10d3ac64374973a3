using global::System;
using global::System.CodeDom.Compiler;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::System.Runtime.Versioning;
using global::Windows.Win32.Foundation;
using global::Windows.Win32.System.Com;

namespace Windows.Win32.UI.Accessibility;

[Guid("4042C624-389C-4AFC-A630-9DF854A541FC")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal unsafe partial struct IUIAutomationTreeWalker : IVTable<IUIAutomationTreeWalker, IUIAutomationTreeWalker.Vtbl>, IVTable, IComIID
{
    private void** lpVtbl;

    internal HRESULT QueryInterface<T>(out T* ppvObject)
        where T : unmanaged
    {
        Guid iid = typeof(T).GUID;
        void* pv;
        HRESULT hr = QueryInterface(&iid, &pv);
        ppvObject = (T*)pv;
        return hr;
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT GetParentElement(IUIAutomationTreeWalker* pThis, IUIAutomationElement* element, IUIAutomationElement** parent)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IUIAutomationTreeWalker, Interface>(pThis, out Interface @object);
            return hr.Failed ? hr : @object.GetParentElement(element, parent);
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT GetFirstChildElement(IUIAutomationTreeWalker* pThis, IUIAutomationElement* element, IUIAutomationElement** first)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IUIAutomationTreeWalker, Interface>(pThis, out Interface @object);
            return hr.Failed ? hr : @object.GetFirstChildElement(element, first);
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT GetLastChildElement(IUIAutomationTreeWalker* pThis, IUIAutomationElement* element, IUIAutomationElement** last)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IUIAutomationTreeWalker, Interface>(pThis, out Interface @object);
            return hr.Failed ? hr : @object.GetLastChildElement(element, last);
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT GetNextSiblingElement(IUIAutomationTreeWalker* pThis, IUIAutomationElement* element, IUIAutomationElement** next)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IUIAutomationTreeWalker, Interface>(pThis, out Interface @object);
            return hr.Failed ? hr : @object.GetNextSiblingElement(element, next);
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT GetPreviousSiblingElement(IUIAutomationTreeWalker* pThis, IUIAutomationElement* element, IUIAutomationElement** previous)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IUIAutomationTreeWalker, Interface>(pThis, out Interface @object);
            return hr.Failed ? hr : @object.GetPreviousSiblingElement(element, previous);
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT NormalizeElement(IUIAutomationTreeWalker* pThis, IUIAutomationElement* element, IUIAutomationElement** normalized)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IUIAutomationTreeWalker, Interface>(pThis, out Interface @object);
            return hr.Failed ? hr : @object.NormalizeElement(element, normalized);
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT GetParentElementBuildCache(IUIAutomationTreeWalker* pThis, IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** parent)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IUIAutomationTreeWalker, Interface>(pThis, out Interface @object);
            return hr.Failed ? hr : @object.GetParentElementBuildCache(element, cacheRequest, parent);
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT GetFirstChildElementBuildCache(IUIAutomationTreeWalker* pThis, IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** first)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IUIAutomationTreeWalker, Interface>(pThis, out Interface @object);
            return hr.Failed ? hr : @object.GetFirstChildElementBuildCache(element, cacheRequest, first);
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT GetLastChildElementBuildCache(IUIAutomationTreeWalker* pThis, IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** last)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IUIAutomationTreeWalker, Interface>(pThis, out Interface @object);
            return hr.Failed ? hr : @object.GetLastChildElementBuildCache(element, cacheRequest, last);
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT GetNextSiblingElementBuildCache(IUIAutomationTreeWalker* pThis, IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** next)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IUIAutomationTreeWalker, Interface>(pThis, out Interface @object);
            return hr.Failed ? hr : @object.GetNextSiblingElementBuildCache(element, cacheRequest, next);
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT GetPreviousSiblingElementBuildCache(IUIAutomationTreeWalker* pThis, IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** previous)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IUIAutomationTreeWalker, Interface>(pThis, out Interface @object);
            return hr.Failed ? hr : @object.GetPreviousSiblingElementBuildCache(element, cacheRequest, previous);
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT NormalizeElementBuildCache(IUIAutomationTreeWalker* pThis, IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** normalized)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IUIAutomationTreeWalker, Interface>(pThis, out Interface @object);
            return hr.Failed ? hr : @object.NormalizeElementBuildCache(element, cacheRequest, normalized);
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
    private static HRESULT get_Condition(IUIAutomationTreeWalker* pThis, IUIAutomationCondition** condition)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IUIAutomationTreeWalker, Interface>(pThis, out Interface @object);
            if (hr.Failed)
            {
                return hr;
            }

            *condition = @object.Condition;
            return HRESULT.S_OK;
        }
        catch (Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    internal static readonly Guid IID_Guid = new Guid(0x4042C624, 0x389C, 0x4AFC, 0xA6, 0x30, 0x9D, 0xF8, 0x54, 0xA5, 0x41, 0xFC);

    [ComImport, Guid("4042C624-389C-4AFC-A630-9DF854A541FC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [SupportedOSPlatform("windows6.1")]
    internal interface Interface
    {
        [PreserveSig]
        unsafe HRESULT GetParentElement(IUIAutomationElement* element, IUIAutomationElement** parent);
        [PreserveSig]
        unsafe HRESULT GetFirstChildElement(IUIAutomationElement* element, IUIAutomationElement** first);
        [PreserveSig]
        unsafe HRESULT GetLastChildElement(IUIAutomationElement* element, IUIAutomationElement** last);
        [PreserveSig]
        unsafe HRESULT GetNextSiblingElement(IUIAutomationElement* element, IUIAutomationElement** next);
        [PreserveSig]
        unsafe HRESULT GetPreviousSiblingElement(IUIAutomationElement* element, IUIAutomationElement** previous);
        [PreserveSig]
        unsafe HRESULT NormalizeElement(IUIAutomationElement* element, IUIAutomationElement** normalized);
        [PreserveSig]
        unsafe HRESULT GetParentElementBuildCache(IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** parent);
        [PreserveSig]
        unsafe HRESULT GetFirstChildElementBuildCache(IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** first);
        [PreserveSig]
        unsafe HRESULT GetLastChildElementBuildCache(IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** last);
        [PreserveSig]
        unsafe HRESULT GetNextSiblingElementBuildCache(IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** next);
        [PreserveSig]
        unsafe HRESULT GetPreviousSiblingElementBuildCache(IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** previous);
        [PreserveSig]
        unsafe HRESULT NormalizeElementBuildCache(IUIAutomationElement* element, IUIAutomationCacheRequest* cacheRequest, IUIAutomationElement** normalized);
        unsafe IUIAutomationCondition* Condition { get; }
    }

    internal struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, IUIAutomationElement*, IUIAutomationElement**, HRESULT> GetParentElement_4;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, IUIAutomationElement*, IUIAutomationElement**, HRESULT> GetFirstChildElement_5;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, IUIAutomationElement*, IUIAutomationElement**, HRESULT> GetLastChildElement_6;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, IUIAutomationElement*, IUIAutomationElement**, HRESULT> GetNextSiblingElement_7;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, IUIAutomationElement*, IUIAutomationElement**, HRESULT> GetPreviousSiblingElement_8;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, IUIAutomationElement*, IUIAutomationElement**, HRESULT> NormalizeElement_9;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, IUIAutomationElement*, IUIAutomationCacheRequest*, IUIAutomationElement**, HRESULT> GetParentElementBuildCache_10;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, IUIAutomationElement*, IUIAutomationCacheRequest*, IUIAutomationElement**, HRESULT> GetFirstChildElementBuildCache_11;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, IUIAutomationElement*, IUIAutomationCacheRequest*, IUIAutomationElement**, HRESULT> GetLastChildElementBuildCache_12;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, IUIAutomationElement*, IUIAutomationCacheRequest*, IUIAutomationElement**, HRESULT> GetNextSiblingElementBuildCache_13;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, IUIAutomationElement*, IUIAutomationCacheRequest*, IUIAutomationElement**, HRESULT> GetPreviousSiblingElementBuildCache_14;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, IUIAutomationElement*, IUIAutomationCacheRequest*, IUIAutomationElement**, HRESULT> NormalizeElementBuildCache_15;
        internal delegate* unmanaged[Stdcall]<IUIAutomationTreeWalker*, IUIAutomationCondition**, HRESULT> get_Condition_16;
    }
}
