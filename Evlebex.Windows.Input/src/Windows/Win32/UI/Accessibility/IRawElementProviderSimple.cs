/*
 * Mirrors the UI Automation IRawElementProviderSimple COM interface as a struct that holds only a
 * pointer to a table of stdcall function pointers. The table lists the three IUnknown methods
 * first, then the four provider members. Managed code can call QueryInterface<T> on a native
 * instance and get a typed pointer back. Native code reaches a managed provider through the static
 * UnmanagedCallersOnly methods. Each one resolves pThis to an Interface implementation with
 * ComHelpers.UnwrapCCW, forwards the call, and turns any failure or exception into an HRESULT.
 */
using Windows.Win32.Foundation;

namespace Windows.Win32.UI.Accessibility;

[global::System.Runtime.InteropServices.Guid("D6DD68D1-86FD-4332-8666-9ABEDEA2D24C")]
[global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal unsafe partial struct IRawElementProviderSimple : IVTable<IRawElementProviderSimple, IRawElementProviderSimple.Vtbl>, IVTable, IComIID
{
    /// <summary>
    /// This is the only field, so a pointer to this struct is itself a COM interface pointer, and
    /// native callers read the function table through it.
    /// </summary>
    private void** lpVtbl;

    // IUnknown.QueryInterface, strongly typed on the requested COM wrapper
    internal HRESULT QueryInterface<T>(out T* ppvObject)
        where T : unmanaged
    {
        // typeof(T).GUID reads the Guid attribute on T, so T must be a COM wrapper type that
        // carries its interface ID.
        global::System.Guid iid = typeof(T).GUID;
        void* ppvObjectLocal;
        HRESULT __result = QueryInterface(&iid, &ppvObjectLocal);
        ppvObject = (T*)ppvObjectLocal;
        return __result;
    }

    /// <summary>
    /// Native code can only reach this method through a function pointer, which fills slot
    /// get_ProviderOptions_4 with a matching stdcall signature.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static HRESULT get_ProviderOptions(IRawElementProviderSimple* pThis, ProviderOptions* pRetVal)
    {
        try
        {
            // If pThis cannot be resolved to a managed implementation, that failing HRESULT is
            // returned unchanged and pRetVal is left unwritten.
            HRESULT hr = ComHelpers.UnwrapCCW<IRawElementProviderSimple, Interface>(pThis, out Interface __this);
            if (hr.Failed)
            {
                return hr;
            }

            *(int*)pRetVal = (int)__this.ProviderOptions;
            // The enum value has already been stored through pRetVal as its int representation, so
            // S_OK follows a completed write.
            return HRESULT.S_OK;
        }
        catch (global::System.Exception ex)
        {
            // An exception must not unwind into native frames, so its HResult becomes the return
            // value; for example, an exception carrying 0x80004005 reaches the caller as E_FAIL.
            return (HRESULT)ex.HResult;
        }
    }

    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static HRESULT GetPatternProvider(IRawElementProviderSimple* pThis, UIA_PATTERN_ID patternId, global::Windows.Win32.System.Com.IUnknown** pRetVal)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IRawElementProviderSimple, Interface>(pThis, out Interface __this);
            if (hr.Failed)
            {
                return hr;
            }

            // The implementation fills pRetVal and picks the HRESULT itself, because the Interface
            // method is marked PreserveSig.
            return __this.GetPatternProvider(patternId, pRetVal);
        }
        catch (global::System.Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static HRESULT GetPropertyValue(IRawElementProviderSimple* pThis, UIA_PROPERTY_ID propertyId, global::Windows.Win32.System.Variant.VARIANT* pRetVal)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IRawElementProviderSimple, Interface>(pThis, out Interface __this);
            if (hr.Failed)
            {
                return hr;
            }

            // The implementation writes the VARIANT itself and returns its own status code.
            return __this.GetPropertyValue(propertyId, pRetVal);
        }
        catch (global::System.Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static HRESULT get_HostRawElementProvider(IRawElementProviderSimple* pThis, IRawElementProviderSimple** pRetVal)
    {
        try
        {
            HRESULT hr = ComHelpers.UnwrapCCW<IRawElementProviderSimple, Interface>(pThis, out Interface __this);
            if (hr.Failed)
            {
                return hr;
            }

            *pRetVal = __this.HostRawElementProvider;
            // The pointer from the HostRawElementProvider property is stored as given, and it may
            // be null.
            return HRESULT.S_OK;
        }
        catch (global::System.Exception ex)
        {
            return (HRESULT)ex.HResult;
        }
    }

    /// <summary>
    /// The numeric suffixes give the slot order that native callers index by, so reordering these
    /// fields would send calls to the wrong functions.
    /// </summary>
    internal struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<IRawElementProviderSimple*, global::System.Guid*, void**, HRESULT> QueryInterface_1;
        internal unsafe delegate* unmanaged[Stdcall]<IRawElementProviderSimple*, uint> AddRef_2;
        internal unsafe delegate* unmanaged[Stdcall]<IRawElementProviderSimple*, uint> Release_3;
        internal unsafe delegate* unmanaged[Stdcall]<IRawElementProviderSimple*, ProviderOptions*, HRESULT> get_ProviderOptions_4;
        internal unsafe delegate* unmanaged[Stdcall]<IRawElementProviderSimple*, UIA_PATTERN_ID, global::Windows.Win32.System.Com.IUnknown**, HRESULT> GetPatternProvider_5;
        internal unsafe delegate* unmanaged[Stdcall]<IRawElementProviderSimple*, UIA_PROPERTY_ID, global::Windows.Win32.System.Variant.VARIANT*, HRESULT> GetPropertyValue_6;
        internal unsafe delegate* unmanaged[Stdcall]<IRawElementProviderSimple*, IRawElementProviderSimple**, HRESULT> get_HostRawElementProvider_7;
    }

    /// <summary>
    /// This holds the same interface ID as the Guid attribute, in numeric form, so it can be read
    /// without reflection.
    /// </summary>
    internal static readonly global::System.Guid IID_Guid = new global::System.Guid(0xD6DD68D1, 0x86FD, 0x4332, 0x86, 0x66, 0x9A, 0xBE, 0xDE, 0xA2, 0xD2, 0x4C);

    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("D6DD68D1-86FD-4332-8666-9ABEDEA2D24C")]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.1.2600")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    internal interface Interface
    {
        /// <summary>
        /// This property and HostRawElementProvider have no PreserveSig, so their failures surface
        /// as exceptions, which the wrappers above convert back into HRESULTs.
        /// </summary>
        public ProviderOptions ProviderOptions { get; }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public unsafe HRESULT GetPatternProvider(UIA_PATTERN_ID patternId, global::Windows.Win32.System.Com.IUnknown** pRetVal);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        public unsafe HRESULT GetPropertyValue(UIA_PROPERTY_ID propertyId, global::Windows.Win32.System.Variant.VARIANT* pRetVal);

        public unsafe IRawElementProviderSimple* HostRawElementProvider { get; }
    }
}
