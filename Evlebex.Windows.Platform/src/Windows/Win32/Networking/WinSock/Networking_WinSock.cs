using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static System.Runtime.CompilerServices.RuntimeHelpers;
using Windows.Win32;

namespace Windows.Win32.Networking.WinSock
{
	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal enum ADDRESS_FAMILY : ushort
	{
		AF_INET = 2,
		AF_INET6 = 23,
		AF_UNSPEC = 0,
	}

	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal partial struct IN6_ADDR
	{
		internal _u_e__Union u;

		[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
		[StructLayout(LayoutKind.Explicit)]
		internal partial struct _u_e__Union
		{
			[FieldOffset(0)]
			internal __byte_16 Byte;

			[FieldOffset(0)]
			internal __ushort_8 Word;
		}
	}
}
