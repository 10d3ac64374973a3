/*
 * Mirrors the native IP Helper MIB_IF_ROW2 interface row so native calls can fill it: identifiers,
 * names, hardware addresses, media and status enums, link speeds, then traffic counters. The
 * layout is positional, so field order, types and sizes must match the native struct exactly.
 * Inserting, removing or reordering a field shifts every later offset, and the native side would
 * then write values into the wrong members. The nested flags type packs eight booleans into one
 * byte and exposes each one as a property.
 */
namespace Windows.Win32.NetworkManagement.IpHelper
{
    /// <summary>
    /// A plain value type with no constructor or logic; a default instance is all zeros, so an
    /// unfilled row reads as index 0, with every counter zero and every flag false.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal struct MIB_IF_ROW2
    {
        internal global::Windows.Win32.NetworkManagement.Ndis.NET_LUID_LH InterfaceLuid;
        internal uint InterfaceIndex;
        internal global::System.Guid InterfaceGuid;
        internal __char_257 Alias;
        internal __char_257 Description;
        /// <summary>
        /// Only the first PhysicalAddressLength bytes of PhysicalAddress and
        /// PermanentPhysicalAddress are meaningful; for a 6-byte Ethernet MAC the length is 6 and
        /// the bytes after it are to be ignored.
        /// </summary>
        internal uint PhysicalAddressLength;
        internal __byte_32 PhysicalAddress;
        internal __byte_32 PermanentPhysicalAddress;
        internal uint Mtu;
        internal uint Type;
        internal global::Windows.Win32.NetworkManagement.Ndis.TUNNEL_TYPE TunnelType;
        internal global::Windows.Win32.NetworkManagement.Ndis.NDIS_MEDIUM MediaType;
        internal global::Windows.Win32.NetworkManagement.Ndis.NDIS_PHYSICAL_MEDIUM PhysicalMediumType;
        internal global::Windows.Win32.NetworkManagement.Ndis.NET_IF_ACCESS_TYPE AccessType;
        internal global::Windows.Win32.NetworkManagement.Ndis.NET_IF_DIRECTION_TYPE DirectionType;
        /// <summary>
        /// One byte holding eight flags, placed exactly where the native bitfield sits; read it
        /// through the nested type's properties rather than as a number.
        /// </summary>
        internal MIB_IF_ROW2._InterfaceAndOperStatusFlags_e__Struct InterfaceAndOperStatusFlags;
        internal global::Windows.Win32.NetworkManagement.Ndis.IF_OPER_STATUS OperStatus;
        internal global::Windows.Win32.NetworkManagement.Ndis.NET_IF_ADMIN_STATUS AdminStatus;
        internal global::Windows.Win32.NetworkManagement.Ndis.NET_IF_MEDIA_CONNECT_STATE MediaConnectState;
        internal global::System.Guid NetworkGuid;
        internal global::Windows.Win32.NetworkManagement.Ndis.NET_IF_CONNECTION_TYPE ConnectionType;
        /// <summary>
        /// Link speeds are in bits per second, so a 1 Gbit/s link reads 1,000,000,000 here; they
        /// are 64-bit so speeds above about 4.29 Gbit/s still fit.
        /// </summary>
        internal ulong TransmitLinkSpeed;
        internal ulong ReceiveLinkSpeed;
        /// <summary>
        /// Traffic counters are cumulative totals; to get a rate, sample the row twice and divide
        /// the difference by the interval, e.g. InOctets rising by 5,000,000 over 2 s gives
        /// 2,500,000 bytes/s.
        /// </summary>
        internal ulong InOctets;
        internal ulong InUcastPkts;
        internal ulong InNUcastPkts;
        internal ulong InDiscards;
        internal ulong InErrors;
        internal ulong InUnknownProtos;
        internal ulong InUcastOctets;
        internal ulong InMulticastOctets;
        internal ulong InBroadcastOctets;
        internal ulong OutOctets;
        internal ulong OutUcastPkts;
        internal ulong OutNUcastPkts;
        internal ulong OutDiscards;
        internal ulong OutErrors;
        internal ulong OutUcastOctets;
        internal ulong OutMulticastOctets;
        internal ulong OutBroadcastOctets;
        internal ulong OutQLen;

        /// <summary>
        /// Wraps the native eight-bit flag field; it holds a single byte and nothing else, so it
        /// stays one byte wide as the outer layout requires.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
        internal struct _InterfaceAndOperStatusFlags_e__Struct
        {
            /// <summary>
            /// Bit 0 is HardwareInterface, and each following property takes the next bit up to bit
            /// 7, EndPointInterface; the masks run 1, 2, 4 … 128.
            /// </summary>
            internal byte _bitfield;
            /// <summary>
            /// Getters test one mask and setters change only that bit. With _bitfield at 0x05
            /// (HardwareInterface and ConnectorPresent), setting ConnectorPresent false computes 5
            /// &amp; ~4 = 1 and leaves HardwareInterface set. The byte cast is needed because the
            /// bit operations produce an int.
            /// </summary>
            internal bool HardwareInterface { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] readonly get => (this._bitfield & 1) != 0; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] set => this._bitfield = (byte)(value ? this._bitfield | 1 : this._bitfield & ~1); }
            internal bool FilterInterface { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] readonly get => (this._bitfield & 2) != 0; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] set => this._bitfield = (byte)(value ? this._bitfield | 2 : this._bitfield & ~2); }
            internal bool ConnectorPresent { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] readonly get => (this._bitfield & 4) != 0; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] set => this._bitfield = (byte)(value ? this._bitfield | 4 : this._bitfield & ~4); }
            internal bool NotAuthenticated { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] readonly get => (this._bitfield & 8) != 0; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] set => this._bitfield = (byte)(value ? this._bitfield | 8 : this._bitfield & ~8); }
            internal bool NotMediaConnected { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] readonly get => (this._bitfield & 16) != 0; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] set => this._bitfield = (byte)(value ? this._bitfield | 16 : this._bitfield & ~16); }
            internal bool Paused { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] readonly get => (this._bitfield & 32) != 0; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] set => this._bitfield = (byte)(value ? this._bitfield | 32 : this._bitfield & ~32); }
            internal bool LowPower { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] readonly get => (this._bitfield & 64) != 0; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] set => this._bitfield = (byte)(value ? this._bitfield | 64 : this._bitfield & ~64); }
            /// <summary>
            /// The top bit, mask 128, is the last one the byte can hold, so this byte has no spare
            /// bit for another flag.
            /// </summary>
            internal bool EndPointInterface { [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] readonly get => (this._bitfield & 128) != 0; [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)] set => this._bitfield = (byte)(value ? this._bitfield | 128 : this._bitfield & ~128); }
        }
    }
}
