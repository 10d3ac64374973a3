using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using static System.Runtime.CompilerServices.RuntimeHelpers;
using Windows.Win32;

namespace Windows.Win32.NetworkManagement.Ndis
{
	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal enum IF_OPER_STATUS : int
	{
		IfOperStatusUp = 1,
		IfOperStatusDown = 2,
		IfOperStatusTesting = 3,
		IfOperStatusUnknown = 4,
		IfOperStatusDormant = 5,
		IfOperStatusNotPresent = 6,
		IfOperStatusLowerLayerDown = 7,
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal enum NDIS_MEDIUM : int
	{
		NdisMedium802_3 = 0,
		NdisMedium802_5 = 1,
		NdisMediumFddi = 2,
		NdisMediumWan = 3,
		NdisMediumLocalTalk = 4,
		NdisMediumDix = 5,
		NdisMediumArcnetRaw = 6,
		NdisMediumArcnet878_2 = 7,
		NdisMediumAtm = 8,
		NdisMediumWirelessWan = 9,
		NdisMediumIrda = 10,
		NdisMediumBpc = 11,
		NdisMediumCoWan = 12,
		NdisMedium1394 = 13,
		NdisMediumInfiniBand = 14,
		NdisMediumTunnel = 15,
		NdisMediumNative802_11 = 16,
		NdisMediumLoopback = 17,
		NdisMediumWiMAX = 18,
		NdisMediumIP = 19,
		NdisMediumMax = 20,
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal enum NDIS_PHYSICAL_MEDIUM : int
	{
		NdisPhysicalMediumUnspecified = 0,
		NdisPhysicalMediumWirelessLan = 1,
		NdisPhysicalMediumCableModem = 2,
		NdisPhysicalMediumPhoneLine = 3,
		NdisPhysicalMediumPowerLine = 4,
		NdisPhysicalMediumDSL = 5,
		NdisPhysicalMediumFibreChannel = 6,
		NdisPhysicalMedium1394 = 7,
		NdisPhysicalMediumWirelessWan = 8,
		NdisPhysicalMediumNative802_11 = 9,
		NdisPhysicalMediumBluetooth = 10,
		NdisPhysicalMediumInfiniband = 11,
		NdisPhysicalMediumWiMax = 12,
		NdisPhysicalMediumUWB = 13,
		NdisPhysicalMedium802_3 = 14,
		NdisPhysicalMedium802_5 = 15,
		NdisPhysicalMediumIrda = 16,
		NdisPhysicalMediumWiredWAN = 17,
		NdisPhysicalMediumWiredCoWan = 18,
		NdisPhysicalMediumOther = 19,
		NdisPhysicalMediumNative802_15_4 = 20,
		NdisPhysicalMediumMax = 21,
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal enum NET_IF_ACCESS_TYPE : int
	{
		NET_IF_ACCESS_LOOPBACK = 1,
		NET_IF_ACCESS_BROADCAST = 2,
		NET_IF_ACCESS_POINT_TO_POINT = 3,
		NET_IF_ACCESS_POINT_TO_MULTI_POINT = 4,
		NET_IF_ACCESS_MAXIMUM = 5,
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal enum NET_IF_ADMIN_STATUS : int
	{
		NET_IF_ADMIN_STATUS_UP = 1,
		NET_IF_ADMIN_STATUS_DOWN = 2,
		NET_IF_ADMIN_STATUS_TESTING = 3,
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal enum NET_IF_CONNECTION_TYPE : int
	{
		NET_IF_CONNECTION_DEDICATED = 1,
		NET_IF_CONNECTION_PASSIVE = 2,
		NET_IF_CONNECTION_DEMAND = 3,
		NET_IF_CONNECTION_MAXIMUM = 4,
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal enum NET_IF_DIRECTION_TYPE : int
	{
		NET_IF_DIRECTION_SENDRECEIVE = 0,
		NET_IF_DIRECTION_SENDONLY = 1,
		NET_IF_DIRECTION_RECEIVEONLY = 2,
		NET_IF_DIRECTION_MAXIMUM = 3,
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal enum NET_IF_MEDIA_CONNECT_STATE : int
	{
		MediaConnectStateUnknown = 0,
		MediaConnectStateConnected = 1,
		MediaConnectStateDisconnected = 2,
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal enum TUNNEL_TYPE : int
	{
		TUNNEL_TYPE_NONE = 0,
		TUNNEL_TYPE_OTHER = 1,
		TUNNEL_TYPE_DIRECT = 2,
		TUNNEL_TYPE_6TO4 = 11,
		TUNNEL_TYPE_ISATAP = 13,
		TUNNEL_TYPE_TEREDO = 14,
		TUNNEL_TYPE_IPHTTPS = 15,
	}
}
