using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.UI.Input.KeyboardAndMouse;

namespace Windows.Win32.UI.TextServices;

/// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles"]/*' />
[global::System.Runtime.InteropServices.Guid("1F02B6C5-7842-4EE6-8A0B-9A24183A95CA")]
[SupportedOSPlatform("windows5.0")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct ITfInputProcessorProfiles : IVTable<ITfInputProcessorProfiles, ITfInputProcessorProfiles.Vtbl>, IVTable, IComIID
{
    private unsafe void** lpVtbl;

    internal unsafe HRESULT QueryInterface<T>(out T* ppvObject) where T : unmanaged
    {
        global::System.Guid riid = typeof(T).GUID;
        void* ppvObjectLocal;
        HRESULT __result = this.QueryInterface(&riid, &ppvObjectLocal);
        ppvObject = (T*)ppvObjectLocal;
        return __result;
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void Register(in global::System.Guid rclsid)
    {
        fixed (global::System.Guid* rclsidLocal = &rclsid)
        {
            this.Register(rclsidLocal);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT Register(global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis, global::System.Guid* rclsid)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.Register(rclsid);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void Unregister(in global::System.Guid rclsid)
    {
        fixed (global::System.Guid* rclsidLocal = &rclsid)
        {
            this.Unregister(rclsidLocal);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT Unregister(global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis, global::System.Guid* rclsid)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.Unregister(rclsid);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void AddLanguageProfile(
        in global::System.Guid rclsid,
        ushort langid,
        in global::System.Guid guidProfile,
        string? pchDesc,
        uint cchDesc,
        string? pchIconFile,
        uint cchFile,
        uint uIconIndex)
    {
        fixed (char* pchIconFileLocal = pchIconFile)
        fixed (char* pchDescLocal = pchDesc)
        fixed (global::System.Guid* guidProfileLocal = &guidProfile)
        fixed (global::System.Guid* rclsidLocal = &rclsid)
        {
            this.AddLanguageProfile(rclsidLocal, langid, guidProfileLocal, (PCWSTR)pchDescLocal, cchDesc, (PCWSTR)pchIconFileLocal, cchFile, uIconIndex);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT AddLanguageProfile(
        global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis,
        global::System.Guid* rclsid,
        ushort langid,
        global::System.Guid* guidProfile,
        global::Windows.Win32.Foundation.PCWSTR pchDesc,
        uint cchDesc,
        global::Windows.Win32.Foundation.PCWSTR pchIconFile,
        uint cchFile,
        uint uIconIndex)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.AddLanguageProfile(rclsid, langid, guidProfile, pchDesc, cchDesc, pchIconFile, cchFile, uIconIndex);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void RemoveLanguageProfile(
        in global::System.Guid rclsid,
        ushort langid,
        in global::System.Guid guidProfile)
    {
        fixed (global::System.Guid* guidProfileLocal = &guidProfile)
        fixed (global::System.Guid* rclsidLocal = &rclsid)
        {
            this.RemoveLanguageProfile(rclsidLocal, langid, guidProfileLocal);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT RemoveLanguageProfile(
        global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis,
        global::System.Guid* rclsid,
        ushort langid,
        global::System.Guid* guidProfile)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.RemoveLanguageProfile(rclsid, langid, guidProfile);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT EnumInputProcessorInfo(global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis, global::Windows.Win32.System.Com.IEnumGUID** ppEnum)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.EnumInputProcessorInfo(ppEnum);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void GetDefaultLanguageProfile(ushort langid, in global::System.Guid catid, out global::System.Guid pclsid, out global::System.Guid pguidProfile)
    {
        fixed (global::System.Guid* catidLocal = &catid)
        fixed (global::System.Guid* pclsidLocal = &pclsid)
        fixed (global::System.Guid* pguidProfileLocal = &pguidProfile)
        {
            this.GetDefaultLanguageProfile(langid, catidLocal, pclsidLocal, pguidProfileLocal);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT GetDefaultLanguageProfile(global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis, ushort langid, global::System.Guid* catid, global::System.Guid* pclsid, global::System.Guid* pguidProfile)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.GetDefaultLanguageProfile(langid, catid, pclsid, pguidProfile);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void SetDefaultLanguageProfile(
        ushort langid,
        in global::System.Guid rclsid,
        in global::System.Guid guidProfiles)
    {
        fixed (global::System.Guid* guidProfilesLocal = &guidProfiles)
        fixed (global::System.Guid* rclsidLocal = &rclsid)
        {
            this.SetDefaultLanguageProfile(langid, rclsidLocal, guidProfilesLocal);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT SetDefaultLanguageProfile(
        global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis,
        ushort langid,
        global::System.Guid* rclsid,
        global::System.Guid* guidProfiles)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.SetDefaultLanguageProfile(langid, rclsid, guidProfiles);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void ActivateLanguageProfile(
        in global::System.Guid rclsid,
        ushort langid,
        in global::System.Guid guidProfiles)
    {
        fixed (global::System.Guid* guidProfilesLocal = &guidProfiles)
        fixed (global::System.Guid* rclsidLocal = &rclsid)
        {
            this.ActivateLanguageProfile(rclsidLocal, langid, guidProfilesLocal);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT ActivateLanguageProfile(
        global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis,
        global::System.Guid* rclsid,
        ushort langid,
        global::System.Guid* guidProfiles)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.ActivateLanguageProfile(rclsid, langid, guidProfiles);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void GetActiveLanguageProfile(in global::System.Guid rclsid, out ushort plangid, out global::System.Guid pguidProfile)
    {
        fixed (global::System.Guid* rclsidLocal = &rclsid)
        fixed (ushort* plangidLocal = &plangid)
        fixed (global::System.Guid* pguidProfileLocal = &pguidProfile)
        {
            this.GetActiveLanguageProfile(rclsidLocal, plangidLocal, pguidProfileLocal);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT GetActiveLanguageProfile(
        global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis,
        global::System.Guid* rclsid,
        ushort* plangid,
        global::System.Guid* pguidProfile)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.GetActiveLanguageProfile(rclsid, plangid, pguidProfile);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void GetLanguageProfileDescription(in global::System.Guid rclsid, ushort langid, in global::System.Guid guidProfile, out SysFreeStringSafeHandle pbstrProfile)
    {
        fixed (global::System.Guid* guidProfileLocal = &guidProfile)
        fixed (global::System.Guid* rclsidLocal = &rclsid)
        {
            pbstrProfile = new SysFreeStringSafeHandle((nint)0, true);
            global::Windows.Win32.Foundation.BSTR pbstrProfileLocal;
            this.GetLanguageProfileDescription(rclsidLocal, langid, guidProfileLocal, &pbstrProfileLocal);
            global::System.Runtime.InteropServices.Marshal.InitHandle(pbstrProfile, (nint)pbstrProfileLocal.Value);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT GetLanguageProfileDescription(
        global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis,
        global::System.Guid* rclsid,
        ushort langid,
        global::System.Guid* guidProfile,
        global::Windows.Win32.Foundation.BSTR* pbstrProfile)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.GetLanguageProfileDescription(rclsid, langid, guidProfile, pbstrProfile);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void GetCurrentLanguage(out ushort plangid)
    {
        fixed (ushort* plangidLocal = &plangid)
        {
            this.GetCurrentLanguage(plangidLocal);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT GetCurrentLanguage(global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis, ushort* plangid)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.GetCurrentLanguage(plangid);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT ChangeCurrentLanguage(global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis, ushort langid)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.ChangeCurrentLanguage(langid);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void GetLanguageList(ushort** ppLangId, out uint pulCount)
    {
        fixed (uint* pulCountLocal = &pulCount)
        {
            this.GetLanguageList(ppLangId, pulCountLocal);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT GetLanguageList(
        global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis,
        ushort** ppLangId,
        uint* pulCount)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.GetLanguageList(ppLangId, pulCount);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT EnumLanguageProfiles(global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis, ushort langid, IEnumTfLanguageProfiles** ppEnum)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.EnumLanguageProfiles(langid, ppEnum);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void EnableLanguageProfile(
        in global::System.Guid rclsid,
        ushort langid,
        in global::System.Guid guidProfile,
        BOOL fEnable)
    {
        fixed (global::System.Guid* guidProfileLocal = &guidProfile)
        fixed (global::System.Guid* rclsidLocal = &rclsid)
        {
            this.EnableLanguageProfile(rclsidLocal, langid, guidProfileLocal, fEnable);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT EnableLanguageProfile(
        global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis,
        global::System.Guid* rclsid,
        ushort langid,
        global::System.Guid* guidProfile,
        global::Windows.Win32.Foundation.BOOL fEnable)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.EnableLanguageProfile(rclsid, langid, guidProfile, fEnable);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void IsEnabledLanguageProfile(
        in global::System.Guid rclsid,
        ushort langid,
        in global::System.Guid guidProfile,
        out BOOL pfEnable)
    {
        fixed (BOOL* pfEnableLocal = &pfEnable)
        fixed (global::System.Guid* guidProfileLocal = &guidProfile)
        fixed (global::System.Guid* rclsidLocal = &rclsid)
        {
            this.IsEnabledLanguageProfile(rclsidLocal, langid, guidProfileLocal, pfEnableLocal);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT IsEnabledLanguageProfile(
        global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis,
        global::System.Guid* rclsid,
        ushort langid,
        global::System.Guid* guidProfile,
        global::Windows.Win32.Foundation.BOOL* pfEnable)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.IsEnabledLanguageProfile(rclsid, langid, guidProfile, pfEnable);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void EnableLanguageProfileByDefault(
        in global::System.Guid rclsid,
        ushort langid,
        in global::System.Guid guidProfile,
        BOOL fEnable)
    {
        fixed (global::System.Guid* guidProfileLocal = &guidProfile)
        fixed (global::System.Guid* rclsidLocal = &rclsid)
        {
            this.EnableLanguageProfileByDefault(rclsidLocal, langid, guidProfileLocal, fEnable);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT EnableLanguageProfileByDefault(
        global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis,
        global::System.Guid* rclsid,
        ushort langid,
        global::System.Guid* guidProfile,
        global::Windows.Win32.Foundation.BOOL fEnable)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.EnableLanguageProfileByDefault(rclsid, langid, guidProfile, fEnable);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void SubstituteKeyboardLayout(
        in global::System.Guid rclsid,
        ushort langid,
        in global::System.Guid guidProfile,
        global::System.Runtime.InteropServices.SafeHandle hKL)
    {
        bool __hKLReleaseRef = false;
        try
        {
            fixed (global::System.Guid* guidProfileLocal = &guidProfile)
            fixed (global::System.Guid* rclsidLocal = &rclsid)
            {
                HKL __hKLLocal;
                if (hKL is object)
                {
                    hKL.DangerousAddRef(ref __hKLReleaseRef);
                    __hKLLocal = (HKL)hKL.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hKL));
                }

                this.SubstituteKeyboardLayout(rclsidLocal, langid, guidProfileLocal, __hKLLocal);
            }
        }
        finally
        {
            if (__hKLReleaseRef)
            {
                hKL.DangerousRelease();
            }
        }
    }

    [UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT SubstituteKeyboardLayout(
        global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles* pThis,
        global::System.Guid* rclsid,
        ushort langid,
        global::System.Guid* guidProfile,
        global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hKL)
    {
        try
        {
            global::Windows.Win32.Foundation.HRESULT __hresult = ComHelpers.UnwrapCCW<ITfInputProcessorProfiles, global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface>(pThis, out global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles.Interface __local);
            if (__hresult.Failed)
            {
                return __hresult;
            }

            return __local.SubstituteKeyboardLayout(rclsid, langid, guidProfile, hKL);
        }
        catch (global::System.Exception __exception)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__exception.HResult;
        }
    }

    internal static readonly global::System.Guid IID_Guid = new global::System.Guid(0x1F02B6C5, 0x7842, 0x4EE6, 0x8A, 0x0B, 0x9A, 0x24, 0x18, 0x3A, 0x95, 0xCA);

    /// <summary>Defines an interface through which users of ITfInputProcessorProfiles can examine, enumerate, add, modify and remove TSF language profiles from the registry.</summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("1F02B6C5-7842-4EE6-8A0B-9A24183A95CA")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.Versioning.SupportedOSPlatform("windows5.0")]
    internal interface Interface
    {
        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.Register"]/*' />
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe HRESULT Register(global::System.Guid* rclsid);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.Unregister"]/*' />
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe HRESULT Unregister(global::System.Guid* rclsid);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.AddLanguageProfile"]/*' />
        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe HRESULT AddLanguageProfile(
            global::System.Guid* rclsid,
            ushort langid,
            global::System.Guid* guidProfile,
            PCWSTR pchDesc,
            uint cchDesc,
            PCWSTR pchIconFile,
            uint cchFile,
            uint uIconIndex);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.RemoveLanguageProfile"]/*' />
        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe HRESULT RemoveLanguageProfile(
            global::System.Guid* rclsid,
            ushort langid,
            global::System.Guid* guidProfile);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.EnumInputProcessorInfo"]/*' />
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe HRESULT EnumInputProcessorInfo(IEnumGUID** ppEnum);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.GetDefaultLanguageProfile"]/*' />
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe HRESULT GetDefaultLanguageProfile(
            ushort langid,
            global::System.Guid* catid,
            global::System.Guid* pclsid,
            global::System.Guid* pguidProfile);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.SetDefaultLanguageProfile"]/*' />
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe HRESULT SetDefaultLanguageProfile(
            ushort langid,
            global::System.Guid* rclsid,
            global::System.Guid* guidProfiles);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.ActivateLanguageProfile"]/*' />
        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe HRESULT ActivateLanguageProfile(
            global::System.Guid* rclsid,
            ushort langid,
            global::System.Guid* guidProfiles);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.GetActiveLanguageProfile"]/*' />
        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe HRESULT GetActiveLanguageProfile(
            global::System.Guid* rclsid,
            ushort* plangid,
            global::System.Guid* pguidProfile);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.GetLanguageProfileDescription"]/*' />
        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe HRESULT GetLanguageProfileDescription(
            global::System.Guid* rclsid,
            ushort langid,
            global::System.Guid* guidProfile,
            BSTR* pbstrProfile);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.GetCurrentLanguage"]/*' />
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe HRESULT GetCurrentLanguage(ushort* plangid);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.ChangeCurrentLanguage"]/*' />
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        HRESULT ChangeCurrentLanguage(ushort langid);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.GetLanguageList"]/*' />
        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe HRESULT GetLanguageList(
            ushort** ppLangId,
            uint* pulCount);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.EnumLanguageProfiles"]/*' />
        [MethodImpl(MethodImplOptions.PreserveSig)]
        unsafe HRESULT EnumLanguageProfiles(ushort langid, IEnumTfLanguageProfiles** ppEnum);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.EnableLanguageProfile"]/*' />
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe HRESULT EnableLanguageProfile(
            global::System.Guid* rclsid,
            ushort langid,
            global::System.Guid* guidProfile,
            BOOL fEnable);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.IsEnabledLanguageProfile"]/*' />
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe HRESULT IsEnabledLanguageProfile(
            global::System.Guid* rclsid,
            ushort langid,
            global::System.Guid* guidProfile,
            BOOL* pfEnable);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.EnableLanguageProfileByDefault"]/*' />
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe HRESULT EnableLanguageProfileByDefault(
            global::System.Guid* rclsid,
            ushort langid,
            global::System.Guid* guidProfile,
            BOOL fEnable);

        /// <include file='ITfInputProcessorProfiles.xml' path='doc/member[@name="ITfInputProcessorProfiles.SubstituteKeyboardLayout"]/*' />
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe HRESULT SubstituteKeyboardLayout(
            global::System.Guid* rclsid,
            ushort langid,
            global::System.Guid* guidProfile,
            HKL hKL);
    }

    internal struct Vtbl
    {
        /// <summary>Called when an interface is requested.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT> QueryInterface_1;

        /// <summary>Increments the reference count for an interface on an object.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, uint> AddRef_2;

        /// <summary>Decrements the reference count for an interface on an object.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, uint> Release_3;

        /// <summary>Registers a text service, so that AIMM applications can enumerate the input methods provided by that text service.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, global::System.Guid*, global::Windows.Win32.Foundation.HRESULT> Register_4;

        /// <summary>Unregisters a TSF text service for AIMM.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, global::System.Guid*, global::Windows.Win32.Foundation.HRESULT> Unregister_5;

        /// <summary>Adds a text service and an input processor profile to the registry of TSF. If an input processor profile's icon is specified within a language-neutral DLL, the path to this DLL must be registered with AddLanguageProfile as pchIconFile. The index to the image resource representing the icon must be registered in uIconIndex.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, global::System.Guid*, ushort, global::System.Guid*, global::Windows.Win32.Foundation.PCWSTR, uint, global::Windows.Win32.Foundation.PCWSTR, uint, uint, global::Windows.Win32.Foundation.HRESULT> AddLanguageProfile_6;

        /// <summary>Removes an input processor profile from the registry of TSF.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, global::System.Guid*, ushort, global::System.Guid*, global::Windows.Win32.Foundation.HRESULT> RemoveLanguageProfile_7;

        /// <summary>Creates an enumerator object (<c>IEnumGUID</c>) so that clients can query input processor profiles by category.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, global::Windows.Win32.System.Com.IEnumGUID**, global::Windows.Win32.Foundation.HRESULT> EnumInputProcessorInfo_8;

        /// <summary>Looks up the default language profile of the caller.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, ushort, global::System.Guid*, global::System.Guid*, global::System.Guid*, global::Windows.Win32.Foundation.HRESULT> GetDefaultLanguageProfile_9;

        /// <summary>Sets the default language profile of a text service for a particular category.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, ushort, global::System.Guid*, global::System.Guid*, global::Windows.Win32.Foundation.HRESULT> SetDefaultLanguageProfile_10;

        /// <summary>Activates the input processor profile bearing the given identity.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, global::System.Guid*, ushort, global::System.Guid*, global::Windows.Win32.Foundation.HRESULT> ActivateLanguageProfile_11;

        /// <summary>Gets the active input processor.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, global::System.Guid*, ushort*, global::System.Guid*, global::Windows.Win32.Foundation.HRESULT> GetActiveLanguageProfile_12;

        /// <summary>Gets the description of an input processor profile.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, global::System.Guid*, ushort, global::System.Guid*, global::Windows.Win32.Foundation.BSTR*, global::Windows.Win32.Foundation.HRESULT> GetLanguageProfileDescription_13;

        /// <summary>Gets the current input language of the caller.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, ushort*, global::Windows.Win32.Foundation.HRESULT> GetCurrentLanguage_14;

        /// <summary>Changes the input language of the caller.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, ushort, global::Windows.Win32.Foundation.HRESULT> ChangeCurrentLanguage_15;

        /// <summary>Gets a list of language identifiers in which input processor profiles are available.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, ushort**, uint*, global::Windows.Win32.Foundation.HRESULT> GetLanguageList_16;

        /// <summary>Creates an enumerator object that allows clients to enumerate input processor profiles.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, ushort, global::Windows.Win32.UI.TextServices.IEnumTfLanguageProfiles**, global::Windows.Win32.Foundation.HRESULT> EnumLanguageProfiles_17;

        /// <summary>Enables or disables an input processor profile.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, global::System.Guid*, ushort, global::System.Guid*, global::Windows.Win32.Foundation.BOOL, global::Windows.Win32.Foundation.HRESULT> EnableLanguageProfile_18;

        /// <summary>Determines if an input processor profile is enabled.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, global::System.Guid*, ushort, global::System.Guid*, global::Windows.Win32.Foundation.BOOL*, global::Windows.Win32.Foundation.HRESULT> IsEnabledLanguageProfile_19;

        /// <summary>Enables or disables the language profile by default on the system level.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, global::System.Guid*, ushort, global::System.Guid*, global::Windows.Win32.Foundation.BOOL, global::Windows.Win32.Foundation.HRESULT> EnableLanguageProfileByDefault_20;

        /// <summary>For IMM substitution, allows the IMM input methods to appear in a TSF environment as if they were TSF profiles.</summary>
        internal unsafe delegate* unmanaged[Stdcall]<global::Windows.Win32.UI.TextServices.ITfInputProcessorProfiles*, global::System.Guid*, ushort, global::System.Guid*, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL, global::Windows.Win32.Foundation.HRESULT> SubstituteKeyboardLayout_21;
    }
}
