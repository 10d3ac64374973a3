// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.Security types of GetSecurityInfo (ACL, PSECURITY_DESCRIPTOR, OBJECT_SECURITY_INFORMATION,
// Authorization.SE_OBJECT_TYPE) and of CryptProtectData (Cryptography.CRYPT_INTEGER_BLOB,
// CRYPTPROTECT_PROMPTSTRUCT), hand-written in its style.

using global::System;
using global::System.CodeDom.Compiler;
using Windows.Win32.Foundation;

namespace Windows.Win32.Security
{
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct ACL
    {
        internal byte AclRevision;
        internal byte Sbz1;
        internal ushort AclSize;
        internal ushort AceCount;
        internal ushort Sbz2;
    }

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal readonly unsafe partial struct PSECURITY_DESCRIPTOR : IEquatable<PSECURITY_DESCRIPTOR>
    {
        internal readonly void* Value;

        internal PSECURITY_DESCRIPTOR(void* value) => Value = value;

        public static implicit operator void*(PSECURITY_DESCRIPTOR value) => value.Value;

        public static explicit operator PSECURITY_DESCRIPTOR(void* value) => new PSECURITY_DESCRIPTOR(value);

        public bool Equals(PSECURITY_DESCRIPTOR other) => Value == other.Value;

        public override bool Equals(object? obj) => obj is PSECURITY_DESCRIPTOR other && Equals(other);

        public override int GetHashCode() => unchecked((int)Value);
    }

    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum OBJECT_SECURITY_INFORMATION : uint
    {
        OWNER_SECURITY_INFORMATION = 0x00000001,
        GROUP_SECURITY_INFORMATION = 0x00000002,
        DACL_SECURITY_INFORMATION = 0x00000004,
        SACL_SECURITY_INFORMATION = 0x00000008,
        LABEL_SECURITY_INFORMATION = 0x00000010,
        ATTRIBUTE_SECURITY_INFORMATION = 0x00000020,
        SCOPE_SECURITY_INFORMATION = 0x00000040,
        PROCESS_TRUST_LABEL_SECURITY_INFORMATION = 0x00000080,
        BACKUP_SECURITY_INFORMATION = 0x00010000,
        PROTECTED_DACL_SECURITY_INFORMATION = 0x80000000,
        PROTECTED_SACL_SECURITY_INFORMATION = 0x40000000,
        UNPROTECTED_DACL_SECURITY_INFORMATION = 0x20000000,
        UNPROTECTED_SACL_SECURITY_INFORMATION = 0x10000000,
    }
}

namespace Windows.Win32.Security.Authorization
{
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum SE_OBJECT_TYPE
    {
        SE_UNKNOWN_OBJECT_TYPE = 0,
        SE_FILE_OBJECT = 1,
        SE_SERVICE = 2,
        SE_PRINTER = 3,
        SE_REGISTRY_KEY = 4,
        SE_LMSHARE = 5,
        SE_KERNEL_OBJECT = 6,
        SE_WINDOW_OBJECT = 7,
        SE_DS_OBJECT = 8,
        SE_DS_OBJECT_ALL = 9,
        SE_PROVIDER_DEFINED_OBJECT = 10,
        SE_WMIGUID_OBJECT = 11,
        SE_REGISTRY_WOW64_32KEY = 12,
        SE_REGISTRY_WOW64_64KEY = 13,
    }
}

namespace Windows.Win32.Security.Cryptography
{
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct CRYPT_INTEGER_BLOB
    {
        internal uint cbData;
        internal byte* pbData;
    }

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct CRYPTPROTECT_PROMPTSTRUCT
    {
        internal uint cbSize;
        internal uint dwPromptFlags;
        internal HWND hwndApp;
        internal PCWSTR szPrompt;
    }
}
