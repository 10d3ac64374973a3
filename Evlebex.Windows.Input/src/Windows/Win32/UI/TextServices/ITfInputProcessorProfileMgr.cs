/*
 * Wraps the text-services profile manager COM interface as a struct whose only field is a pointer
 * to a native function table. There are two paths through it. Managed callers use the friendly
 * overloads: these pin Guid and struct arguments, hold a reference on each SafeHandle, and forward
 * raw pointers to the pointer-based overloads. Native callers reach the static
 * UnmanagedCallersOnly entry points through a table slot; these resolve pThis to a managed
 * Interface implementation, forward the call and turn any failure into an HRESULT. The Vtbl struct
 * fixes the slot order: QueryInterface, AddRef and Release first, then the eight profile methods
 * in the same order as Interface.
 */
namespace Windows.Win32.UI.TextServices;


/// <summary>Член ITfInputProcessorProfileMgr</summary>
/// <remarks>
/// <para><see href="https://learn.microsoft.com/windows/win32/api/msctf/nn-msctf-itfinputprocessorprofilemgr">Learn more about this API from learn.microsoft.com</see>.</para>
/// <para>Namespace: <see href="https://learn.microsoft.com/windows/win32/api/msctf">Windows.Win32.UI.TextServices</see></para>
/// <para>Assembly: <see href="https://learn.microsoft.com/windows/win32/api/msctf/nn-msctf-itfinputprocessorprofilemgr">msctf.dll</see></para>
/// </remarks>
[global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements should be documented", Justification = "Generated interop code.")]
[global::System.Runtime.InteropServices.GuidAttribute("71C6E74C-0F28-11D8-A82A-00065B84435C")]
[global::System.Runtime.Versioning.SupportedOSPlatformAttribute("windows6.0.6000")]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct ITfInputProcessorProfileMgr : IVTable<ITfInputProcessorProfileMgr, ITfInputProcessorProfileMgr.Vtbl>, IVTable, IComIID
{
    /// <summary>
    /// Pointer to the native function table, and the struct's only field, so an
    /// ITfInputProcessorProfileMgr* can be handed to native code as a COM interface pointer. Adding
    /// a field before it would shift the layout native code reads.
    /// </summary>
    private unsafe void** lpVtbl;

    /// <summary>
    /// Holds the same value as the GuidAttribute on the struct and on Interface. If one changes,
    /// the other must change with it, or QueryInterface lookups by this ID and by the attribute
    /// would disagree.
    /// </summary>
    internal static readonly global::System.Guid IID_Guid = new global::System.Guid(0x71C6E74Cu, 0x0F28, 0x11D8, 0xA8, 0x2A, 0x00, 0x06, 0x5B, 0x84, 0x43, 0x5C);

    /// <summary>
    /// Friendly overload. OverloadResolutionPriority(1) makes the compiler pick it over an equally
    /// applicable overload when callers pass plain Guid values and a SafeHandle.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements should be documented", Justification = "Generated interop code.")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void ActivateProfile(uint dwProfileType, ushort langid, in global::System.Guid clsid, in global::System.Guid guidProfile, global::System.Runtime.InteropServices.SafeHandle hkl, uint dwFlags)
    {
        // Set to true only if DangerousAddRef succeeds, so the finally block releases exactly the
        // references this call took.
        bool hklAddRef = false;

        try
        {
            // The in parameters may refer to heap storage, so they are pinned to keep their
            // addresses valid for the whole native call.
            fixed (global::System.Guid* guidProfileLocal = &guidProfile)
            fixed (global::System.Guid* clsidLocal = &clsid)
            {
                global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hklLocal;
                // A null hkl throws before any reference is taken. hklAddRef then stays false and
                // the finally block skips DangerousRelease.
                if (hkl is not null)
                {
                    // Raises the SafeHandle's reference count so the handle cannot be closed by
                    // another thread while native code is still using its raw value.
                    hkl.DangerousAddRef(ref hklAddRef);
                    // The raw handle is read only after AddRef, so the value passed on stays valid
                    // until the matching release.
                    hklLocal = (global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL)hkl.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hkl));
                }

                // Forwards the pinned pointers and raw HKL to the pointer-based overload. The pins
                // and the handle reference last only as long as this call.
                this.ActivateProfile(dwProfileType, langid, clsidLocal, guidProfileLocal, hklLocal, dwFlags);
            }
        }
        finally
        {
            // Runs on success, on the null-argument throw and on any exception from the forwarded
            // call. It releases the handle only when a reference was actually added.
            if (hklAddRef)
            {
                hkl.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Entry point native code calls through a table slot when the object behind pThis is managed.
    /// UnmanagedCallersOnly with Stdcall matches the function-pointer type of the matching Vtbl
    /// field.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT ActivateProfile(ITfInputProcessorProfileMgr* pThis, uint dwProfileType, ushort langid, global::System.Guid* clsid, global::System.Guid* guidProfile, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hkl, uint dwFlags)
    {
        try
        {
            // Resolves pThis to the managed Interface implementation. The helper reports its own
            // failure as an HRESULT instead of throwing.
            var hr = ComHelpers.UnwrapCCW<ITfInputProcessorProfileMgr, Interface>(pThis, out var ____target_this____);
            if (hr.Failed)
            {
                // A failed unwrap is returned unchanged to the native caller, and the
                // implementation is never invoked.
                return hr;
            }

            // The implementation's HRESULT goes straight back to native code. Arguments are passed
            // through as raw pointers and values, with no copying or validation here.
            return ____target_this____.ActivateProfile(dwProfileType, langid, clsid, guidProfile, hkl, dwFlags);
        }
        catch (global::System.Exception __ex__)
        {
            // An exception must not escape an UnmanagedCallersOnly method into native code. Every
            // exception is therefore mapped to its HResult property and returned as a failure
            // code.
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Same pinning and SafeHandle reference pattern as ActivateProfile, with identical parameters,
    /// forwarded to the pointer-based DeactivateProfile.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements should be documented", Justification = "Generated interop code.")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void DeactivateProfile(uint dwProfileType, ushort langid, in global::System.Guid clsid, in global::System.Guid guidProfile, global::System.Runtime.InteropServices.SafeHandle hkl, uint dwFlags)
    {
        bool hklAddRef = false;

        try
        {
            fixed (global::System.Guid* guidProfileLocal = &guidProfile)
            fixed (global::System.Guid* clsidLocal = &clsid)
            {
                global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hklLocal;
                // As in ActivateProfile, a null hkl throws before a reference is taken.
                if (hkl is not null)
                {
                    hkl.DangerousAddRef(ref hklAddRef);
                    hklLocal = (global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL)hkl.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hkl));
                }

                // The handle reference is held across this forwarded call and dropped in the
                // finally block below.
                this.DeactivateProfile(dwProfileType, langid, clsidLocal, guidProfileLocal, hklLocal, dwFlags);
            }
        }
        finally
        {
            if (hklAddRef)
            {
                hkl.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Native-side entry for the DeactivateProfile slot. It unwraps pThis, forwards the call and
    /// maps exceptions to HRESULTs.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT DeactivateProfile(ITfInputProcessorProfileMgr* pThis, uint dwProfileType, ushort langid, global::System.Guid* clsid, global::System.Guid* guidProfile, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hkl, uint dwFlags)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<ITfInputProcessorProfileMgr, Interface>(pThis, out var ____target_this____);
            if (hr.Failed)
            {
                return hr;
            }

            return ____target_this____.DeactivateProfile(dwProfileType, langid, clsid, guidProfile, hkl, dwFlags);
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Like ActivateProfile, but it also pins the out pProfile so the profile structure is written
    /// directly into the caller's variable.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements should be documented", Justification = "Generated interop code.")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void GetProfile(uint dwProfileType, ushort langid, in global::System.Guid clsid, in global::System.Guid guidProfile, global::System.Runtime.InteropServices.SafeHandle hkl, out TF_INPUTPROCESSORPROFILE pProfile)
    {
        bool hklAddRef = false;

        try
        {
            // pProfile is pinned alongside the Guids. Its address is passed as the output buffer,
            // so no separate copy-back step exists.
            fixed (TF_INPUTPROCESSORPROFILE* pProfileLocal = &pProfile)
            fixed (global::System.Guid* guidProfileLocal = &guidProfile)
            fixed (global::System.Guid* clsidLocal = &clsid)
            {
                global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hklLocal;
                // A null hkl still throws, even though the call only reads a profile.
                if (hkl is not null)
                {
                    hkl.DangerousAddRef(ref hklAddRef);
                    hklLocal = (global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL)hkl.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hkl));
                }

                // The result lands in pProfile through the pinned pointer. Whether it was filled
                // on failure depends on the pointer-based overload.
                this.GetProfile(dwProfileType, langid, clsidLocal, guidProfileLocal, hklLocal, pProfileLocal);
            }
        }
        finally
        {
            if (hklAddRef)
            {
                hkl.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Native-side entry for GetProfile. pProfile is passed to the implementation untouched as the
    /// output location.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT GetProfile(ITfInputProcessorProfileMgr* pThis, uint dwProfileType, ushort langid, global::System.Guid* clsid, global::System.Guid* guidProfile, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hkl, TF_INPUTPROCESSORPROFILE* pProfile)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<ITfInputProcessorProfileMgr, Interface>(pThis, out var ____target_this____);
            if (hr.Failed)
            {
                return hr;
            }

            return ____target_this____.GetProfile(dwProfileType, langid, clsid, guidProfile, hkl, pProfile);
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Native-side entry for EnumProfiles. The ppEnum out-pointer is forwarded as is, so the
    /// implementation writes the enumerator pointer straight into the native caller's storage.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT EnumProfiles(ITfInputProcessorProfileMgr* pThis, ushort langid, global::Windows.Win32.UI.TextServices.IEnumTfInputProcessorProfiles** ppEnum)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<ITfInputProcessorProfileMgr, Interface>(pThis, out var ____target_this____);
            if (hr.Failed)
            {
                return hr;
            }

            // Any enumerator the implementation stores through ppEnum belongs to the native caller
            // once this returns.
            return ____target_this____.EnumProfiles(langid, ppEnum);
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// No SafeHandle is involved here, so only the class ID is pinned and no reference counting is
    /// needed.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements should be documented", Justification = "Generated interop code.")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void ReleaseInputProcessor(in global::System.Guid rclsid, uint dwFlags)
    {
        fixed (global::System.Guid* rclsidLocal = &rclsid)
        {
            this.ReleaseInputProcessor(rclsidLocal, dwFlags);
        }
    }

    /// <summary>
    /// Native-side entry for ReleaseInputProcessor. It follows the same unwrap, forward and
    /// exception-mapping steps as the other entry points.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT ReleaseInputProcessor(ITfInputProcessorProfileMgr* pThis, global::System.Guid* rclsid, uint dwFlags)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<ITfInputProcessorProfileMgr, Interface>(pThis, out var ____target_this____);
            if (hr.Failed)
            {
                return hr;
            }

            return ____target_this____.ReleaseInputProcessor(rclsid, dwFlags);
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// This is the only overload here that takes strings. cchDesc and cchFile are passed through as
    /// given and are not computed from the string lengths. For example, pchDesc "Abc" with cchDesc
    /// 5 reaches native code as 5.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements should be documented", Justification = "Generated interop code.")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void RegisterProfile(in global::System.Guid rclsid, ushort langid, in global::System.Guid guidProfile, string pchDesc, uint cchDesc, string pchIconFile, uint cchFile, uint uIconIndex, global::System.Runtime.InteropServices.SafeHandle hklsubstitute, uint dwPreferredLayout, global::Windows.Win32.Foundation.BOOL bEnabledByDefault, uint dwFlags)
    {
        // Tracks whether a reference was taken on hklsubstitute, so the finally block releases
        // only what was added.
        bool hklsubstituteAddRef = false;

        try
        {
            // Pinning a string gives a pointer to its first character, and a null string gives a
            // null pointer. A null description or icon path is therefore passed on as a null
            // PCWSTR, not rejected.
            fixed (char* pchIconFileLocal = pchIconFile)
            fixed (char* pchDescLocal = pchDesc)
            fixed (global::System.Guid* guidProfileLocal = &guidProfile)
            fixed (global::System.Guid* rclsidLocal = &rclsid)
            {
                global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hklsubstituteLocal;
                // Unlike the strings, a null hklsubstitute is rejected with ArgumentNullException.
                if (hklsubstitute is not null)
                {
                    hklsubstitute.DangerousAddRef(ref hklsubstituteAddRef);
                    hklsubstituteLocal = (global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL)hklsubstitute.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hklsubstitute));
                }

                // The pinned character pointers become PCWSTR arguments of the pointer-based
                // overload. They stay valid only inside this fixed block.
                this.RegisterProfile(rclsidLocal, langid, guidProfileLocal, pchDescLocal, cchDesc, pchIconFileLocal, cchFile, uIconIndex, hklsubstituteLocal, dwPreferredLayout, bEnabledByDefault, dwFlags);
            }
        }
        finally
        {
            if (hklsubstituteAddRef)
            {
                hklsubstitute.DangerousRelease();
            }
        }
    }

    /// <summary>
    /// Native-side entry for RegisterProfile. The PCWSTR pointers refer to the native caller's
    /// memory and are forwarded without being read or copied here.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT RegisterProfile(ITfInputProcessorProfileMgr* pThis, global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfile, global::Windows.Win32.Foundation.PCWSTR pchDesc, uint cchDesc, global::Windows.Win32.Foundation.PCWSTR pchIconFile, uint cchFile, uint uIconIndex, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hklsubstitute, uint dwPreferredLayout, global::Windows.Win32.Foundation.BOOL bEnabledByDefault, uint dwFlags)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<ITfInputProcessorProfileMgr, Interface>(pThis, out var ____target_this____);
            if (hr.Failed)
            {
                return hr;
            }

            return ____target_this____.RegisterProfile(rclsid, langid, guidProfile, pchDesc, cchDesc, pchIconFile, cchFile, uIconIndex, hklsubstitute, dwPreferredLayout, bEnabledByDefault, dwFlags);
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Only the class ID and profile Guid are pinned, because this overload takes no handle or
    /// string.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements should be documented", Justification = "Generated interop code.")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void UnregisterProfile(in global::System.Guid rclsid, ushort langid, in global::System.Guid guidProfile, uint dwFlags)
    {
        fixed (global::System.Guid* guidProfileLocal = &guidProfile)
        fixed (global::System.Guid* rclsidLocal = &rclsid)
        {
            this.UnregisterProfile(rclsidLocal, langid, guidProfileLocal, dwFlags);
        }
    }

    /// <summary>
    /// Native-side entry for UnregisterProfile, with the same unwrap, forward and exception-mapping
    /// steps.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT UnregisterProfile(ITfInputProcessorProfileMgr* pThis, global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfile, uint dwFlags)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<ITfInputProcessorProfileMgr, Interface>(pThis, out var ____target_this____);
            if (hr.Failed)
            {
                return hr;
            }

            return ____target_this____.UnregisterProfile(rclsid, langid, guidProfile, dwFlags);
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Pins the category Guid and the out profile together, so the active profile is written
    /// directly into the caller's variable.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements should be documented", Justification = "Generated interop code.")]
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal unsafe void GetActiveProfile(in global::System.Guid catid, out TF_INPUTPROCESSORPROFILE pProfile)
    {
        fixed (TF_INPUTPROCESSORPROFILE* pProfileLocal = &pProfile)
        fixed (global::System.Guid* catidLocal = &catid)
        {
            this.GetActiveProfile(catidLocal, pProfileLocal);
        }
    }

    /// <summary>
    /// Native-side entry for GetActiveProfile. The output structure pointer is forwarded unchanged
    /// to the implementation.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnlyAttribute(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvStdcall) })]
    private static unsafe global::Windows.Win32.Foundation.HRESULT GetActiveProfile(ITfInputProcessorProfileMgr* pThis, global::System.Guid* catid, TF_INPUTPROCESSORPROFILE* pProfile)
    {
        try
        {
            var hr = ComHelpers.UnwrapCCW<ITfInputProcessorProfileMgr, Interface>(pThis, out var ____target_this____);
            if (hr.Failed)
            {
                return hr;
            }

            return ____target_this____.GetActiveProfile(catid, pProfile);
        }
        catch (global::System.Exception __ex__)
        {
            return (global::Windows.Win32.Foundation.HRESULT)__ex__.HResult;
        }
    }

    /// <summary>
    /// Managed view of the same COM interface. It derives from IUnknown and carries the same ID,
    /// and the static entry points above dispatch to it. Its method order matches Vtbl slots four
    /// through eleven.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.GuidAttribute("71C6E74C-0F28-11D8-A82A-00065B84435C")]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.Versioning.SupportedOSPlatformAttribute("windows6.0.6000")]
    internal interface Interface
    {
        /// <summary>
        /// PreserveSig keeps the HRESULT as a return value instead of converting failures into
        /// exceptions. The entry points rely on this to pass codes straight back.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT ActivateProfile(uint dwProfileType, ushort langid, global::System.Guid* clsid, global::System.Guid* guidProfile, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hkl, uint dwFlags);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT DeactivateProfile(uint dwProfileType, ushort langid, global::System.Guid* clsid, global::System.Guid* guidProfile, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hkl, uint dwFlags);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT GetProfile(uint dwProfileType, ushort langid, global::System.Guid* clsid, global::System.Guid* guidProfile, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hkl, TF_INPUTPROCESSORPROFILE* pProfile);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT EnumProfiles(ushort langid, global::Windows.Win32.UI.TextServices.IEnumTfInputProcessorProfiles** ppEnum);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT ReleaseInputProcessor(global::System.Guid* rclsid, uint dwFlags);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT RegisterProfile(global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfile, global::Windows.Win32.Foundation.PCWSTR pchDesc, uint cchDesc, global::Windows.Win32.Foundation.PCWSTR pchIconFile, uint cchFile, uint uIconIndex, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hklsubstitute, uint dwPreferredLayout, global::Windows.Win32.Foundation.BOOL bEnabledByDefault, uint dwFlags);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT UnregisterProfile(global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfile, uint dwFlags);

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        unsafe global::Windows.Win32.Foundation.HRESULT GetActiveProfile(global::System.Guid* catid, TF_INPUTPROCESSORPROFILE* pProfile);
    }

    /// <summary>
    /// Native function table layout. Field order is the slot order, so inserting, removing or
    /// reordering a field would make every later slot call the wrong function.
    /// </summary>
    internal unsafe struct Vtbl
    {
        /// <summary>
        /// The three IUnknown slots come first, as every COM interface table requires, and the
        /// numeric suffixes count the slots from 1.
        /// </summary>
        internal delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, uint> Release_3;
        /// <summary>
        /// Each profile method's pointer type lists pThis first, then the same parameters and
        /// HRESULT return as its static entry point, under the Stdcall convention.
        /// </summary>
        internal delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, uint, ushort, global::System.Guid*, global::System.Guid*, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL, uint, global::Windows.Win32.Foundation.HRESULT> ActivateProfile_4;
        internal delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, uint, ushort, global::System.Guid*, global::System.Guid*, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL, uint, global::Windows.Win32.Foundation.HRESULT> DeactivateProfile_5;
        internal delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, uint, ushort, global::System.Guid*, global::System.Guid*, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL, TF_INPUTPROCESSORPROFILE*, global::Windows.Win32.Foundation.HRESULT> GetProfile_6;
        internal delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, ushort, global::Windows.Win32.UI.TextServices.IEnumTfInputProcessorProfiles**, global::Windows.Win32.Foundation.HRESULT> EnumProfiles_7;
        internal delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, global::System.Guid*, uint, global::Windows.Win32.Foundation.HRESULT> ReleaseInputProcessor_8;
        /// <summary>
        /// The widest slot. The two PCWSTR parameters and the HKL appear in the same positions as
        /// in RegisterProfile above.
        /// </summary>
        internal delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, global::System.Guid*, ushort, global::System.Guid*, global::Windows.Win32.Foundation.PCWSTR, uint, global::Windows.Win32.Foundation.PCWSTR, uint, uint, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL, uint, global::Windows.Win32.Foundation.BOOL, uint, global::Windows.Win32.Foundation.HRESULT> RegisterProfile_9;
        internal delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, global::System.Guid*, ushort, global::System.Guid*, uint, global::Windows.Win32.Foundation.HRESULT> UnregisterProfile_10;
        /// <summary>
        /// Last slot, number eleven. New slots could only follow it without moving the existing
        /// ones.
        /// </summary>
        internal delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, global::System.Guid*, TF_INPUTPROCESSORPROFILE*, global::Windows.Win32.Foundation.HRESULT> GetActiveProfile_11;
    }

    /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.QueryInterface(global::System.Guid*, void**)" />
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements should be documented", Justification = "Generated interop code.")]
    internal unsafe global::Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T* ppvObject)
        where T : unmanaged
    {
        // The interface ID is taken from T's GUID, so T should carry a GuidAttribute matching the
        // interface being requested.
        var iidLocal = typeof(T).GUID;
        void* ppvObjectLocal;
        // The locals are on the stack, so their addresses can be passed to the pointer-based
        // QueryInterface without pinning.
        global::Windows.Win32.Foundation.HRESULT __result = this.QueryInterface(&iidLocal, &ppvObjectLocal);
        // ppvObject is assigned from the local whatever __result is, so callers should check the
        // returned HRESULT before using the pointer.
        ppvObject = (T*)ppvObjectLocal;
        return __result;
    }
}
