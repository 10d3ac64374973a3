// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.Networking.WinSock socket-address structs and NL_* enums that the IP Helper declarations of
// Evlebex.Windows.Platform name, hand-written in its style. ADDRESS_FAMILY and IN6_ADDR are in the first-commit
// Networking_WinSock.cs.

using global::System.CodeDom.Compiler;
using global::System.Runtime.InteropServices;

namespace Windows.Win32.Networking.WinSock;

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal unsafe partial struct SOCKET_ADDRESS
{
    internal SOCKADDR* lpSockaddr;
    internal int iSockaddrLength;
}

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct SOCKADDR
{
    internal ADDRESS_FAMILY sa_family;
    internal __byte_14 sa_data;
}

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct IN_ADDR
{
    internal _S_un_e__Union S_un;

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    [StructLayout(LayoutKind.Explicit)]
    internal partial struct _S_un_e__Union
    {
        /// <summary>The address as one 32-bit value, in network byte order.</summary>
        [FieldOffset(0)]
        internal uint S_addr;
    }
}

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct SOCKADDR_IN
{
    internal ADDRESS_FAMILY sin_family;
    internal ushort sin_port;
    internal IN_ADDR sin_addr;
    internal __byte_8 sin_zero;
}

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct SOCKADDR_IN6
{
    internal ADDRESS_FAMILY sin6_family;
    internal ushort sin6_port;
    internal uint sin6_flowinfo;
    internal IN6_ADDR sin6_addr;
    internal _Anonymous_e__Union Anonymous;

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    [StructLayout(LayoutKind.Explicit)]
    internal partial struct _Anonymous_e__Union
    {
        [FieldOffset(0)]
        internal uint sin6_scope_id;

        [FieldOffset(0)]
        internal SCOPE_ID sin6_scope_struct;
    }
}

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
[StructLayout(LayoutKind.Explicit)]
internal partial struct SOCKADDR_INET
{
    [FieldOffset(0)]
    internal SOCKADDR_IN Ipv4;

    [FieldOffset(0)]
    internal SOCKADDR_IN6 Ipv6;

    [FieldOffset(0)]
    internal ADDRESS_FAMILY si_family;
}

/// <summary>A zone index and level packed into 32 bits.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct SCOPE_ID
{
    internal uint Value;
}

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum NL_PREFIX_ORIGIN
{
    IpPrefixOriginOther = 0,
    IpPrefixOriginManual = 1,
    IpPrefixOriginWellKnown = 2,
    IpPrefixOriginDhcp = 3,
    IpPrefixOriginRouterAdvertisement = 4,
    IpPrefixOriginUnchanged = 16,
}

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum NL_SUFFIX_ORIGIN
{
    NlsoOther = 0,
    NlsoManual = 1,
    NlsoWellKnown = 2,
    NlsoDhcp = 3,
    NlsoLinkLayerAddress = 4,
    NlsoRandom = 5,
    IpSuffixOriginOther = 0,
    IpSuffixOriginManual = 1,
    IpSuffixOriginWellKnown = 2,
    IpSuffixOriginDhcp = 3,
    IpSuffixOriginLinkLayerAddress = 4,
    IpSuffixOriginRandom = 5,
    IpSuffixOriginUnchanged = 16,
}

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum NL_DAD_STATE
{
    NldsInvalid = 0,
    NldsTentative = 1,
    NldsDuplicate = 2,
    NldsDeprecated = 3,
    NldsPreferred = 4,
    IpDadStateInvalid = 0,
    IpDadStateTentative = 1,
    IpDadStateDuplicate = 2,
    IpDadStateDeprecated = 3,
    IpDadStatePreferred = 4,
}

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum NL_ROUTER_DISCOVERY_BEHAVIOR
{
    RouterDiscoveryDisabled = 0,
    RouterDiscoveryEnabled = 1,
    RouterDiscoveryDhcp = 2,
    RouterDiscoveryUnchanged = -1,
}

[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal enum NL_LINK_LOCAL_ADDRESS_BEHAVIOR
{
    LinkLocalAlwaysOff = 0,
    LinkLocalDelayed = 1,
    LinkLocalAlwaysOn = 2,
    LinkLocalUnchanged = -1,
}

/// <summary>The offload flags of an interface, as one byte of bit fields.</summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct NL_INTERFACE_OFFLOAD_ROD
{
    internal byte _bitfield;
}
