// Generated from Windows metadata. Do not edit.
#pragma warning disable CS0108
namespace Windows.Win32.NetworkManagement.Ndis;

[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct NET_LUID_LH
{
	[global::System.Runtime.InteropServices.FieldOffset(0)]
	internal ulong Value;
	[global::System.Runtime.InteropServices.FieldOffset(0)]
	internal _Info_e__Struct Info;
	[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal partial struct _Info_e__Struct
	{
		internal ulong _bitfield;
		internal uint Reserved { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] readonly get => (uint)(_bitfield & 0xFFFFFFu); [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] set => _bitfield = (_bitfield & ~0xFFFFFFuL) | (value & 0xFFFFFFu); }
		internal uint NetLuidIndex { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] readonly get => (uint)((_bitfield >> 24) & 0xFFFFFFu); [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] set => _bitfield = (_bitfield & ~0xFFFFFF000000uL) | ((value & 0xFFFFFFuL) << 24); }
		internal ushort IfType { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] readonly get => (ushort)(_bitfield >> 48); [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] set => _bitfield = (_bitfield & ~0xFFFF000000000000uL) | ((value & 0xFFFFuL) << 48); }
	}
}
