// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the enums, structs and handles Evlebex.Windows.Input's calls take, hand-written in its style with real Win32
// values and full layouts (PROCESS_BASIC_INFORMATION is 48 bytes and GUITHREADINFO 72 bytes on x64).

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Gdi
{
    /// <summary>A handle to an enhanced metafile.</summary>
    [DebuggerDisplay("{Value}")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal readonly unsafe partial struct HENHMETAFILE : IEquatable<HENHMETAFILE>
    {
        internal readonly void* Value;

        internal HENHMETAFILE(void* value) => Value = value;

        internal bool IsNull => Value == default;

        public static bool operator ==(HENHMETAFILE left, HENHMETAFILE right) => left.Value == right.Value;

        public static bool operator !=(HENHMETAFILE left, HENHMETAFILE right) => !(left == right);

        public bool Equals(HENHMETAFILE other) => Value == other.Value;

        public override bool Equals(object? obj) => obj is HENHMETAFILE other && Equals(other);

        public override int GetHashCode() => unchecked((int)Value);

        public static implicit operator IntPtr(HENHMETAFILE value) => new IntPtr(value.Value);

        public static explicit operator HENHMETAFILE(IntPtr value) => new HENHMETAFILE(value.ToPointer());

        public static explicit operator HENHMETAFILE(void* value) => new HENHMETAFILE(value);
    }
}

namespace Windows.Win32.System.Memory
{
    /// <summary>How GlobalAlloc allocates.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum GLOBAL_ALLOC_FLAGS : uint
    {
        GMEM_FIXED = 0x0000,
        GMEM_MOVEABLE = 0x0002,
        GMEM_ZEROINIT = 0x0040,
        GPTR = 0x0040,
        GHND = 0x0042,
    }
}

namespace Windows.Win32.System.StationsAndDesktops
{
    /// <summary>Access rights to a desktop.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum DESKTOP_ACCESS_FLAGS : uint
    {
        DESKTOP_DELETE = 0x00010000,
        DESKTOP_READ_CONTROL = 0x00020000,
        DESKTOP_WRITE_DAC = 0x00040000,
        DESKTOP_WRITE_OWNER = 0x00080000,
        DESKTOP_SYNCHRONIZE = 0x00100000,
        DESKTOP_READOBJECTS = 0x0001,
        DESKTOP_CREATEWINDOW = 0x0002,
        DESKTOP_CREATEMENU = 0x0004,
        DESKTOP_HOOKCONTROL = 0x0008,
        DESKTOP_JOURNALRECORD = 0x0010,
        DESKTOP_JOURNALPLAYBACK = 0x0020,
        DESKTOP_ENUMERATE = 0x0040,
        DESKTOP_WRITEOBJECTS = 0x0080,
        DESKTOP_SWITCHDESKTOP = 0x0100,
    }

    /// <summary>Options of OpenInputDesktop.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum DESKTOP_CONTROL_FLAGS : uint
    {
        DF_ALLOWOTHERACCOUNTHOOK = 0x0001,
    }

    /// <summary>What GetUserObjectInformation reads.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum USER_OBJECT_INFORMATION_INDEX
    {
        UOI_FLAGS = 1,
        UOI_NAME = 2,
        UOI_TYPE = 3,
        UOI_USER_SID = 4,
        UOI_HEAPSIZE = 5,
        UOI_IO = 6,
        UOI_TIMERPROC_EXCEPTION_SUPPRESSION = 7,
    }
}

namespace Windows.Win32.System.Threading
{
    /// <summary>Access rights to a process.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum PROCESS_ACCESS_RIGHTS : uint
    {
        PROCESS_TERMINATE = 0x0001,
        PROCESS_VM_READ = 0x0010,
        PROCESS_DUP_HANDLE = 0x0040,
        PROCESS_QUERY_INFORMATION = 0x0400,
        PROCESS_QUERY_LIMITED_INFORMATION = 0x1000,
        PROCESS_SYNCHRONIZE = 0x00100000,
    }

    /// <summary>The path form QueryFullProcessImageName returns.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum PROCESS_NAME_FORMAT : uint
    {
        PROCESS_NAME_WIN32 = 0,
        PROCESS_NAME_NATIVE = 1,
    }

    /// <summary>What NtQueryInformationProcess returns for ProcessBasicInformation.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct PROCESS_BASIC_INFORMATION
    {
        internal NTSTATUS ExitStatus;
        internal void* PebBaseAddress;
        internal nuint AffinityMask;
        internal int BasePriority;
        internal nuint UniqueProcessId;
        internal nuint InheritedFromUniqueProcessId;
    }
}

namespace Windows.Wdk.System.Threading
{
    /// <summary>What NtQueryInformationProcess reads.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum PROCESSINFOCLASS
    {
        ProcessBasicInformation = 0,
        ProcessDebugPort = 7,
        ProcessWow64Information = 26,
        ProcessImageFileName = 27,
        ProcessBreakOnTermination = 29,
    }
}

namespace Windows.Win32.UI.Input.KeyboardAndMouse
{
    /// <summary>The translation MapVirtualKeyEx performs.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum MAP_VIRTUAL_KEY_TYPE : uint
    {
        MAPVK_VK_TO_VSC = 0,
        MAPVK_VSC_TO_VK = 1,
        MAPVK_VK_TO_CHAR = 2,
        MAPVK_VSC_TO_VK_EX = 3,
        MAPVK_VK_TO_VSC_EX = 4,
    }
}

namespace Windows.Win32.UI.WindowsAndMessaging
{
    /// <summary>The focus, active and caret windows of a GUI thread.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct GUITHREADINFO
    {
        internal uint cbSize;
        internal GUITHREADINFO_FLAGS flags;
        internal HWND hwndActive;
        internal HWND hwndFocus;
        internal HWND hwndCapture;
        internal HWND hwndMenuOwner;
        internal HWND hwndMoveSize;
        internal HWND hwndCaret;
        internal RECT rcCaret;
    }

    /// <summary>The thread state flags of a GUITHREADINFO.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum GUITHREADINFO_FLAGS : uint
    {
        GUI_CARETBLINKING = 0x0001,
        GUI_INMOVESIZE = 0x0002,
        GUI_INMENUMODE = 0x0004,
        GUI_SYSTEMMENUMODE = 0x0008,
        GUI_POPUPMENUMODE = 0x0010,
        GUI_16BITTASK = 0x0020,
    }

    /// <summary>Which window value GetWindowLong reads.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum WINDOW_LONG_PTR_INDEX
    {
        GWL_EXSTYLE = -20,
        GWLP_HINSTANCE = -6,
        GWLP_HWNDPARENT = -8,
        GWLP_ID = -12,
        GWL_STYLE = -16,
        GWLP_USERDATA = -21,
        GWLP_WNDPROC = -4,
    }

    /// <summary>How SendMessageTimeout waits.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum SEND_MESSAGE_TIMEOUT_FLAGS : uint
    {
        SMTO_NORMAL = 0x0000,
        SMTO_BLOCK = 0x0001,
        SMTO_ABORTIFHUNG = 0x0002,
        SMTO_NOTIMEOUTIFNOTHUNG = 0x0008,
        SMTO_ERRORONEXIT = 0x0020,
    }
}

namespace Windows.Win32.Security
{
    /// <summary>Access rights to an access token.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum TOKEN_ACCESS_MASK : uint
    {
        TOKEN_ASSIGN_PRIMARY = 0x0001,
        TOKEN_DUPLICATE = 0x0002,
        TOKEN_IMPERSONATE = 0x0004,
        TOKEN_QUERY = 0x0008,
        TOKEN_QUERY_SOURCE = 0x0010,
        TOKEN_ADJUST_PRIVILEGES = 0x0020,
        TOKEN_ADJUST_GROUPS = 0x0040,
        TOKEN_ADJUST_DEFAULT = 0x0080,
        TOKEN_ADJUST_SESSIONID = 0x0100,
    }

    /// <summary>What GetTokenInformation reads.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum TOKEN_INFORMATION_CLASS
    {
        TokenUser = 1,
        TokenGroups = 2,
        TokenPrivileges = 3,
        TokenOwner = 4,
        TokenSessionId = 12,
        TokenElevationType = 18,
        TokenLinkedToken = 19,
        TokenElevation = 20,
        TokenIntegrityLevel = 25,
    }

    /// <summary>The mandatory integrity level of a token.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct TOKEN_MANDATORY_LABEL
    {
        internal SID_AND_ATTRIBUTES Label;
    }

    /// <summary>A security identifier and its attributes.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct SID_AND_ATTRIBUTES
    {
        internal PSID Sid;
        internal uint Attributes;
    }
}
