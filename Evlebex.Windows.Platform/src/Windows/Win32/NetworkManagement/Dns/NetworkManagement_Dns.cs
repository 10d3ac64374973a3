using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static System.Runtime.CompilerServices.RuntimeHelpers;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace Windows.Win32.NetworkManagement.Dns
{
	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal partial struct DNS_SOA_DATAA
	{
		internal PSTR pNamePrimaryServer;
		internal PSTR pNameAdministrator;
		internal uint dwSerialNo;
		internal uint dwRefresh;
		internal uint dwRetry;
		internal uint dwExpire;
		internal uint dwDefaultTtl;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal partial struct DNS_SOA_DATAW
	{
		internal PWSTR pNamePrimaryServer;
		internal PWSTR pNameAdministrator;
		internal uint dwSerialNo;
		internal uint dwRefresh;
		internal uint dwRetry;
		internal uint dwExpire;
		internal uint dwDefaultTtl;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal partial struct DNS_SRV_DATAA
	{
		internal PSTR pNameTarget;
		internal ushort wPriority;
		internal ushort wWeight;
		internal ushort wPort;
		internal ushort Pad;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal partial struct DNS_SRV_DATAW
	{
		internal PWSTR pNameTarget;
		internal ushort wPriority;
		internal ushort wWeight;
		internal ushort wPort;
		internal ushort Pad;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct DNS_SVCB_DATA
	{
		internal ushort wSvcPriority;
		internal PSTR pszTargetName;
		internal ushort cSvcParams;
		internal DNS_SVCB_PARAM* pSvcParams;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct DNS_SVCB_PARAM
	{
		internal ushort wSvcParamKey;
		internal _Anonymous_e__Union Anonymous;

		[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
		[StructLayout(LayoutKind.Explicit)]
		internal unsafe partial struct _Anonymous_e__Union
		{
			[FieldOffset(0)]
			internal DNS_SVCB_PARAM_IPV4* pIpv4Hints;

			[FieldOffset(0)]
			internal DNS_SVCB_PARAM_IPV6* pIpv6Hints;

			[FieldOffset(0)]
			internal DNS_SVCB_PARAM_MANDATORY* pMandatory;

			[FieldOffset(0)]
			internal DNS_SVCB_PARAM_ALPN* pAlpn;

			[FieldOffset(0)]
			internal ushort wPort;

			[FieldOffset(0)]
			internal DNS_SVCB_PARAM_UNKNOWN* pUnknown;

			[FieldOffset(0)]
			internal PSTR pszDohPath;

			[FieldOffset(0)]
			internal void* pReserved;
		}
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct DNS_SVCB_PARAM_ALPN_ID
	{
		internal byte cBytes;
		internal byte* pbId;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct DNS_TKEY_DATAA
	{
		internal PSTR pNameAlgorithm;
		internal byte* pAlgorithmPacket;
		internal byte* pKey;
		internal byte* pOtherData;
		internal uint dwCreateTime;
		internal uint dwExpireTime;
		internal ushort wMode;
		internal ushort wError;
		internal ushort wKeyLength;
		internal ushort wOtherLength;
		internal byte cAlgNameLength;
		internal BOOL bPacketPointers;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct DNS_TKEY_DATAW
	{
		internal PWSTR pNameAlgorithm;
		internal byte* pAlgorithmPacket;
		internal byte* pKey;
		internal byte* pOtherData;
		internal uint dwCreateTime;
		internal uint dwExpireTime;
		internal ushort wMode;
		internal ushort wError;
		internal ushort wKeyLength;
		internal ushort wOtherLength;
		internal byte cAlgNameLength;
		internal BOOL bPacketPointers;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct DNS_TSIG_DATAA
	{
		internal PSTR pNameAlgorithm;
		internal byte* pAlgorithmPacket;
		internal byte* pSignature;
		internal byte* pOtherData;
		internal long i64CreateTime;
		internal ushort wFudgeTime;
		internal ushort wOriginalXid;
		internal ushort wError;
		internal ushort wSigLength;
		internal ushort wOtherLength;
		internal byte cAlgNameLength;
		internal BOOL bPacketPointers;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal unsafe partial struct DNS_TSIG_DATAW
	{
		internal PWSTR pNameAlgorithm;
		internal byte* pAlgorithmPacket;
		internal byte* pSignature;
		internal byte* pOtherData;
		internal long i64CreateTime;
		internal ushort wFudgeTime;
		internal ushort wOriginalXid;
		internal ushort wError;
		internal ushort wSigLength;
		internal ushort wOtherLength;
		internal byte cAlgNameLength;
		internal BOOL bPacketPointers;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal partial struct DNS_WINSR_DATAA
	{
		internal uint dwMappingFlag;
		internal uint dwLookupTimeout;
		internal uint dwCacheTimeout;
		internal PSTR pNameResultDomain;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal partial struct DNS_WINSR_DATAW
	{
		internal uint dwMappingFlag;
		internal uint dwLookupTimeout;
		internal uint dwCacheTimeout;
		internal PWSTR pNameResultDomain;
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	[StructLayout(LayoutKind.Explicit)]
	internal partial struct IP6_ADDRESS
	{
		[FieldOffset(0)]
		internal __ulong_2 IP6Qword;

		[FieldOffset(0)]
		internal __uint_4 IP6Dword;

		[FieldOffset(0)]
		internal __ushort_8 IP6Word;

		[FieldOffset(0)]
		internal __byte_16 IP6Byte;
	}
}
