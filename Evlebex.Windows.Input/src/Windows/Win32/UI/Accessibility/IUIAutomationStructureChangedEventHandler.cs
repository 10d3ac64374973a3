using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;

namespace Windows.Win32.UI.Accessibility;

/// <summary>
/// <para>Supports callbacks to handle structure-changed events on UI Automation elements.</para>
/// </summary>
/// <remarks>
/// <para>Use the <see cref="M:Windows.Win32.UI.Accessibility.IUIAutomation.AddStructureChangedEventHandler(Windows.Win32.UI.Accessibility.IUIAutomationElement,Windows.Win32.UI.Accessibility.TreeScope,Windows.Win32.System.Com.SAFEARRAY*,Windows.Win32.UI.Accessibility.IUIAutomationStructureChangedEventHandler)" /> method to register for callbacks.</para>
/// <para>The interface is implemented outside UI Automation.</para>
/// </remarks>
/// <seealso href="https://docs.microsoft.com/windows/win32/api//uiautomationclient/nn-uiautomationclient-iuiautomationstructurechangedeventhandler">Learn more about this API from uiautomationclient.h</seealso>
[Guid("E81D1B4E-11C5-42F8-9754-E7036C79F054")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Interoperability", "CA1403:Auto-generated COM types should only use auto-marshaling-compatible types.", Justification = "CsWin32 modifies API usage based on [ComOuterInterface] attribute semantics")]
[global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
internal partial struct IUIAutomationStructureChangedEventHandler : IVTable<IUIAutomationStructureChangedEventHandler, IUIAutomationStructureChangedEventHandler.Vtbl>, IVTable, IComIID
{
    private unsafe void** lpVtbl;

    internal unsafe HRESULT QueryInterface<T>(out T* ppvObject) where T : unmanaged
    {
        var iid = typeof(T).GUID;
        void* pInterface;
        var hr = this.QueryInterface(&iid, &pInterface);
        ppvObject = (T*)pInterface;
        return hr;
    }

    /// <summary>
    /// <para>Called by UI Automation to notify the event handling object of a structure-changed event.</para>
    /// </summary>
    /// <param name="sender">
    /// <para>Type: IUIAutomationElement. The event source.</para>
    /// </param>
    /// <param name="changeType">
    /// <para>Type: StructureChangeType. Value indicating how the UI structure was changed.</para>
    /// </param>
    /// <param name="runtimeId">
    /// <para>Type: SAFEARRAY. Represents the run-time identifier (ID) of the UI Automation element.</para>
    /// </param>
    /// <returns>
    /// <para>Type: HRESULT This method returns S_OK to indicate success; otherwise, it returns an error code.</para>
    /// </returns>
    /// <remarks>
    /// <para>A structure-changed event indicates that the structure of the UI Automation element hierarchy has changed. A new UI item has been added or removed.</para>
    /// <para>UI Automation sends separate structure-changed events for dynamic child elements that are added to or removed from the UI Automation element tree.</para>
    /// </remarks>
    /// <seealso href="https://docs.microsoft.com/windows/win32/api//uiautomationclient/nf-uiautomationclient-iuiautomationstructurechangedeventhandler-handlestructurechangedevent">Learn more about this API from uiautomationclient.h</seealso>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("ApiDesign", "RS0030:Do not use banned APIs", Justification = "PInvoke")]
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
    private static unsafe HRESULT HandleStructureChangedEvent(IUIAutomationStructureChangedEventHandler* pThis, IUIAutomationElement* sender, StructureChangeType changeType, SAFEARRAY* runtimeId)
    {
        try
        {
            var __hr = ComHelpers.UnwrapCCW<IUIAutomationStructureChangedEventHandler, Interface>(pThis, out var __object);
            if (__hr.Failed)
                return __hr;
            return __object.HandleStructureChangedEvent(sender, changeType, runtimeId);
        }
        catch (global::System.Exception __ex__)
        {
            return (HRESULT)__ex__.HResult;
        }
    }

    internal static readonly Guid IID_Guid = global::System.Guid.Parse("e81d1b4e-11c5-42f8-9754-e7036c79f054");

    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("E81D1B4E-11C5-42F8-9754-E7036C79F054")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
    internal interface Interface
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT HandleStructureChangedEvent(global::Windows.Win32.UI.Accessibility.IUIAutomationElement* sender, global::Windows.Win32.UI.Accessibility.StructureChangeType changeType, global::Windows.Win32.System.Com.SAFEARRAY* runtimeId);
    }

    /// <summary>
    /// VTable layout for <see cref="global::Windows.Win32.UI.Accessibility.IUIAutomationStructureChangedEventHandler"/>.
    /// </summary>
    internal struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationStructureChangedEventHandler*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT> QueryInterface_1;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationStructureChangedEventHandler*, uint> AddRef_2;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationStructureChangedEventHandler*, uint> Release_3;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationStructureChangedEventHandler*, global::Windows.Win32.UI.Accessibility.IUIAutomationElement*, global::Windows.Win32.UI.Accessibility.StructureChangeType, global::Windows.Win32.System.Com.SAFEARRAY*, global::Windows.Win32.Foundation.HRESULT> HandleStructureChangedEvent_4;
    }
}
