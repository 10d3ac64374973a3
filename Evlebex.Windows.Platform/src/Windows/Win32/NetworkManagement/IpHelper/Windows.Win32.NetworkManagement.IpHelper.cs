/*
 * Lays out an adapter-address record as a sequence of values and raw pointers, with two
 * explicit-layout unions overlaying part of its storage. Records link through Next, and further
 * pointers lead to addresses, prefixes, gateways and DNS suffixes. The struct holds only the
 * addresses of that memory and has no code that frees it. The first union gives Length and IfIndex
 * the size and alignment of a ulong; the second lets one 32-bit flag word be read whole as Flags
 * or bit by bit. Each bool property on the record forwards through Anonymous2.Anonymous, where it
 * maps to one bit of that shared word.
 */
namespace Windows.Win32.NetworkManagement.IpHelper
{
    /// <include file='IP_ADAPTER_ADDRESSES_LH.xml' path='doc/member[@name="IP_ADAPTER_ADDRESSES_LH"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct IP_ADAPTER_ADDRESSES_LH
    {
        /// <summary>
        /// Sits first in the record; Length and IfIndex overlay Alignment inside it.
        /// </summary>
        internal _Anonymous1_e__Union Anonymous1;

        /// <summary>
        /// Points to another record of the same type, letting records form a chain. The struct
        /// carries no count of them, and copying a record copies only this address.
        /// </summary>
        internal IP_ADAPTER_ADDRESSES_LH* Next;

        /// <summary>
        /// A narrow PSTR, unlike the wide PWSTR strings DnsSuffix, Description and FriendlyName
        /// below, so the two kinds of string need different decoding.
        /// </summary>
        internal global::Windows.Win32.Foundation.PSTR AdapterName;

        /// <summary>
        /// Each First pointer addresses memory outside the record. Reading through one is valid
        /// only while that memory is still allocated.
        /// </summary>
        internal IP_ADAPTER_UNICAST_ADDRESS_LH* FirstUnicastAddress;

        internal IP_ADAPTER_ANYCAST_ADDRESS_XP* FirstAnycastAddress;

        internal IP_ADAPTER_MULTICAST_ADDRESS_XP* FirstMulticastAddress;

        internal IP_ADAPTER_DNS_SERVER_ADDRESS_XP* FirstDnsServerAddress;

        internal global::Windows.Win32.Foundation.PWSTR DnsSuffix;

        internal global::Windows.Win32.Foundation.PWSTR Description;

        internal global::Windows.Win32.Foundation.PWSTR FriendlyName;

        /// <summary>
        /// PhysicalAddressLength is a separate field, and nothing in this struct ties it to the
        /// buffer. A reader therefore takes only that many leading bytes of PhysicalAddress.
        /// </summary>
        internal __byte_8 PhysicalAddress;

        internal uint PhysicalAddressLength;

        /// <summary>
        /// Flag word whose bits back DdnsEnabled through Ipv6ManagedAddressConfigurationSupported.
        /// </summary>
        internal _Anonymous2_e__Union Anonymous2;

        internal uint Mtu;

        internal uint IfType;

        internal global::Windows.Win32.NetworkManagement.Ndis.IF_OPER_STATUS OperStatus;

        internal uint Ipv6IfIndex;

        internal __uint_16 ZoneIndices;

        internal IP_ADAPTER_PREFIX_XP* FirstPrefix;

        internal ulong TransmitLinkSpeed;

        internal ulong ReceiveLinkSpeed;

        internal IP_ADAPTER_WINS_SERVER_ADDRESS_LH* FirstWinsServerAddress;

        internal IP_ADAPTER_GATEWAY_ADDRESS_LH* FirstGatewayAddress;

        internal uint Ipv4Metric;

        internal uint Ipv6Metric;

        internal global::Windows.Win32.NetworkManagement.Ndis.NET_LUID_LH Luid;

        internal global::Windows.Win32.Networking.WinSock.SOCKET_ADDRESS Dhcpv4Server;

        internal global::Windows.Win32.NetworkManagement.Ndis.NET_IF_COMPARTMENT_ID CompartmentId;

        internal global::System.Guid NetworkGuid;

        internal global::Windows.Win32.NetworkManagement.Ndis.NET_IF_CONNECTION_TYPE ConnectionType;

        internal global::Windows.Win32.NetworkManagement.Ndis.TUNNEL_TYPE TunnelType;

        internal global::Windows.Win32.Networking.WinSock.SOCKET_ADDRESS Dhcpv6Server;

        /// <summary>
        /// Paired with Dhcpv6ClientDuidLength in the same loose way as PhysicalAddress and its
        /// length.
        /// </summary>
        internal __byte_130 Dhcpv6ClientDuid;

        internal uint Dhcpv6ClientDuidLength;

        internal uint Dhcpv6Iaid;

        internal IP_ADAPTER_DNS_SUFFIX* FirstDnsSuffix;

        /// <summary>
        /// Forwards to bit 0 of Anonymous2. Because Anonymous2 and its Anonymous field are fields
        /// of this struct, the setter changes the record in place. On a copy held in a local, only
        /// the copy changes, not the memory it was read from.
        /// </summary>
        internal bool DdnsEnabled
        {
            // A readonly getter can run on a readonly instance without the runtime first making a
            // defensive copy.
            readonly get => Anonymous2.Anonymous.DdnsEnabled;

            set => Anonymous2.Anonymous.DdnsEnabled = value;
        }

        /// <summary>
        /// Bit 1 (0x2) of the flag word, forwarded the same way as DdnsEnabled.
        /// </summary>
        internal bool RegisterAdapterSuffix
        {
            readonly get => Anonymous2.Anonymous.RegisterAdapterSuffix;

            set => Anonymous2.Anonymous.RegisterAdapterSuffix = value;
        }

        /// <summary>
        /// Bit 2 (0x4) of the flag word.
        /// </summary>
        internal bool Dhcpv4Enabled
        {
            readonly get => Anonymous2.Anonymous.Dhcpv4Enabled;

            set => Anonymous2.Anonymous.Dhcpv4Enabled = value;
        }

        /// <summary>
        /// Bit 3 (0x8) of the flag word.
        /// </summary>
        internal bool ReceiveOnly
        {
            readonly get => Anonymous2.Anonymous.ReceiveOnly;

            set => Anonymous2.Anonymous.ReceiveOnly = value;
        }

        /// <summary>
        /// Bit 4 (0x10) of the flag word.
        /// </summary>
        internal bool NoMulticast
        {
            readonly get => Anonymous2.Anonymous.NoMulticast;

            set => Anonymous2.Anonymous.NoMulticast = value;
        }

        /// <summary>
        /// Bit 5 (0x20) of the flag word.
        /// </summary>
        internal bool Ipv6OtherStatefulConfig
        {
            readonly get => Anonymous2.Anonymous.Ipv6OtherStatefulConfig;

            set => Anonymous2.Anonymous.Ipv6OtherStatefulConfig = value;
        }

        /// <summary>
        /// Bit 6 (0x40) of the flag word.
        /// </summary>
        internal bool NetbiosOverTcpipEnabled
        {
            readonly get => Anonymous2.Anonymous.NetbiosOverTcpipEnabled;

            set => Anonymous2.Anonymous.NetbiosOverTcpipEnabled = value;
        }

        /// <summary>
        /// Bit 7 (0x80) of the flag word.
        /// </summary>
        internal bool Ipv4Enabled
        {
            readonly get => Anonymous2.Anonymous.Ipv4Enabled;

            set => Anonymous2.Anonymous.Ipv4Enabled = value;
        }

        /// <summary>
        /// Bit 8 (0x100) of the flag word.
        /// </summary>
        internal bool Ipv6Enabled
        {
            readonly get => Anonymous2.Anonymous.Ipv6Enabled;

            set => Anonymous2.Anonymous.Ipv6Enabled = value;
        }

        /// <summary>
        /// Bit 9 (0x200), the highest bit with an accessor.
        /// </summary>
        internal bool Ipv6ManagedAddressConfigurationSupported
        {
            readonly get => Anonymous2.Anonymous.Ipv6ManagedAddressConfigurationSupported;

            set => Anonymous2.Anonymous.Ipv6ManagedAddressConfigurationSupported = value;
        }

        /// <include file='IP_ADAPTER_ADDRESSES_LH.xml' path='doc/member[@name="IP_ADAPTER_ADDRESSES_LH._Anonymous2_e__Union"]/*' />
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
        internal partial struct _Anonymous2_e__Union
        {
            /// <summary>
            /// Flags and Anonymous both start at offset 0 and share the same four bytes, so writing
            /// Flags replaces every bit property at once. For example, Flags = 0x185 reads back
            /// with DdnsEnabled, Dhcpv4Enabled, Ipv4Enabled and Ipv6Enabled true and the other six
            /// false.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal uint Flags;

            /// <summary>
            /// Bit-level view of Flags; its _bitfield occupies the same storage.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal _Anonymous_e__Struct Anonymous;

            /// <summary>
            /// These forwarders repeat the record-level ones so code holding just the union can use
            /// the bit names. Each setter writes through the Anonymous field in place.
            /// </summary>
            internal bool DdnsEnabled
            {
                readonly get => Anonymous.DdnsEnabled;

                set => Anonymous.DdnsEnabled = value;
            }

            internal bool RegisterAdapterSuffix
            {
                readonly get => Anonymous.RegisterAdapterSuffix;

                set => Anonymous.RegisterAdapterSuffix = value;
            }

            internal bool Dhcpv4Enabled
            {
                readonly get => Anonymous.Dhcpv4Enabled;

                set => Anonymous.Dhcpv4Enabled = value;
            }

            internal bool ReceiveOnly
            {
                readonly get => Anonymous.ReceiveOnly;

                set => Anonymous.ReceiveOnly = value;
            }

            internal bool NoMulticast
            {
                readonly get => Anonymous.NoMulticast;

                set => Anonymous.NoMulticast = value;
            }

            internal bool Ipv6OtherStatefulConfig
            {
                readonly get => Anonymous.Ipv6OtherStatefulConfig;

                set => Anonymous.Ipv6OtherStatefulConfig = value;
            }

            internal bool NetbiosOverTcpipEnabled
            {
                readonly get => Anonymous.NetbiosOverTcpipEnabled;

                set => Anonymous.NetbiosOverTcpipEnabled = value;
            }

            internal bool Ipv4Enabled
            {
                readonly get => Anonymous.Ipv4Enabled;

                set => Anonymous.Ipv4Enabled = value;
            }

            internal bool Ipv6Enabled
            {
                readonly get => Anonymous.Ipv6Enabled;

                set => Anonymous.Ipv6Enabled = value;
            }

            internal bool Ipv6ManagedAddressConfigurationSupported
            {
                readonly get => Anonymous.Ipv6ManagedAddressConfigurationSupported;

                set => Anonymous.Ipv6ManagedAddressConfigurationSupported = value;
            }

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
            internal partial struct _Anonymous_e__Struct
            {
                /// <summary>
                /// Bits from lowest: 0 DdnsEnabled, 1 RegisterAdapterSuffix, 2 Dhcpv4Enabled, 3
                /// ReceiveOnly, 4 NoMulticast, 5 Ipv6OtherStatefulConfig, 6
                /// NetbiosOverTcpipEnabled, 7 Ipv4Enabled, 8 Ipv6Enabled, 9
                /// Ipv6ManagedAddressConfigurationSupported. Bits 10–31 have no accessor, and every
                /// setter leaves them as they were.
                /// </summary>
                internal uint _bitfield;

                /// <summary>
                /// <para><c>DdnsEnabled</c> A Boolean value that indicates whether Dynamic DNS is enabled on this adapter.</para>
                /// </summary>
                internal bool DdnsEnabled
                {
                    // Any nonzero result of the mask counts as true, so only bit 0 decides the
                    // value.
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    readonly get => (_bitfield & 0x1) != 0;

                    // ORs the mask in for true and ANDs with its complement for false, touching no
                    // other bit. On 0x184, setting true gives 0x185 and setting false returns
                    // 0x184.
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    set => _bitfield = value ? (_bitfield | 0x1u) : (_bitfield & ~0x1u);
                }

                /// <summary>
                /// <para><c>RegisterAdapterSuffix</c> A Boolean value that indicates whether the suffix of this adapter is registered in DNS.</para>
                /// </summary>
                internal bool RegisterAdapterSuffix
                {
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    readonly get => (_bitfield & 0x2) != 0;

                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    set => _bitfield = value ? (_bitfield | 0x2u) : (_bitfield & ~0x2u);
                }

                /// <summary>
                /// <para><c>Dhcpv4Enabled</c> A Boolean value that indicates whether DHCP is enabled on this adapter.</para>
                /// </summary>
                internal bool Dhcpv4Enabled
                {
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    readonly get => (_bitfield & 0x4) != 0;

                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    set => _bitfield = value ? (_bitfield | 0x4u) : (_bitfield & ~0x4u);
                }

                /// <summary>
                /// <para><c>ReceiveOnly</c> A Boolean value that indicates whether the adapter is marked as receive-only.</para>
                /// </summary>
                internal bool ReceiveOnly
                {
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    readonly get => (_bitfield & 0x8) != 0;

                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    set => _bitfield = value ? (_bitfield | 0x8u) : (_bitfield & ~0x8u);
                }

                /// <summary>
                /// <para><c>NoMulticast</c> A Boolean value that indicates whether the adapter does not process multicast traffic.</para>
                /// </summary>
                internal bool NoMulticast
                {
                    // Tests bit 4. The property reads true when the bit is set, so the name's
                    // negative sense is carried by the bit itself and is not inverted here.
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    readonly get => (_bitfield & 0x10) != 0;

                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    set => _bitfield = value ? (_bitfield | 0x10u) : (_bitfield & ~0x10u);
                }

                /// <summary>
                /// <para><c>Ipv6OtherStatefulConfig</c> A Boolean value that indicates whether the adapter is enabled for other stateful configuration for IPv6.</para>
                /// </summary>
                internal bool Ipv6OtherStatefulConfig
                {
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    readonly get => (_bitfield & 0x20) != 0;

                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    set => _bitfield = value ? (_bitfield | 0x20u) : (_bitfield & ~0x20u);
                }

                /// <summary>
                /// <para><c>NetbiosOverTcpipEnabled</c> A Boolean value that indicates whether NetBIOS is enabled over TCP/IP for this adapter.</para>
                /// </summary>
                internal bool NetbiosOverTcpipEnabled
                {
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    readonly get => (_bitfield & 0x40) != 0;

                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    set => _bitfield = value ? (_bitfield | 0x40u) : (_bitfield & ~0x40u);
                }

                /// <summary>
                /// <para><c>Ipv4Enabled</c> A Boolean value that indicates whether IPv4 protocol is enabled on the adapter.</para>
                /// </summary>
                internal bool Ipv4Enabled
                {
                    // Bit 7 (0x80). Ipv4Enabled and Ipv6Enabled are independent bits, so both can
                    // read true at once.
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    readonly get => (_bitfield & 0x80) != 0;

                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    set => _bitfield = value ? (_bitfield | 0x80u) : (_bitfield & ~0x80u);
                }

                /// <summary>
                /// <para><c>Ipv6Enabled</c> A Boolean value that indicates whether IPv6 protocol is enabled on the adapter.</para>
                /// </summary>
                internal bool Ipv6Enabled
                {
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    readonly get => (_bitfield & 0x100) != 0;

                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    set => _bitfield = value ? (_bitfield | 0x100u) : (_bitfield & ~0x100u);
                }

                /// <summary>
                /// <para><c>Ipv6ManagedAddressConfigurationSupported</c> A Boolean value that indicates whether the adapter is enabled for IPv6 managed address configuration.</para>
                /// </summary>
                internal bool Ipv6ManagedAddressConfigurationSupported
                {
                    // Bit 9, mask 0x200; setting it on a zero word gives 0x200.
                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    readonly get => (_bitfield & 0x200) != 0;

                    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
                    set => _bitfield = value ? (_bitfield | 0x200u) : (_bitfield & ~0x200u);
                }
            }
        }

        /// <include file='IP_ADAPTER_ADDRESSES_LH.xml' path='doc/member[@name="IP_ADAPTER_ADDRESSES_LH._Anonymous1_e__Union"]/*' />
        [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Explicit)]
        [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
        internal partial struct _Anonymous1_e__Union
        {
            /// <summary>
            /// Alignment and the inner struct both start at offset 0, so the union is eight bytes
            /// and takes a ulong's alignment. Writing Alignment overwrites Length and IfIndex
            /// together.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal ulong Alignment;

            /// <summary>
            /// Two uints laid out in sequence, filling the same eight bytes as Alignment.
            /// </summary>
            [global::System.Runtime.InteropServices.FieldOffset(0)]
            internal _Anonymous_e__Struct Anonymous;

            [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
            internal partial struct _Anonymous_e__Struct
            {
                /// <summary>
                /// On a little-endian machine, Length is the low 32 bits of Alignment and IfIndex
                /// the high 32. For example, Alignment = 0x0000000700000048 reads as Length 0x48
                /// and IfIndex 7.
                /// </summary>
                internal uint Length;

                internal uint IfIndex;
            }
        }
    }
}
