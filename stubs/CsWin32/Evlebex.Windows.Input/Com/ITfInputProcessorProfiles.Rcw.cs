// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the calling (RCW) half of ITfInputProcessorProfiles, whose other half is Evlebex.Windows.Input/src/Windows/Win32/UI/TextServices/ITfInputProcessorProfiles.cs: a method per vtable slot that
// calls through the object's own vtable, IUnknown's QueryInterface/AddRef/Release, the IID and PopulateVTable.

using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.UI.Input.KeyboardAndMouse;

namespace Windows.Win32.UI.TextServices;

internal partial struct ITfInputProcessorProfiles
{
    /// <inheritdoc cref="global::Windows.Win32.System.Com.IUnknown.QueryInterface(global::System.Guid*, void**)" />
    internal unsafe global::Windows.Win32.Foundation.HRESULT QueryInterface(global::System.Guid* riid, void** ppvObject)
        => ((delegate* unmanaged[Stdcall]<ITfInputProcessorProfiles*, global::System.Guid*, void**, global::Windows.Win32.Foundation.HRESULT>)lpVtbl[0])((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), riid, ppvObject);

    internal unsafe uint AddRef()
        => ((delegate* unmanaged[Stdcall]<ITfInputProcessorProfiles*, uint>)lpVtbl[1])((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this));

    internal unsafe uint Release()
        => ((delegate* unmanaged[Stdcall]<ITfInputProcessorProfiles*, uint>)lpVtbl[2])((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this));

    internal unsafe global::Windows.Win32.Foundation.HRESULT Register(global::System.Guid* rclsid)
        => ((Vtbl*)lpVtbl)->Register_4((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), rclsid);

    internal unsafe global::Windows.Win32.Foundation.HRESULT Unregister(global::System.Guid* rclsid)
        => ((Vtbl*)lpVtbl)->Unregister_5((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), rclsid);

    internal unsafe global::Windows.Win32.Foundation.HRESULT AddLanguageProfile(global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfile, global::Windows.Win32.Foundation.PCWSTR pchDesc, uint cchDesc, global::Windows.Win32.Foundation.PCWSTR pchIconFile, uint cchFile, uint uIconIndex)
        => ((Vtbl*)lpVtbl)->AddLanguageProfile_6((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), rclsid, langid, guidProfile, pchDesc, cchDesc, pchIconFile, cchFile, uIconIndex);

    internal unsafe global::Windows.Win32.Foundation.HRESULT RemoveLanguageProfile(global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfile)
        => ((Vtbl*)lpVtbl)->RemoveLanguageProfile_7((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), rclsid, langid, guidProfile);

    internal unsafe global::Windows.Win32.Foundation.HRESULT EnumInputProcessorInfo(global::Windows.Win32.System.Com.IEnumGUID** ppEnum)
        => ((Vtbl*)lpVtbl)->EnumInputProcessorInfo_8((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), ppEnum);

    internal unsafe global::Windows.Win32.Foundation.HRESULT GetDefaultLanguageProfile(ushort langid, global::System.Guid* catid, global::System.Guid* pclsid, global::System.Guid* pguidProfile)
        => ((Vtbl*)lpVtbl)->GetDefaultLanguageProfile_9((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), langid, catid, pclsid, pguidProfile);

    internal unsafe global::Windows.Win32.Foundation.HRESULT SetDefaultLanguageProfile(ushort langid, global::System.Guid* rclsid, global::System.Guid* guidProfiles)
        => ((Vtbl*)lpVtbl)->SetDefaultLanguageProfile_10((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), langid, rclsid, guidProfiles);

    internal unsafe global::Windows.Win32.Foundation.HRESULT ActivateLanguageProfile(global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfiles)
        => ((Vtbl*)lpVtbl)->ActivateLanguageProfile_11((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), rclsid, langid, guidProfiles);

    internal unsafe global::Windows.Win32.Foundation.HRESULT GetActiveLanguageProfile(global::System.Guid* rclsid, ushort* plangid, global::System.Guid* pguidProfile)
        => ((Vtbl*)lpVtbl)->GetActiveLanguageProfile_12((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), rclsid, plangid, pguidProfile);

    internal unsafe global::Windows.Win32.Foundation.HRESULT GetLanguageProfileDescription(global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfile, global::Windows.Win32.Foundation.BSTR* pbstrProfile)
        => ((Vtbl*)lpVtbl)->GetLanguageProfileDescription_13((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), rclsid, langid, guidProfile, pbstrProfile);

