/*
 * Defines the COM interface that maintains a table of UI Automation proxy factory entries. It
 * serves both as a native pointer layout and as managed entry points that native callers reach
 * through a function table. lpVtbl points at a table whose slots are described by Vtbl: the three
 * IUnknown slots come first, then the nine table operations in a fixed order. Each static
 * UnmanagedCallersOnly method uses ComHelpers.UnwrapCCW to recover the managed object behind the
 * native pointer, then forwards the call to the matching Interface member. Any exception is turned
 * into an HRESULT, so nothing managed escapes back to native code.
 */
namespace Windows.Win32.UI.Accessibility;

/// <summary>
/// <para>IUIAutomationProxyFactoryMapping provides an official way for framework-specific proxy factories to manipulate the master <see cref="T:Windows.Win32.UI.Accessibility.IUIAutomationProxyFactory" /> list.</para>
/// </summary>
[global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Interoperability", "CA1403:Auto-generated COM types should only use auto-marshaling-compatible types.", Justification = "CsWin32 modifies API usage based on [ComOuterInterface] attribute semantics")]
[global::System.Runtime.InteropServices.Guid("09E31E18-872D-4873-93D1-1E541EC133FD")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct IUIAutomationProxyFactoryMapping : IVTable<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping, global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping.Vtbl>, IVTable, IComIID
{
    /// <summary>
    /// This pointer sits first so that a pointer to the struct is also a pointer to a pointer to
    /// the function table, which is the layout COM callers dereference. Slot positions inside that
    /// table follow the field order of Vtbl.
    /// </summary>
    private unsafe void** lpVtbl;

    /// <summary>
    /// This is a typed convenience over the raw QueryInterface. The interface ID comes from T
    /// itself, so T must be a type whose GUID identifies the wanted COM interface, such as this
    /// struct with its Guid attribute.
    /// </summary>
    internal unsafe global::Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T* ppvObject) where T : unmanaged
    {
        // The IID is copied into a local so its address can be passed to the pointer-based
        // overload for the duration of the call.
        var iid = typeof(T).GUID;
        void* pInterface;
        // The result pointer is received as void* and only then reinterpreted as T*. Callers
        // should check hr before using ppvObject, because under COM rules the pointer is not
        // usable when the call fails.
        var hr = this.QueryInterface(&iid, &pInterface);
        ppvObject = (T*)pInterface;
        return hr;
    }

    /// <summary>
    /// Because of UnmanagedCallersOnly, this method cannot be called from managed code. It is
    /// reached only through a Stdcall function pointer whose signature matches Vtbl.get_Count_4.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT get_Count(global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping* pThis, uint* count)
    {
        try
        {
            // When the native pointer cannot be mapped back to a managed Interface object, that
            // failure HRESULT is returned unchanged and *count is never written.
            var __hr = ComHelpers.UnwrapCCW<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping, Interface>(pThis, out var __object);
            if (__hr.Failed)
                return __hr;
            *count = __object.Count;
            // A property getter has no HRESULT of its own, so success is reported explicitly. A
            // getter that throws is handled by the catch below instead.
            return global::Windows.Win32.Foundation.HRESULT.S_OK;
        }
        catch (global::System.Exception __ex__)
        {
            // An exception must not unwind out of an UnmanagedCallersOnly method, because that
            // terminates the process. The exception's HResult is therefore handed to the native
            // caller as the failure code.
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// <para>Returns a copy of the <see cref="T:Windows.Win32.UI.Accessibility.IUIAutomationProxyFactory" /> table.</para>
    /// </summary>
    /// <param name="table">Receives a copy of the factory table.</param>
    /// <returns>
    /// <para>Type: HRESULT</para>
    /// <para>S_OK.</para>
    /// </returns>
    /// <seealso href="https://docs.microsoft.com/windows/win32/api//uiautomationclient/nf-uiautomationclient-iuiautomationproxyfactorymapping-gettable">Learn more about this API from uiautomationclient.h</seealso>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("ApiDesign", "RS0030:Do not use banned APIs", Justification = "PInvoke")]
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT GetTable(global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping* pThis, global::Windows.Win32.System.Com.SAFEARRAY** table)
    {
        // Same unwrap, forward and catch pattern as get_Count. The difference is that the
        // implementation's own HRESULT is returned rather than a fixed S_OK.
        try
        {
            var __hr = ComHelpers.UnwrapCCW<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping, Interface>(pThis, out var __object);
            if (__hr.Failed)
                return __hr;
            // The outgoing SAFEARRAY pointer is passed straight through. The implementation alone
            // fills *table, and this stub neither allocates nor inspects the array.
            return __object.GetTable(table);
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Native entry for reading one entry by index. The stub does no range check on the index, so
    /// what an out-of-range index returns is decided entirely by the implementation.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT GetEntry(global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping* pThis, uint index, global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryEntry** entry)
    {
        try
        {
            var __hr = ComHelpers.UnwrapCCW<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping, Interface>(pThis, out var __object);
            if (__hr.Failed)
                return __hr;
            // The entry pointer slot is handed through untouched. Whether *entry is set on failure
            // depends on the implementation.
            return __object.GetEntry(index, entry);
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Native entry for replacing the whole table with the factories in factoryList. The SAFEARRAY
    /// is borrowed input, passed by single pointer.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("ApiDesign", "RS0030:Do not use banned APIs", Justification = "PInvoke")]
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT SetTable(global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping* pThis, global::Windows.Win32.System.Com.SAFEARRAY* factoryList)
    {
        try
        {
            var __hr = ComHelpers.UnwrapCCW<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping, Interface>(pThis, out var __object);
            if (__hr.Failed)
                return __hr;
            // The implementation's HRESULT is propagated as is. A rejected or malformed array
            // therefore reaches the caller as whatever failure code the implementation chooses.
            return __object.SetTable(factoryList);
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Native entry for inserting several factories at the position given by before. Neither the
    /// position nor the array contents are validated here.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("ApiDesign", "RS0030:Do not use banned APIs", Justification = "PInvoke")]
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT InsertEntries(global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping* pThis, uint before, global::Windows.Win32.System.Com.SAFEARRAY* factoryList)
    {
        try
        {
            var __hr = ComHelpers.UnwrapCCW<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping, Interface>(pThis, out var __object);
            if (__hr.Failed)
                return __hr;
            return __object.InsertEntries(before, factoryList);
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Native entry for inserting one factory entry at the position given by before. The factory
    /// pointer is forwarded without a null check, so a null entry is left for the implementation to
    /// accept or reject.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT InsertEntry(global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping* pThis, uint before, global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryEntry* factory)
    {
        try
        {
            var __hr = ComHelpers.UnwrapCCW<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping, Interface>(pThis, out var __object);
            if (__hr.Failed)
                return __hr;
            return __object.InsertEntry(before, factory);
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Native entry for removing the entry at index. As with GetEntry, bounds handling belongs to
    /// the implementation.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT RemoveEntry(global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping* pThis, uint index)
    {
        try
        {
            var __hr = ComHelpers.UnwrapCCW<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping, Interface>(pThis, out var __object);
            if (__hr.Failed)
                return __hr;
            return __object.RemoveEntry(index);
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Native entry that empties the table. It takes no arguments beyond the object pointer, so the
    /// only failures come from unwrapping or from the implementation.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT ClearTable(global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping* pThis)
    {
        try
        {
            var __hr = ComHelpers.UnwrapCCW<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping, Interface>(pThis, out var __object);
            if (__hr.Failed)
                return __hr;
            return __object.ClearTable();
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Native entry that puts the table back to its default contents, with the same unwrap and
    /// exception-mapping behaviour as the other stubs.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT RestoreDefaultTable(global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping* pThis)
    {
        try
        {
            var __hr = ComHelpers.UnwrapCCW<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping, Interface>(pThis, out var __object);
            if (__hr.Failed)
                return __hr;
            return __object.RestoreDefaultTable();
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Parsed once when the type is initialised. It holds the same interface ID as the Guid
    /// attributes on the struct and on Interface; Guid.Parse ignores the difference in letter case.
    /// </summary>
    internal static readonly global::System.Guid IID_Guid = global::System.Guid.Parse("09e31e18-872d-4873-93d1-1e541ec133fd");

    /// <summary>
    /// The managed view of the same interface. Being ComImport with InterfaceIsIUnknown, its
    /// members map in declaration order onto the slots after the three IUnknown ones, so reordering
    /// them would misroute calls. PreserveSig makes those methods return HRESULTs instead of
    /// throwing.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("09E31E18-872D-4873-93D1-1E541EC133FD")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows6.1")]
    internal interface Interface
    {
        /// <summary>
        /// Unlike the other members, Count lacks PreserveSig. When called on a native object, a
        /// failing HRESULT surfaces as an exception, and the get_Count stub turns exceptions thrown
        /// by a managed implementation back into HRESULTs.
        /// </summary>
        uint Count { get; }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT GetTable(global::Windows.Win32.System.Com.SAFEARRAY** table);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT GetEntry(uint index, global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryEntry** entry);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT SetTable(global::Windows.Win32.System.Com.SAFEARRAY* factoryList);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT InsertEntries(uint before, global::Windows.Win32.System.Com.SAFEARRAY* factoryList);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT InsertEntry(uint before, global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryEntry* factory);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        global::Windows.Win32.Foundation.HRESULT RemoveEntry(uint index);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        global::Windows.Win32.Foundation.HRESULT ClearTable();

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        global::Windows.Win32.Foundation.HRESULT RestoreDefaultTable();
    }

    /// <summary>
    /// VTable layout for <see cref="global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping"/>.
    /// </summary>
    internal struct Vtbl
    {
        /// <summary>
        /// The field order here is the binary slot order: QueryInterface, AddRef and Release occupy
        /// slots one to three, and the numeric suffix on each name records its position. Inserting,
        /// removing or reordering a field shifts every later slot.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT> QueryInterface_1;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping*, uint> AddRef_2;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping*, uint> Release_3;
        /// <summary>
        /// Slot four takes a uint* out parameter and returns an HRESULT, matching the get_Count
        /// stub rather than the managed Count property.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping*, uint*, global::Windows.Win32.Foundation.HRESULT> get_Count_4;
        /// <summary>
        /// The table is returned through a SAFEARRAY**, while SetTable_7 and InsertEntries_8 take a
        /// SAFEARRAY*. The extra indirection is what lets this slot hand an array back to the
        /// caller.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping*, global::Windows.Win32.System.Com.SAFEARRAY**, global::Windows.Win32.Foundation.HRESULT> GetTable_5;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping*, uint, global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryEntry**, global::Windows.Win32.Foundation.HRESULT> GetEntry_6;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping*, global::Windows.Win32.System.Com.SAFEARRAY*, global::Windows.Win32.Foundation.HRESULT> SetTable_7;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping*, uint, global::Windows.Win32.System.Com.SAFEARRAY*, global::Windows.Win32.Foundation.HRESULT> InsertEntries_8;
        /// <summary>
        /// InsertEntry_9 and RemoveEntry_10 both start with a uint position. InsertEntry_9 adds a
        /// single entry pointer, whereas InsertEntries_8 takes a SAFEARRAY of factories.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping*, uint, global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryEntry*, global::Windows.Win32.Foundation.HRESULT> InsertEntry_9;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping*, uint, global::Windows.Win32.Foundation.HRESULT> RemoveEntry_10;
        /// <summary>
        /// The last two slots take only the object pointer, matching the parameterless ClearTable
        /// and RestoreDefaultTable members of Interface.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping*, global::Windows.Win32.Foundation.HRESULT> ClearTable_11;
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.Accessibility.IUIAutomationProxyFactoryMapping*, global::Windows.Win32.Foundation.HRESULT> RestoreDefaultTable_12;
    }
}
