// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.System types Evlebex.Windows.Platform's declarations name (Power, Threading, SystemInformation,
// RemoteDesktop; Memory and LibraryLoader are named by usings only), hand-written in its style.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Runtime.InteropServices;

namespace Windows.Win32.System.Power
{
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal readonly partial struct HPOWERNOTIFY : IEquatable<HPOWERNOTIFY>
    {
        internal readonly nint Value;

        internal HPOWERNOTIFY(nint value) => Value = value;

        internal static HPOWERNOTIFY Null => default;

        internal bool IsNull => Value == default;

        public static implicit operator nint(HPOWERNOTIFY value) => value.Value;

        public static explicit operator HPOWERNOTIFY(nint value) => new HPOWERNOTIFY(value);

        public bool Equals(HPOWERNOTIFY other) => Value == other.Value;

        public override bool Equals(object? obj) => obj is HPOWERNOTIFY other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode();
    }

    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum EXECUTION_STATE : uint
    {
        ES_AWAYMODE_REQUIRED = 0x00000040,
        ES_CONTINUOUS = 0x80000000,
        ES_DISPLAY_REQUIRED = 0x00000002,
        ES_SYSTEM_REQUIRED = 0x00000001,
        ES_USER_PRESENT = 0x00000004,
    }

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS
    {
        internal delegate* unmanaged[Stdcall]<void*, uint, void*, uint> Callback;
        internal void* Context;
    }
}

namespace Windows.Win32.System.Threading
{
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum PROCESS_INFORMATION_CLASS
    {
        ProcessMemoryPriority = 0,
        ProcessMemoryExhaustionInfo = 1,
        ProcessAppMemoryInfo = 2,
        ProcessInPrivateInfo = 3,
        ProcessPowerThrottling = 4,
        ProcessReservedValue1 = 5,
        ProcessTelemetryCoverageInfo = 6,
        ProcessProtectionLevelInfo = 7,
        ProcessLeapSecondInfo = 8,
        ProcessMachineTypeInfo = 9,
        ProcessInformationClassMax = 10,
    }

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct PROCESS_POWER_THROTTLING_STATE
    {
        internal uint Version;
        internal uint ControlMask;
        internal uint StateMask;
    }
}

namespace Windows.Win32.System.SystemInformation
{
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum COMPUTER_NAME_FORMAT
    {
        ComputerNameNetBIOS = 0,
        ComputerNameDnsHostname = 1,
        ComputerNameDnsDomain = 2,
        ComputerNameDnsFullyQualified = 3,
        ComputerNamePhysicalNetBIOS = 4,
        ComputerNamePhysicalDnsHostname = 5,
        ComputerNamePhysicalDnsDomain = 6,
        ComputerNamePhysicalDnsFullyQualified = 7,
        ComputerNameMax = 8,
    }
}

namespace Windows.Win32.System.RemoteDesktop
{
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum WTS_CONNECTSTATE_CLASS
    {
        WTSActive = 0,
        WTSConnected = 1,
        WTSConnectQuery = 2,
        WTSShadow = 3,
        WTSDisconnected = 4,
        WTSIdle = 5,
        WTSListen = 6,
        WTSReset = 7,
        WTSDown = 8,
        WTSInit = 9,
    }

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct WTSINFOEXW
    {
        internal uint Level;
        internal WTSINFOEX_LEVEL_W Data;
    }

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    [StructLayout(LayoutKind.Explicit)]
    internal partial struct WTSINFOEX_LEVEL_W
    {
        [FieldOffset(0)]
        internal WTSINFOEX_LEVEL1_W WTSInfoExLevel1;
    }

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct WTSINFOEX_LEVEL1_W
    {
        internal uint SessionId;
        internal WTS_CONNECTSTATE_CLASS SessionState;
        internal int SessionFlags;
        internal __char_33 WinStationName;
        internal __char_21 UserName;
        internal __char_18 DomainName;
        internal long LogonTime;
        internal long ConnectTime;
        internal long DisconnectTime;
        internal long LastInputTime;
        internal long CurrentTime;
        internal uint IncomingBytes;
        internal uint OutgoingBytes;
        internal uint IncomingFrames;
        internal uint OutgoingFrames;
        internal uint IncomingCompressedBytes;
        internal uint OutgoingCompressedBytes;
    }
}

namespace Windows.Win32.System.Memory
{
}

namespace Windows.Win32.System.LibraryLoader
{
}