    internal unsafe global::Windows.Win32.Foundation.HRESULT GetCurrentLanguage(ushort* plangid)
        => ((Vtbl*)lpVtbl)->GetCurrentLanguage_14((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), plangid);

    internal unsafe global::Windows.Win32.Foundation.HRESULT ChangeCurrentLanguage(ushort langid)
        => ((Vtbl*)lpVtbl)->ChangeCurrentLanguage_15((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), langid);

    internal unsafe global::Windows.Win32.Foundation.HRESULT GetLanguageList(ushort** ppLangId, uint* pulCount)
        => ((Vtbl*)lpVtbl)->GetLanguageList_16((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), ppLangId, pulCount);

    internal unsafe global::Windows.Win32.Foundation.HRESULT EnumLanguageProfiles(ushort langid, global::Windows.Win32.UI.TextServices.IEnumTfLanguageProfiles** ppEnum)
        => ((Vtbl*)lpVtbl)->EnumLanguageProfiles_17((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), langid, ppEnum);

    internal unsafe global::Windows.Win32.Foundation.HRESULT EnableLanguageProfile(global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfile, global::Windows.Win32.Foundation.BOOL fEnable)
        => ((Vtbl*)lpVtbl)->EnableLanguageProfile_18((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), rclsid, langid, guidProfile, fEnable);

    internal unsafe global::Windows.Win32.Foundation.HRESULT IsEnabledLanguageProfile(global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfile, global::Windows.Win32.Foundation.BOOL* pfEnable)
        => ((Vtbl*)lpVtbl)->IsEnabledLanguageProfile_19((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), rclsid, langid, guidProfile, pfEnable);

    internal unsafe global::Windows.Win32.Foundation.HRESULT EnableLanguageProfileByDefault(global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfile, global::Windows.Win32.Foundation.BOOL fEnable)
        => ((Vtbl*)lpVtbl)->EnableLanguageProfileByDefault_20((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), rclsid, langid, guidProfile, fEnable);

    internal unsafe global::Windows.Win32.Foundation.HRESULT SubstituteKeyboardLayout(global::System.Guid* rclsid, ushort langid, global::System.Guid* guidProfile, global::Windows.Win32.UI.Input.KeyboardAndMouse.HKL hKL)
        => ((Vtbl*)lpVtbl)->SubstituteKeyboardLayout_21((ITfInputProcessorProfiles*)Unsafe.AsPointer(ref this), rclsid, langid, guidProfile, hKL);

    static ref readonly global::System.Guid IComIID.Guid => ref IID_Guid;

    static unsafe void IVTable<ITfInputProcessorProfiles, Vtbl>.PopulateVTable(Vtbl* vtable)
    {
        vtable->Register_4 = &Register;
        vtable->Unregister_5 = &Unregister;
        vtable->AddLanguageProfile_6 = &AddLanguageProfile;
        vtable->RemoveLanguageProfile_7 = &RemoveLanguageProfile;
        vtable->EnumInputProcessorInfo_8 = &EnumInputProcessorInfo;
        vtable->GetDefaultLanguageProfile_9 = &GetDefaultLanguageProfile;
        vtable->SetDefaultLanguageProfile_10 = &SetDefaultLanguageProfile;
        vtable->ActivateLanguageProfile_11 = &ActivateLanguageProfile;
        vtable->GetActiveLanguageProfile_12 = &GetActiveLanguageProfile;
        vtable->GetLanguageProfileDescription_13 = &GetLanguageProfileDescription;
        vtable->GetCurrentLanguage_14 = &GetCurrentLanguage;
        vtable->ChangeCurrentLanguage_15 = &ChangeCurrentLanguage;
        vtable->GetLanguageList_16 = &GetLanguageList;
        vtable->EnumLanguageProfiles_17 = &EnumLanguageProfiles;
        vtable->EnableLanguageProfile_18 = &EnableLanguageProfile;
        vtable->IsEnabledLanguageProfile_19 = &IsEnabledLanguageProfile;
        vtable->EnableLanguageProfileByDefault_20 = &EnableLanguageProfileByDefault;
        vtable->SubstituteKeyboardLayout_21 = &SubstituteKeyboardLayout;
    }
}
