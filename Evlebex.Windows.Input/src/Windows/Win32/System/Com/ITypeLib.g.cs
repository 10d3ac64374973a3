using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.System.Com;

[Guid("00020402-0000-0000-C000-000000000046")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct ITypeLib : IVTable<ITypeLib, ITypeLib.Vtbl>, IVTable, IComIID
{
    private unsafe void** lpVtbl;

    internal unsafe Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T* ppvObject)
        where T : unmanaged
    {
        Guid guid = typeof(T).GUID;
        void* pvObj;
        Windows.Win32.Foundation.HRESULT __retVal = this.QueryInterface(&guid, &pvObj);
        ppvObject = (T*)pvObj;
        return __retVal;
    }

    [ComImport]
    [Guid("00020402-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface Interface
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe uint GetTypeInfoCount();

        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe Windows.Win32.Foundation.HRESULT GetTypeInfo(uint index, ITypeInfo** ppTInfo);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe Windows.Win32.Foundation.HRESULT GetTypeInfoType(uint index, TYPEKIND* pTKind);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe Windows.Win32.Foundation.HRESULT GetTypeInfoOfGuid(Guid* guid, ITypeInfo** ppTinfo);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe Windows.Win32.Foundation.HRESULT GetLibAttr(TLIBATTR** ppTLibAttr);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe Windows.Win32.Foundation.HRESULT GetTypeComp(ITypeComp** ppTComp);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe Windows.Win32.Foundation.HRESULT GetDocumentation(int index, [Optional] Windows.Win32.Foundation.BSTR* pBstrName, [Optional] Windows.Win32.Foundation.BSTR* pBstrDocString, uint* pdwHelpContext, [Optional] Windows.Win32.Foundation.BSTR* pBstrHelpFile);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe Windows.Win32.Foundation.HRESULT IsName(Windows.Win32.Foundation.PWSTR szNameBuf, uint lHashVal, Windows.Win32.Foundation.BOOL* pfName);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe Windows.Win32.Foundation.HRESULT FindName(Windows.Win32.Foundation.PWSTR szNameBuf, uint lHashVal, ITypeInfo** ppTInfo, int* rgMemId, ushort* pcFound);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe void ReleaseTLibAttr(TLIBATTR* pTLibAttr);
    }

    internal struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib*, Guid*, void**, Windows.Win32.Foundation.HRESULT> QueryInterface_1;
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib*, uint> AddRef_2;
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib*, uint> Release_3;
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib*, uint> GetTypeInfoCount_4;
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib*, uint, ITypeInfo**, Windows.Win32.Foundation.HRESULT> GetTypeInfo_5;
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib*, uint, TYPEKIND*, Windows.Win32.Foundation.HRESULT> GetTypeInfoType_6;
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib*, Guid*, ITypeInfo**, Windows.Win32.Foundation.HRESULT> GetTypeInfoOfGuid_7;
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib*, TLIBATTR**, Windows.Win32.Foundation.HRESULT> GetLibAttr_8;
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib*, ITypeComp**, Windows.Win32.Foundation.HRESULT> GetTypeComp_9;
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib*, int, Windows.Win32.Foundation.BSTR*, Windows.Win32.Foundation.BSTR*, uint*, Windows.Win32.Foundation.BSTR*, Windows.Win32.Foundation.HRESULT> GetDocumentation_10;
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib*, Windows.Win32.Foundation.PWSTR, uint, Windows.Win32.Foundation.BOOL*, Windows.Win32.Foundation.HRESULT> IsName_11;
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib*, Windows.Win32.Foundation.PWSTR, uint, ITypeInfo**, int*, ushort*, Windows.Win32.Foundation.HRESULT> FindName_12;
        internal unsafe delegate* unmanaged[Stdcall]<ITypeLib*, TLIBATTR*, void> ReleaseTLibAttr_13;
    }

    internal static readonly Guid IID_Guid = new Guid(0x00020402, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe uint GetTypeInfoCount(ITypeLib* pThis)
    {
        try
        {
            Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITypeLib, Interface>(pThis, out Interface obj);
            hr.ThrowOnFailure();
            return obj.GetTypeInfoCount();
        }
        catch (global::System.Exception ex)
        {
            global::System.Environment.FailFast("COM object threw an exception from a non-HRESULT returning method.", ex);
            throw;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe Windows.Win32.Foundation.HRESULT GetTypeInfo(ITypeLib* pThis, uint index, ITypeInfo** ppTInfo)
    {
        try
        {
            Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITypeLib, Interface>(pThis, out Interface obj);
            if (hr.Failed)
            {
                return hr;
            }

            return obj.GetTypeInfo(index, ppTInfo);
        }
        catch (global::System.Exception ex)
        {
            return (Windows.Win32.Foundation.HRESULT)ex.HResult;
        }
    }

    [OverloadResolutionPriority(1)]
    internal unsafe void GetTypeInfoType(uint index, out TYPEKIND pTKind)
    {
        fixed (TYPEKIND* pTKind2 = &pTKind)
        {
            this.GetTypeInfoType(index, pTKind2);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe Windows.Win32.Foundation.HRESULT GetTypeInfoType(ITypeLib* pThis, uint index, TYPEKIND* pTKind)
    {
        try
        {
            Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITypeLib, Interface>(pThis, out Interface obj);
            if (hr.Failed)
            {
                return hr;
            }

            return obj.GetTypeInfoType(index, pTKind);
        }
        catch (global::System.Exception ex)
        {
            return (Windows.Win32.Foundation.HRESULT)ex.HResult;
        }
    }

    [OverloadResolutionPriority(1)]
    internal unsafe void GetTypeInfoOfGuid(in Guid guid, ITypeInfo** ppTinfo)
    {
        fixed (Guid* guid2 = &guid)
        {
            this.GetTypeInfoOfGuid(guid2, ppTinfo);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe Windows.Win32.Foundation.HRESULT GetTypeInfoOfGuid(ITypeLib* pThis, Guid* guid, ITypeInfo** ppTinfo)
    {
        try
        {
            Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITypeLib, Interface>(pThis, out Interface obj);
            if (hr.Failed)
            {
                return hr;
            }

            return obj.GetTypeInfoOfGuid(guid, ppTinfo);
        }
        catch (global::System.Exception ex)
        {
            return (Windows.Win32.Foundation.HRESULT)ex.HResult;
        }
    }

    [OverloadResolutionPriority(1)]
    internal unsafe void GetLibAttr(out TLIBATTR* ppTLibAttr)
    {
        fixed (TLIBATTR** ppTLibAttr2 = &ppTLibAttr)
        {
            this.GetLibAttr(ppTLibAttr2);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe Windows.Win32.Foundation.HRESULT GetLibAttr(ITypeLib* pThis, TLIBATTR** ppTLibAttr)
    {
        try
        {
            Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITypeLib, Interface>(pThis, out Interface obj);
            if (hr.Failed)
            {
                return hr;
            }

            return obj.GetLibAttr(ppTLibAttr);
        }
        catch (global::System.Exception ex)
        {
            return (Windows.Win32.Foundation.HRESULT)ex.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe Windows.Win32.Foundation.HRESULT GetTypeComp(ITypeLib* pThis, ITypeComp** ppTComp)
    {
        try
        {
            Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITypeLib, Interface>(pThis, out Interface obj);
            if (hr.Failed)
            {
                return hr;
            }

            return obj.GetTypeComp(ppTComp);
        }
        catch (global::System.Exception ex)
        {
            return (Windows.Win32.Foundation.HRESULT)ex.HResult;
        }
    }

    [OverloadResolutionPriority(1)]
    internal unsafe void GetDocumentation(int index, out SysFreeStringSafeHandle pBstrName, out SysFreeStringSafeHandle pBstrDocString, out uint pdwHelpContext, out SysFreeStringSafeHandle pBstrHelpFile)
    {
        fixed (uint* pdwHelpContext2 = &pdwHelpContext)
        {
            Win32.Foundation.BSTR lpVal;
            Win32.Foundation.BSTR lpVal2;
            Win32.Foundation.BSTR lpVal3;
            pBstrName = new SysFreeStringSafeHandle(0, true);
            pBstrDocString = new SysFreeStringSafeHandle(0, true);
            pBstrHelpFile = new SysFreeStringSafeHandle(0, true);
            this.GetDocumentation(index, &lpVal, &lpVal2, pdwHelpContext2, &lpVal3);
            global::System.Runtime.InteropServices.Marshal.InitHandle(pBstrName, (nint)lpVal.Value);
            global::System.Runtime.InteropServices.Marshal.InitHandle(pBstrDocString, (nint)lpVal2.Value);
            global::System.Runtime.InteropServices.Marshal.InitHandle(pBstrHelpFile, (nint)lpVal3.Value);
        }
    }

    internal unsafe void GetDocumentation(int index, out uint pdwHelpContext)
    {
        fixed (uint* pdwHelpContext2 = &pdwHelpContext)
        {
            this.GetDocumentation(index, null, null, pdwHelpContext2, null);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe Windows.Win32.Foundation.HRESULT GetDocumentation(ITypeLib* pThis, int index, [Optional] Windows.Win32.Foundation.BSTR* pBstrName, [Optional] Windows.Win32.Foundation.BSTR* pBstrDocString, uint* pdwHelpContext, [Optional] Windows.Win32.Foundation.BSTR* pBstrHelpFile)
    {
        try
        {
            Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITypeLib, Interface>(pThis, out Interface obj);
            if (hr.Failed)
            {
                return hr;
            }

            return obj.GetDocumentation(index, pBstrName, pBstrDocString, pdwHelpContext, pBstrHelpFile);
        }
        catch (global::System.Exception ex)
        {
            return (Windows.Win32.Foundation.HRESULT)ex.HResult;
        }
    }

    [OverloadResolutionPriority(1)]
    internal unsafe void IsName(ref global::System.Span<char> szNameBuf, uint lHashVal, out Windows.Win32.Foundation.BOOL pfName)
    {
        if (szNameBuf != null && global::System.MemoryExtensions.LastIndexOf(szNameBuf, '\0') is -1)
        {
            throw new global::System.ArgumentException("Required null terminator missing.", "szNameBuf");
        }

        fixed (Windows.Win32.Foundation.BOOL* pfName2 = &pfName)
        {
            fixed (char* szNameBuf2 = &szNameBuf.GetPinnableReference())
            {
                Win32.Foundation.PWSTR pWSTR = szNameBuf2;
                this.IsName((Windows.Win32.Foundation.PWSTR)szNameBuf2, lHashVal, pfName2);
                szNameBuf = szNameBuf.Slice(0, pWSTR.Length);
            }
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe Windows.Win32.Foundation.HRESULT IsName(ITypeLib* pThis, Windows.Win32.Foundation.PWSTR szNameBuf, uint lHashVal, Windows.Win32.Foundation.BOOL* pfName)
    {
        try
        {
            Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITypeLib, Interface>(pThis, out Interface obj);
            if (hr.Failed)
            {
                return hr;
            }

            return obj.IsName(szNameBuf, lHashVal, pfName);
        }
        catch (global::System.Exception ex)
        {
            return (Windows.Win32.Foundation.HRESULT)ex.HResult;
        }
    }

    [OverloadResolutionPriority(1)]
    internal unsafe void FindName(ref global::System.Span<char> szNameBuf, uint lHashVal, ITypeInfo** ppTInfo, global::System.Span<int> rgMemId, ref ushort pcFound)
    {
        if (szNameBuf != null && global::System.MemoryExtensions.LastIndexOf(szNameBuf, '\0') is -1)
        {
            throw new global::System.ArgumentException("Required null terminator missing.", "szNameBuf");
        }

        fixed (ushort* pcFound2 = &pcFound)
        {
            fixed (int* rgMemId2 = &rgMemId.GetPinnableReference())
            {
                fixed (char* szNameBuf2 = &szNameBuf.GetPinnableReference())
                {
                    Win32.Foundation.PWSTR pWSTR = szNameBuf2;
                    this.FindName((Windows.Win32.Foundation.PWSTR)szNameBuf2, lHashVal, ppTInfo, rgMemId2, pcFound2);
                    szNameBuf = szNameBuf.Slice(0, pWSTR.Length);
                }
            }
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe Windows.Win32.Foundation.HRESULT FindName(ITypeLib* pThis, Windows.Win32.Foundation.PWSTR szNameBuf, uint lHashVal, ITypeInfo** ppTInfo, int* rgMemId, ushort* pcFound)
    {
        try
        {
            Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITypeLib, Interface>(pThis, out Interface obj);
            if (hr.Failed)
            {
                return hr;
            }

            return obj.FindName(szNameBuf, lHashVal, ppTInfo, rgMemId, pcFound);
        }
        catch (global::System.Exception ex)
        {
            return (Windows.Win32.Foundation.HRESULT)ex.HResult;
        }
    }

    [OverloadResolutionPriority(1)]
    internal unsafe void ReleaseTLibAttr(in TLIBATTR pTLibAttr)
    {
        fixed (TLIBATTR* pTLibAttr2 = &pTLibAttr)
        {
            this.ReleaseTLibAttr(pTLibAttr2);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe void ReleaseTLibAttr(ITypeLib* pThis, TLIBATTR* pTLibAttr)
    {
        try
        {
            Windows.Win32.Foundation.HRESULT hr = ComHelpers.UnwrapCCW<ITypeLib, Interface>(pThis, out Interface obj);
            hr.ThrowOnFailure();
            obj.ReleaseTLibAttr(pTLibAttr);
        }
        catch (global::System.Exception ex)
        {
            global::System.Environment.FailFast("COM object threw an exception from a non-HRESULT returning method.", ex);
            throw;
        }
    }
}
