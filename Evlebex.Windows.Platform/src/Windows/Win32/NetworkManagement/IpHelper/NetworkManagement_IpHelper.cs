using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static System.Runtime.CompilerServices.RuntimeHelpers;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.NetworkManagement.Ndis;
using Windows.Win32.Networking.WinSock;

namespace Windows.Win32.NetworkManagement.IpHelper
{
	[Flags]
	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal enum GET_ADAPTERS_ADDRESSES_FLAGS : uint
	{
		GAA_FLAG_SKIP_UNICAST = 0x0001,
		GAA_FLAG_SKIP_ANYCAST = 0x0002,
		GAA_FLAG_SKIP_MULTICAST = 0x0004,
		GAA_FLAG_SKIP_DNS_SERVER = 0x0008,
		GAA_FLAG_INCLUDE_PREFIX = 0x0010,
		GAA_FLAG_SKIP_FRIENDLY_NAME = 0x0020,
		GAA_FLAG_INCLUDE_WINS_INFO = 0x0040,
		GAA_FLAG_INCLUDE_GATEWAYS = 0x0080,
		GAA_FLAG_INCLUDE_ALL_INTERFACES = 0x0100,
		GAA_FLAG_INCLUDE_ALL_COMPARTMENTS = 0x0200,
		GAA_FLAG_INCLUDE_TUNNEL_BINDINGORDER = 0x0400,
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct IP_ADAPTER_ANYCAST_ADDRESS_XP
	{
		internal _Anonymous_e__Union Anonymous;
		internal IP_ADAPTER_ANYCAST_ADDRESS_XP* Next;
		internal SOCKET_ADDRESS Address;

		[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
		[StructLayout(LayoutKind.Explicit)]
		internal unsafe partial struct _Anonymous_e__Union
		{
			[FieldOffset(0)]
			internal ulong Alignment;

			[FieldOffset(0)]
			internal _Anonymous_e__Struct Anonymous;

			[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
			internal unsafe partial struct _Anonymous_e__Struct
			{
				internal uint Length;
				internal uint Flags;
			}
		}
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct IP_ADAPTER_DNS_SERVER_ADDRESS_XP
	{
		internal _Anonymous_e__Union Anonymous;
		internal IP_ADAPTER_DNS_SERVER_ADDRESS_XP* Next;
		internal SOCKET_ADDRESS Address;

		[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
		[StructLayout(LayoutKind.Explicit)]
		internal unsafe partial struct _Anonymous_e__Union
		{
			[FieldOffset(0)]
			internal ulong Alignment;

			[FieldOffset(0)]
			internal _Anonymous_e__Struct Anonymous;

			[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
			internal unsafe partial struct _Anonymous_e__Struct
			{
				internal uint Length;
				internal uint Reserved;
			}
		}
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct IP_ADAPTER_DNS_SUFFIX
	{
		internal IP_ADAPTER_DNS_SUFFIX* Next;
		internal __char_256 String;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct IP_ADAPTER_GATEWAY_ADDRESS_LH
	{
		internal _Anonymous_e__Union Anonymous;
		internal IP_ADAPTER_GATEWAY_ADDRESS_LH* Next;
		internal SOCKET_ADDRESS Address;

		[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
		[StructLayout(LayoutKind.Explicit)]
		internal unsafe partial struct _Anonymous_e__Union
		{
			[FieldOffset(0)]
			internal ulong Alignment;

			[FieldOffset(0)]
			internal _Anonymous_e__Struct Anonymous;

			[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
			internal unsafe partial struct _Anonymous_e__Struct
			{
				internal uint Length;
				internal uint Reserved;
			}
		}
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct IP_ADAPTER_MULTICAST_ADDRESS_XP
	{
		internal _Anonymous_e__Union Anonymous;
		internal IP_ADAPTER_MULTICAST_ADDRESS_XP* Next;
		internal SOCKET_ADDRESS Address;

		[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
		[StructLayout(LayoutKind.Explicit)]
		internal unsafe partial struct _Anonymous_e__Union
		{
			[FieldOffset(0)]
			internal ulong Alignment;

			[FieldOffset(0)]
			internal _Anonymous_e__Struct Anonymous;

			[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
			internal unsafe partial struct _Anonymous_e__Struct
			{
				internal uint Length;
				internal uint Flags;
			}
		}
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct IP_ADAPTER_PREFIX_XP
	{
		internal _Anonymous_e__Union Anonymous;
		internal IP_ADAPTER_PREFIX_XP* Next;
		internal SOCKET_ADDRESS Address;
		internal uint PrefixLength;

		[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
		[StructLayout(LayoutKind.Explicit)]
		internal unsafe partial struct _Anonymous_e__Union
		{
			[FieldOffset(0)]
			internal ulong Alignment;

			[FieldOffset(0)]
			internal _Anonymous_e__Struct Anonymous;

			[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
			internal unsafe partial struct _Anonymous_e__Struct
			{
				internal uint Length;
				internal uint Flags;
			}
		}
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct IP_ADAPTER_UNICAST_ADDRESS_LH
	{
		internal _Anonymous_e__Union Anonymous;
		internal IP_ADAPTER_UNICAST_ADDRESS_LH* Next;
		internal SOCKET_ADDRESS Address;
		internal NL_PREFIX_ORIGIN PrefixOrigin;
		internal NL_SUFFIX_ORIGIN SuffixOrigin;
		internal NL_DAD_STATE DadState;
		internal uint ValidLifetime;
		internal uint PreferredLifetime;
		internal uint LeaseLifetime;
		internal byte OnLinkPrefixLength;

		[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
		[StructLayout(LayoutKind.Explicit)]
		internal unsafe partial struct _Anonymous_e__Union
		{
			[FieldOffset(0)]
			internal ulong Alignment;

			[FieldOffset(0)]
			internal _Anonymous_e__Struct Anonymous;

			[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
			internal unsafe partial struct _Anonymous_e__Struct
			{
				internal uint Length;
				internal uint Flags;
			}
		}
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct IP_ADAPTER_WINS_SERVER_ADDRESS_LH
	{
		internal _Anonymous_e__Union Anonymous;
		internal IP_ADAPTER_WINS_SERVER_ADDRESS_LH* Next;
		internal SOCKET_ADDRESS Address;

		[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
		[StructLayout(LayoutKind.Explicit)]
		internal unsafe partial struct _Anonymous_e__Union
		{
			[FieldOffset(0)]
			internal ulong Alignment;

			[FieldOffset(0)]
			internal _Anonymous_e__Struct Anonymous;

			[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
			internal unsafe partial struct _Anonymous_e__Struct
			{
				internal uint Length;
				internal uint Reserved;
			}
		}
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal partial struct MIB_IPINTERFACE_ROW
	{
		internal ADDRESS_FAMILY Family;
		internal NET_LUID_LH InterfaceLuid;
		internal uint InterfaceIndex;
		internal uint MaxReassemblySize;
		internal ulong InterfaceIdentifier;
		internal uint MinRouterAdvertisementInterval;
		internal uint MaxRouterAdvertisementInterval;
		internal BOOLEAN AdvertisingEnabled;
		internal BOOLEAN ForwardingEnabled;
		internal BOOLEAN WeakHostSend;
		internal BOOLEAN WeakHostReceive;
		internal BOOLEAN UseAutomaticMetric;
		internal BOOLEAN UseNeighborUnreachabilityDetection;
		internal BOOLEAN ManagedAddressConfigurationSupported;
		internal BOOLEAN OtherStatefulConfigurationSupported;
		internal BOOLEAN AdvertiseDefaultRoute;
		internal NL_ROUTER_DISCOVERY_BEHAVIOR RouterDiscoveryBehavior;
		internal uint DadTransmits;
		internal uint BaseReachableTime;
		internal uint RetransmitTime;
		internal uint PathMtuDiscoveryTimeout;
		internal NL_LINK_LOCAL_ADDRESS_BEHAVIOR LinkLocalAddressBehavior;
		internal uint LinkLocalAddressTimeout;
		internal __uint_16 ZoneIndices;
		internal uint SitePrefixLength;
		internal uint Metric;
		internal uint NlMtu;
		internal BOOLEAN Connected;
		internal BOOLEAN SupportsWakeUpPatterns;
		internal BOOLEAN SupportsNeighborDiscovery;
		internal BOOLEAN SupportsRouterDiscovery;
		internal uint ReachableTime;
		internal NL_INTERFACE_OFFLOAD_ROD TransmitOffload;
		internal NL_INTERFACE_OFFLOAD_ROD ReceiveOffload;
		internal BOOLEAN DisableDefaultRoutes;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal enum MIB_NOTIFICATION_TYPE : int
	{
		MibParameterNotification = 0,
		MibAddInstance = 1,
		MibDeleteInstance = 2,
		MibInitialNotification = 3,
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal partial struct MIB_UNICASTIPADDRESS_ROW
	{
		internal SOCKADDR_INET Address;
		internal NET_LUID_LH InterfaceLuid;
		internal uint InterfaceIndex;
		internal NL_PREFIX_ORIGIN PrefixOrigin;
		internal NL_SUFFIX_ORIGIN SuffixOrigin;
		internal uint ValidLifetime;
		internal uint PreferredLifetime;
		internal byte OnLinkPrefixLength;
		internal BOOLEAN SkipAsSource;
		internal NL_DAD_STATE DadState;
		internal SCOPE_ID ScopeId;
		internal long CreationTimeStamp;
	}
}
