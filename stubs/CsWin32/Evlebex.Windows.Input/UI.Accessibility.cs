// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.UI.Accessibility types that the first commit's UIA structs name, plus IUIAutomation (the base of
// IUIAutomation2), IUIAutomationElement (the focused element PasswordFieldProbe reads) and HWINEVENTHOOK, hand-written
// in its style. Enums that name hundreds of ids (UIA_PROPERTY_ID, UIA_PATTERN_ID, UIA_EVENT_ID) carry no members here.

#pragma warning disable CS0169, CS0649 // lpVtbl is only ever read through a pointer from native code

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.UI.Accessibility
{
    /// <summary>The IUIAutomation COM interface: IUIAutomation2 is used in its place.</summary>
    [Guid("30CBE57D-D9D0-452A-AB13-7AC5AC4825EE")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct IUIAutomation : IComIID
    {
        private unsafe void** lpVtbl;

        internal static readonly Guid IID_Guid = new Guid(0x30CBE57Du, 0xD9D0, 0x452A, 0xAB, 0x13, 0x7A, 0xC5, 0xAC, 0x48, 0x25, 0xEE);

        static ref readonly Guid IComIID.Guid => ref IID_Guid;

        /// <summary>The managed view; IUIAutomation2.Interface redeclares every member.</summary>
        [ComImport]
        [Guid("30CBE57D-D9D0-452A-AB13-7AC5AC4825EE")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface Interface
        {
        }
    }

    /// <summary>The IUIAutomationElement COM interface: only Release and get_CurrentIsPassword are called.</summary>
    [Guid("D22108AA-8AC5-49A5-837B-37BBB3D7591E")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct IUIAutomationElement : IComIID
    {
        private unsafe void** lpVtbl;

        internal static readonly Guid IID_Guid = new Guid(0xD22108AAu, 0x8AC5, 0x49A5, 0x83, 0x7B, 0x37, 0xBB, 0xB3, 0xD7, 0x59, 0x1E);

        static ref readonly Guid IComIID.Guid => ref IID_Guid;

        internal unsafe uint Release()
            => ((delegate* unmanaged[Stdcall]<IUIAutomationElement*, uint>)lpVtbl[2])((IUIAutomationElement*)Unsafe.AsPointer(ref this));

        /// <summary>Slot 36 (index 35): whether the element holds protected content such as a password.</summary>
        internal unsafe HRESULT get_CurrentIsPassword(BOOL* retVal)
            => ((delegate* unmanaged[Stdcall]<IUIAutomationElement*, BOOL*, HRESULT>)lpVtbl[35])((IUIAutomationElement*)Unsafe.AsPointer(ref this), retVal);
    }

    /// <summary>The IUIAutomationCondition COM interface (only carried by pointer here).</summary>
    [Guid("352FFBA8-0973-437C-A61F-F64CAFD81DF9")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct IUIAutomationCondition : IComIID
    {
        private unsafe void** lpVtbl;

        internal static readonly Guid IID_Guid = new Guid(0x352FFBA8u, 0x0973, 0x437C, 0xA6, 0x1F, 0xF6, 0x4C, 0xAF, 0xD8, 0x1D, 0xF9);

        static ref readonly Guid IComIID.Guid => ref IID_Guid;
    }

    /// <summary>The IUIAutomationCacheRequest COM interface (only carried by pointer here).</summary>
    [Guid("B32A92B5-BC25-4078-9C08-D7EE95C48E03")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct IUIAutomationCacheRequest : IComIID
    {
        private unsafe void** lpVtbl;

        internal static readonly Guid IID_Guid = new Guid(0xB32A92B5u, 0xBC25, 0x4078, 0x9C, 0x08, 0xD7, 0xEE, 0x95, 0xC4, 0x8E, 0x03);

        static ref readonly Guid IComIID.Guid => ref IID_Guid;
    }

    /// <summary>The IUIAutomationEventHandler COM interface (only carried by pointer here).</summary>
    [Guid("146C3C17-F12E-4E22-8C27-F894B9B79C69")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct IUIAutomationEventHandler : IComIID
    {
        private unsafe void** lpVtbl;

        internal static readonly Guid IID_Guid = new Guid(0x146C3C17u, 0xF12E, 0x4E22, 0x8C, 0x27, 0xF8, 0x94, 0xB9, 0xB7, 0x9C, 0x69);

        static ref readonly Guid IComIID.Guid => ref IID_Guid;
    }

    /// <summary>The IUIAutomationPropertyChangedEventHandler COM interface (only carried by pointer here).</summary>
    [Guid("40CD37D4-C756-4B0C-8C6F-BDDFEEB13B50")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct IUIAutomationPropertyChangedEventHandler : IComIID
    {
        private unsafe void** lpVtbl;

        internal static readonly Guid IID_Guid = new Guid(0x40CD37D4u, 0xC756, 0x4B0C, 0x8C, 0x6F, 0xBD, 0xDF, 0xEE, 0xB1, 0x3B, 0x50);

        static ref readonly Guid IComIID.Guid => ref IID_Guid;
    }

    /// <summary>The IUIAutomationFocusChangedEventHandler COM interface (only carried by pointer here).</summary>
    [Guid("C270F6B5-5C69-4290-9745-7A7F97169468")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct IUIAutomationFocusChangedEventHandler : IComIID
    {
        private unsafe void** lpVtbl;

        internal static readonly Guid IID_Guid = new Guid(0xC270F6B5u, 0x5C69, 0x4290, 0x97, 0x45, 0x7A, 0x7F, 0x97, 0x16, 0x94, 0x68);

        static ref readonly Guid IComIID.Guid => ref IID_Guid;
    }

    /// <summary>The IUIAutomationProxyFactory COM interface (only carried by pointer here).</summary>
    [Guid("85B94ECD-849D-42B6-B94D-D6DB23FDF5A4")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct IUIAutomationProxyFactory : IComIID
    {
        private unsafe void** lpVtbl;

        internal static readonly Guid IID_Guid = new Guid(0x85B94ECDu, 0x849D, 0x42B6, 0xB9, 0x4D, 0xD6, 0xDB, 0x23, 0xFD, 0xF5, 0xA4);

        static ref readonly Guid IComIID.Guid => ref IID_Guid;
    }

    /// <summary>The IUIAutomationProxyFactoryEntry COM interface (only carried by pointer here).</summary>
    [Guid("D50E472E-B64B-490C-BCA1-D30696F9F289")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct IUIAutomationProxyFactoryEntry : IComIID
    {
        private unsafe void** lpVtbl;

        internal static readonly Guid IID_Guid = new Guid(0xD50E472Eu, 0xB64B, 0x490C, 0xBC, 0xA1, 0xD3, 0x06, 0x96, 0xF9, 0xF2, 0x89);

        static ref readonly Guid IComIID.Guid => ref IID_Guid;
    }

    /// <summary>The IAccessible COM interface (only carried by pointer here).</summary>
    [Guid("618736E0-3C3D-11CF-810C-00AA00389B71")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct IAccessible : IComIID
    {
        private unsafe void** lpVtbl;

        internal static readonly Guid IID_Guid = new Guid(0x618736E0u, 0x3C3D, 0x11CF, 0x81, 0x0C, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);

        static ref readonly Guid IComIID.Guid => ref IID_Guid;
    }

    /// <summary>UI Automation property ids.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum UIA_PROPERTY_ID
    {
    }

    /// <summary>UI Automation control pattern ids.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum UIA_PATTERN_ID
    {
    }

    /// <summary>UI Automation event ids.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum UIA_EVENT_ID
    {
    }

    /// <summary>The scope of elements within the UI Automation tree.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum TreeScope
    {
        TreeScope_None = 0,
        TreeScope_Element = 1,
        TreeScope_Children = 2,
        TreeScope_Descendants = 4,
        TreeScope_Subtree = 7,
        TreeScope_Parent = 8,
        TreeScope_Ancestors = 16,
    }

    /// <summary>How a property condition compares.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum PropertyConditionFlags
    {
        PropertyConditionFlags_None = 0,
        PropertyConditionFlags_IgnoreCase = 1,
        PropertyConditionFlags_MatchSubstring = 2,
    }

    /// <summary>The kind of a UI Automation provider.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum ProviderOptions
    {
        ProviderOptions_ClientSideProvider = 1,
        ProviderOptions_ServerSideProvider = 2,
        ProviderOptions_NonClientAreaProvider = 4,
        ProviderOptions_OverrideProvider = 8,
        ProviderOptions_ProviderOwnsSetFocus = 16,
        ProviderOptions_UseComThreading = 32,
        ProviderOptions_RefuseNonClientSupport = 64,
        ProviderOptions_HasNativeIAccessible = 128,
        ProviderOptions_UseClientCoordinates = 256,
    }

    /// <summary>How the UI Automation tree changed.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum StructureChangeType
    {
        StructureChangeType_ChildAdded = 0,
        StructureChangeType_ChildRemoved = 1,
        StructureChangeType_ChildrenInvalidated = 2,
        StructureChangeType_ChildrenBulkAdded = 3,
        StructureChangeType_ChildrenBulkRemoved = 4,
        StructureChangeType_ChildrenReordered = 5,
    }

    /// <summary>A handle to a WinEvent hook.</summary>
    [DebuggerDisplay("{Value}")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal readonly unsafe partial struct HWINEVENTHOOK : IEquatable<HWINEVENTHOOK>
    {
        internal readonly void* Value;

        internal HWINEVENTHOOK(void* value) => Value = value;

        internal static HWINEVENTHOOK Null => default;

        internal bool IsNull => Value == default;

        public static bool operator ==(HWINEVENTHOOK left, HWINEVENTHOOK right) => left.Value == right.Value;

        public static bool operator !=(HWINEVENTHOOK left, HWINEVENTHOOK right) => !(left == right);

        public bool Equals(HWINEVENTHOOK other) => Value == other.Value;

        public override bool Equals(object? obj) => obj is HWINEVENTHOOK other && Equals(other);

        public override int GetHashCode() => unchecked((int)Value);

        public static implicit operator IntPtr(HWINEVENTHOOK value) => new IntPtr(value.Value);

        public static explicit operator HWINEVENTHOOK(IntPtr value) => new HWINEVENTHOOK(value.ToPointer());

        public static explicit operator HWINEVENTHOOK(void* value) => new HWINEVENTHOOK(value);
    }
}
