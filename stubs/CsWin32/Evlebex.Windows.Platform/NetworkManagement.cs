// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.NetworkManagement.Dns DNS-SD request structs (DnsServiceRegister, DnsServiceBrowse,
// DnsServiceResolve) and Ndis.NET_IF_COMPARTMENT_ID, hand-written in its style. The DNS record structs are in the
// first-commit NetworkManagement/Dns files.

using global::System.CodeDom.Compiler;
using global::System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32.NetworkManagement.Dns
{
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_SERVICE_CANCEL
    {
        internal void* reserved;
    }

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_SERVICE_INSTANCE
    {
        internal PWSTR pszInstanceName;
        internal PWSTR pszHostName;
        internal uint* ip4Address;
        internal IP6_ADDRESS* ip6Address;
        internal ushort wPort;
        internal ushort wPriority;
        internal ushort wWeight;
        internal uint dwPropertyCount;
        internal PWSTR* keys;
        internal PWSTR* values;
        internal uint dwInterfaceIndex;
    }

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_SERVICE_REGISTER_REQUEST
    {
        internal uint Version;
        internal uint InterfaceIndex;
        internal DNS_SERVICE_INSTANCE* pServiceInstance;
        internal delegate* unmanaged[Stdcall]<uint, void*, DNS_SERVICE_INSTANCE*, void> pRegisterCompletionCallback;
        internal void* pQueryContext;
        internal HANDLE hCredentials;
        internal BOOL unicastEnabled;
    }

    /// <remarks>The browse callbacks receive DNS records, which nothing here reads, so they are typed by address only.</remarks>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_SERVICE_BROWSE_REQUEST
    {
        internal uint Version;
        internal uint InterfaceIndex;
        internal PCWSTR QueryName;
        internal _Anonymous_e__Union Anonymous;
        internal void* pQueryContext;

        [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
        [StructLayout(LayoutKind.Explicit)]
        internal unsafe partial struct _Anonymous_e__Union
        {
            [FieldOffset(0)]
            internal delegate* unmanaged[Stdcall]<uint, void*, void*, void> pBrowseCallback;

            [FieldOffset(0)]
            internal delegate* unmanaged[Stdcall]<void*, void*, void> pBrowseCallbackV2;
        }
    }

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_SERVICE_RESOLVE_REQUEST
    {
        internal uint Version;
        internal uint InterfaceIndex;
        internal PWSTR QueryName;
        internal delegate* unmanaged[Stdcall]<uint, void*, DNS_SERVICE_INSTANCE*, void> pResolveCompletionCallback;
        internal void* pQueryContext;
    }

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum DNS_FREE_TYPE
    {
        DnsFreeFlat = 0,
        DnsFreeRecordList = 1,
        DnsFreeParsedMessageFields = 2,
    }
}

namespace Windows.Win32.NetworkManagement.Ndis
{
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal readonly partial struct NET_IF_COMPARTMENT_ID
    {
        internal readonly uint Value;

        internal NET_IF_COMPARTMENT_ID(uint value) => Value = value;
    }
}
