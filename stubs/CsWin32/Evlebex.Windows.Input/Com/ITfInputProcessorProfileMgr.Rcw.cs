// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the calling (RCW) half of ITfInputProcessorProfileMgr, whose other half is Evlebex.Windows.Input/src/Windows/Win32/UI/TextServices/ITfInputProcessorProfileMgr.cs: a method per vtable slot that
// calls through the object's own vtable, IUnknown's QueryInterface/AddRef/Release, the IID and PopulateVTable.

using global::System.Runtime.CompilerServices;

namespace Windows.Win32.UI.TextServices;

internal partial struct ITfInputProcessorProfileMgr
{
    /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.QueryInterface(global::System.Guid*, void**)" />
    internal unsafe global::Windows.Win32.Foundation.HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
        => ((delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT>)lpVtbl[0])((ITfInputProcessorProfileMgr*)Unsafe.AsPointer(ref this), riid, ppvObject);

    internal unsafe uint AddRef()
        => ((delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, uint>)lpVtbl[1])((ITfInputProcessorProfileMgr*)Unsafe.AsPointer(ref this));

    internal unsafe uint Release()
        => ((delegate* unmanaged[Stdcall]<ITfInputProcessorProfileMgr*, uint>)lpVtbl[2])((ITfInputProcessorProfileMgr*)Unsafe.AsPointer(ref this));

    internal unsafe global::Windows.Win32.Foundation.HRESULT ActivateProfile(uint dwProfileType, ushort langid, global::System.Guid* clsid, global::System.Guid* guidProfile, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hkl, uint dwFlags)
        => ((Vtbl*)lpVtbl)->ActivateProfile_4((ITfInputProcessorProfileMgr*)Unsafe.AsPointer(ref this), dwProfileType, langid, clsid, guidProfile, hkl, dwFlags);

    internal unsafe global::Windows.Win32.Foundation.HRESULT DeactivateProfile(uint dwProfileType, ushort langid, global::System.Guid* clsid, global::System.Guid* guidProfile, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hkl, uint dwFlags)
        => ((Vtbl*)lpVtbl)->DeactivateProfile_5((ITfInputProcessorProfileMgr*)Unsafe.AsPointer(ref this), dwProfileType, langid, clsid, guidProfile, hkl, dwFlags);

    internal unsafe global::Windows.Win32.Foundation.HRESULT GetProfile(uint dwProfileType, ushort langid, global::System.Guid* clsid, global::System.Guid* guidProfile, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hkl, TF_INPUTPROCESSORPROFILE* pProfile)
        => ((Vtbl*)lpVtbl)->GetProfile_6((ITfInputProcessorProfileMgr*)Unsafe.AsPointer(ref this), dwProfileType, langid, clsid, guidProfile, hkl, pProfile);

    internal unsafe global::Windows.Win32.Foundation.HRESULT EnumProfiles(ushort langid, global::Windows.Win32.UI.TextServices.IEnumTfInputProcessorProfiles** ppEnum)
        => ((Vtbl*)lpVtbl)->EnumProfiles_7((ITfInputProcessorProfileMgr*)Unsafe.AsPointer(ref this), langid, ppEnum);

    internal unsafe global::Windows.Win32.Foundation.HRESULT ReleaseInputProcessor(global::System.Guid* rclsid, uint dwFlags)
        => ((Vtbl*)lpVtbl)->ReleaseInputProcessor_8((ITfInputProcessorProfileMgr*)Unsafe.AsPointer(ref this), rclsid, dwFlags);

    internal unsafe global::Windows.Win32.Foundation.HRESULT RegisterProfile(global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfile, global::Windows.Win32.Foundation.PCWSTR pchDesc, uint cchDesc, global::Windows.Win32.Foundation.PCWSTR pchIconFile, uint cchFile, uint uIconIndex, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hklsubstitute, uint dwPreferredLayout, global::Windows.Win32.Foundation.BOOL bEnabledByDefault, uint dwFlags)
        => ((Vtbl*)lpVtbl)->RegisterProfile_9((ITfInputProcessorProfileMgr*)Unsafe.AsPointer(ref this), rclsid, langid, guidProfile, pchDesc, cchDesc, pchIconFile, cchFile, uIconIndex, hklsubstitute, dwPreferredLayout, bEnabledByDefault, dwFlags);

    internal unsafe global::Windows.Win32.Foundation.HRESULT UnregisterProfile(global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfile, uint dwFlags)
        => ((Vtbl*)lpVtbl)->UnregisterProfile_10((ITfInputProcessorProfileMgr*)Unsafe.AsPointer(ref this), rclsid, langid, guidProfile, dwFlags);

    internal unsafe global::Windows.Win32.Foundation.HRESULT GetActiveProfile(global::System.Guid* catid, TF_INPUTPROCESSORPROFILE* pProfile)
        => ((Vtbl*)lpVtbl)->GetActiveProfile_11((ITfInputProcessorProfileMgr*)Unsafe.AsPointer(ref this), catid, pProfile);

    static ref readonly global::System.Guid IComIID.Guid => ref IID_Guid;

    static unsafe void IVTable<ITfInputProcessorProfileMgr, Vtbl>.PopulateVTable(Vtbl* vtable)
    {
        vtable->ActivateProfile_4 = &ActivateProfile;
        vtable->DeactivateProfile_5 = &DeactivateProfile;
        vtable->GetProfile_6 = &GetProfile;
        vtable->EnumProfiles_7 = &EnumProfiles;
        vtable->ReleaseInputProcessor_8 = &ReleaseInputProcessor;
        vtable->RegisterProfile_9 = &RegisterProfile;
        vtable->UnregisterProfile_10 = &UnregisterProfile;
        vtable->GetActiveProfile_11 = &GetActiveProfile;
    }
}
