/*
 * Describes DNS record payloads that end in a run of elements whose count is known only at run
 * time, plus one packed flag word. Each payload struct places a VariableLengthInlineArray last and
 * pairs it with a static SizeOf. SizeOf turns an element count into the byte count for one whole
 * record, for use when allocating or measuring it. SizeOf never reads the struct's own count or
 * length fields, so the caller keeps those in step with the count it passed. The A and W pairs
 * keep the same field order and differ only in holding narrow PSTR or wide PWSTR name pointers,
 * while DNS_RECORD_FLAGS packs five fields into one uint behind masking properties.
 */
namespace Windows.Win32.NetworkManagement.Dns
{
    /// <include file='DNS_DHCID_DATA.xml' path='doc/member[@name="DNS_DHCID_DATA"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_DHCID_DATA
    {
        /// <summary>
        /// Number of bytes meant to follow in DHCID. SizeOf takes its count as an argument and does
        /// not read this field, so whoever fills the record keeps the two equal.
        /// </summary>
        internal uint dwByteCount;

        /// <summary>
        /// Kept as the last field because SizeOf adds the room for extra elements after the end of
        /// sizeof(DNS_DHCID_DATA). A field placed after it would overlap every element past the
        /// first.
        /// </summary>
        internal VariableLengthInlineArray<byte> DHCID;

        /// <summary>
        /// Computes the bytes for a record with count trailing bytes. It treats the first element
        /// as already inside sizeof of the struct and adds one byte per further element, so
        /// SizeOf(5) is sizeof(DNS_DHCID_DATA) + 4. Counts 0 and 1 both return the bare sizeof, and
        /// a negative count throws ArgumentOutOfRangeException.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_DHCID_DATA);

            // Only counts of two or more add bytes, which is why 0 and 1 give the same size.
            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_DS_DATA.xml' path='doc/member[@name="DNS_DS_DATA"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_DS_DATA
    {
        internal ushort wKeyTag;

        internal byte chAlgorithm;

        internal byte chDigestType;

        /// <summary>
        /// Length of Digest in bytes; like the other length fields here, SizeOf does not read it.
        /// </summary>
        internal ushort wDigestLength;

        internal ushort wPad;

        /// <summary>
        /// Trailing digest bytes, kept last for the same reason as DHCID.
        /// </summary>
        internal VariableLengthInlineArray<byte> Digest;

        /// <summary>
        /// Adds one byte per element beyond the first, so a 32-byte digest sizes to
        /// sizeof(DNS_DS_DATA) + 31.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_DS_DATA);

            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_KEY_DATA.xml' path='doc/member[@name="DNS_KEY_DATA"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_KEY_DATA
    {
        internal ushort wFlags;

        internal byte chProtocol;

        internal byte chAlgorithm;

        /// <summary>
        /// Length of Key in bytes, kept in step with the count given to SizeOf.
        /// </summary>
        internal ushort wKeyLength;

        internal ushort wPad;

        internal VariableLengthInlineArray<byte> Key;

        /// <summary>
        /// Byte elements, so for n of at least 1, SizeOf(n) is sizeof(DNS_KEY_DATA) + n - 1.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_KEY_DATA);

            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_NSEC3PARAM_DATA.xml' path='doc/member[@name="DNS_NSEC3PARAM_DATA"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_NSEC3PARAM_DATA
    {
        internal byte chAlgorithm;

        internal byte bFlags;

        internal ushort wIterations;

        /// <summary>
        /// A byte, so a salt length stored here ranges from 0 to 255. SizeOf accepts larger counts
        /// without checking them against this field.
        /// </summary>
        internal byte bSaltLength;

        internal __byte_3 bPad;

        internal VariableLengthInlineArray<byte> pbSalt;

        /// <summary>
        /// Sizes pbSalt at one byte per element past the first.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_NSEC3PARAM_DATA);

            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_NSEC3_DATA.xml' path='doc/member[@name="DNS_NSEC3_DATA"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_NSEC3_DATA
    {
        internal byte chAlgorithm;

        internal byte bFlags;

        internal ushort wIterations;

        internal byte bSaltLength;

        internal byte bHashLength;

        internal ushort wTypeBitMapsLength;

        /// <summary>
        /// Three length fields precede this single byte array, and SizeOf sees only the one count
        /// it is given. A caller sizing the record therefore passes the total number of bytes it
        /// will place here.
        /// </summary>
        internal VariableLengthInlineArray<byte> chData;

        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_NSEC3_DATA);

            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_NSEC_DATAA.xml' path='doc/member[@name="DNS_NSEC_DATAA"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_NSEC_DATAA
    {
        /// <summary>
        /// The name text lives in separate memory reached through this pointer; SizeOf counts only
        /// the pointer, not the string.
        /// </summary>
        internal global::Windows.Win32.Foundation.PSTR pNextDomainName;

        /// <summary>
        /// Byte count for TypeBitMaps, set by the caller to match the count given to SizeOf.
        /// </summary>
        internal ushort wTypeBitMapsLength;

        internal ushort wPad;

        internal VariableLengthInlineArray<byte> TypeBitMaps;

        /// <summary>
        /// Uses the same byte-per-element rule; SizeOf(1) and SizeOf(0) both equal
        /// sizeof(DNS_NSEC_DATAA).
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_NSEC_DATAA);

            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_NSEC_DATAW.xml' path='doc/member[@name="DNS_NSEC_DATAW"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_NSEC_DATAW
    {
        /// <summary>
        /// Wide-string counterpart of DNS_NSEC_DATAA.pNextDomainName; its text likewise lies
        /// outside the sized block.
        /// </summary>
        internal global::Windows.Win32.Foundation.PWSTR pNextDomainName;

        internal ushort wTypeBitMapsLength;

        internal ushort wPad;

        internal VariableLengthInlineArray<byte> TypeBitMaps;

        /// <summary>
        /// Sized exactly as in DNS_NSEC_DATAA.SizeOf, but from this struct's own sizeof.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_NSEC_DATAW);

            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_NULL_DATA.xml' path='doc/member[@name="DNS_NULL_DATA"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_NULL_DATA
    {
        /// <summary>
        /// Byte count for Data, not consulted by SizeOf.
        /// </summary>
        internal uint dwByteCount;

        internal VariableLengthInlineArray<byte> Data;

        /// <summary>
        /// Raw bytes, adding one byte per element past the first.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_NULL_DATA);

            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_NXT_DATAA.xml' path='doc/member[@name="DNS_NXT_DATAA"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_NXT_DATAA
    {
        internal global::Windows.Win32.Foundation.PSTR pNameNext;

        internal ushort wNumTypes;

        /// <summary>
        /// ushort elements, so each extra element costs two bytes.
        /// </summary>
        internal VariableLengthInlineArray<ushort> wTypes;

        /// <summary>
        /// Multiplies the extra elements by two, the size of a ushort, so SizeOf(4) is
        /// sizeof(DNS_NXT_DATAA) + 6. The product is computed in a checked context, so a count
        /// above 1073741824 throws OverflowException instead of wrapping to a small or negative
        /// size.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_NXT_DATAA);

            if (count > 1)
            {
                size += checked((count - 1) * 2);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_NXT_DATAW.xml' path='doc/member[@name="DNS_NXT_DATAW"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_NXT_DATAW
    {
        internal global::Windows.Win32.Foundation.PWSTR pNameNext;

        internal ushort wNumTypes;

        internal VariableLengthInlineArray<ushort> wTypes;

        /// <summary>
        /// Uses the same two-bytes-per-extra-element rule as DNS_NXT_DATAA.SizeOf.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_NXT_DATAW);

            if (count > 1)
            {
                size += checked((count - 1) * 2);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_OPT_DATA.xml' path='doc/member[@name="DNS_OPT_DATA"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_OPT_DATA
    {
        /// <summary>
        /// Byte count for Data; as a ushort it holds at most 65535.
        /// </summary>
        internal ushort wDataLength;

        internal ushort wPad;

        internal VariableLengthInlineArray<byte> Data;

        /// <summary>
        /// Byte elements; for n of at least 2, SizeOf(n) adds n - 1 to the struct size.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_OPT_DATA);

            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_RECORD_FLAGS.xml' path='doc/member[@name="DNS_RECORD_FLAGS"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct DNS_RECORD_FLAGS
    {
        /// <summary>
        /// Bit layout, low bit first: Section in bits 0–1, Delete in bit 2, CharSet in bits 3–4,
        /// Unused in bits 5–7 and Reserved in bits 8–31. Each setter clears only its own bits
        /// before writing, so assigning one field leaves the others intact.
        /// </summary>
        internal uint _bitfield;

        /// <summary>
        /// <para><c>Section</c> Record's original section of record.</para>
        /// </summary>
        internal byte Section
        {
            // Masks the low two bits, so the result is 0 to 3.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            readonly get => (byte)(_bitfield & 0x3);

            // Drops any bits above the field's width before storing, so assigning 5 (binary 101)
            // silently stores 1.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set => _bitfield = (_bitfield & ~0x3u) | ((value & 0x3u) << 0);
        }

        /// <summary>
        /// <para><c>Delete</c> Record's status.</para>
        /// </summary>
        internal bool Delete
        {
            // Tests bit 2, mask 0x4.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            readonly get => (_bitfield & 0x4) != 0;

            // Sets or clears bit 2 alone.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set => _bitfield = value ? (_bitfield | 0x4u) : (_bitfield & ~0x4u);
        }

        /// <summary>
        /// <para><c>CharSet</c> Character set of record.</para>
        /// </summary>
        internal byte CharSet
        {
            // Shifts bits 3–4 down, so a word of 0x18 reads as 3.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            readonly get => (byte)((_bitfield >> 3) & 0x3);

            // Clears bits 3–4, then ORs in the value masked to two bits and shifted up three.
            // Assigning 2 to a zero word gives 0x10.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set => _bitfield = (_bitfield & ~(0x3u << 3)) | ((value & 0x3u) << 3);
        }

        internal byte Unused
        {
            // Three bits wide, so values run from 0 to 7.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            readonly get => (byte)((_bitfield >> 5) & 0x7);

            // Masks the value to three bits, so assigning 9 stores 1.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set => _bitfield = (_bitfield & ~(0x7u << 5)) | ((value & 0x7u) << 5);
        }

        internal uint Reserved
        {
            // Returns the top 24 bits, a value from 0 to 0xFFFFFF.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            readonly get => (_bitfield >> 8) & 0xffffff;

            // Values above 0xFFFFFF lose their high bits, so assigning 0x1000001 stores 1.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
            set => _bitfield = (_bitfield & ~(0xffffffu << 8)) | ((value & 0xffffffu) << 8);
        }
    }

    /// <include file='DNS_SIG_DATAA.xml' path='doc/member[@name="DNS_SIG_DATAA"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_SIG_DATAA
    {
        internal ushort wTypeCovered;

        internal byte chAlgorithm;

        internal byte chLabelCount;

        internal uint dwOriginalTtl;

        internal uint dwExpiration;

        internal uint dwTimeSigned;

        internal ushort wKeyTag;

        /// <summary>
        /// Byte length of Signature, which SizeOf does not read.
        /// </summary>
        internal ushort wSignatureLength;

        /// <summary>
        /// A pointer field placed before the trailing array. The signer name it points to lies
        /// outside the block SizeOf measures.
        /// </summary>
        internal global::Windows.Win32.Foundation.PSTR pNameSigner;

        internal VariableLengthInlineArray<byte> Signature;

        /// <summary>
        /// Adds one byte per signature element past the first.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_SIG_DATAA);

            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_SIG_DATAW.xml' path='doc/member[@name="DNS_SIG_DATAW"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_SIG_DATAW
    {
        internal ushort wTypeCovered;

        internal byte chAlgorithm;

        internal byte chLabelCount;

        internal uint dwOriginalTtl;

        internal uint dwExpiration;

        internal uint dwTimeSigned;

        internal ushort wKeyTag;

        internal ushort wSignatureLength;

        /// <summary>
        /// Wide-string counterpart of the narrow signer pointer in DNS_SIG_DATAA.
        /// </summary>
        internal global::Windows.Win32.Foundation.PWSTR pNameSigner;

        internal VariableLengthInlineArray<byte> Signature;

        /// <summary>
        /// Follows the same rule as DNS_SIG_DATAA.SizeOf, based on this struct's sizeof.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_SIG_DATAW);

            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_SVCB_PARAM_ALPN.xml' path='doc/member[@name="DNS_SVCB_PARAM_ALPN"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_SVCB_PARAM_ALPN
    {
        /// <summary>
        /// Element count for rgIds, not read by SizeOf.
        /// </summary>
        internal ushort cIds;

        internal VariableLengthInlineArray<DNS_SVCB_PARAM_ALPN_ID> rgIds;

        /// <summary>
        /// Multiplies the extra elements by sizeof(DNS_SVCB_PARAM_ALPN_ID), so the result follows
        /// that struct's layout. The product is checked and throws OverflowException on overflow.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_SVCB_PARAM_ALPN);

            if (count > 1)
            {
                size += checked((count - 1) * sizeof(DNS_SVCB_PARAM_ALPN_ID));
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_SVCB_PARAM_IPV4.xml' path='doc/member[@name="DNS_SVCB_PARAM_IPV4"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_SVCB_PARAM_IPV4
    {
        internal ushort cIps;

        /// <summary>
        /// uint elements, four bytes each.
        /// </summary>
        internal VariableLengthInlineArray<uint> rgIps;

        /// <summary>
        /// SizeOf(3) is sizeof(DNS_SVCB_PARAM_IPV4) + 8, for two extra elements at four bytes each.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_SVCB_PARAM_IPV4);

            if (count > 1)
            {
                size += checked((count - 1) * 4);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_SVCB_PARAM_IPV6.xml' path='doc/member[@name="DNS_SVCB_PARAM_IPV6"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_SVCB_PARAM_IPV6
    {
        internal ushort cIps;

        internal VariableLengthInlineArray<IP6_ADDRESS> rgIps;

        /// <summary>
        /// Scales by sizeof(IP6_ADDRESS) per extra element, with the product checked for overflow.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_SVCB_PARAM_IPV6);

            if (count > 1)
            {
                size += checked((count - 1) * sizeof(IP6_ADDRESS));
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_SVCB_PARAM_MANDATORY.xml' path='doc/member[@name="DNS_SVCB_PARAM_MANDATORY"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_SVCB_PARAM_MANDATORY
    {
        internal ushort cMandatoryKeys;

        internal VariableLengthInlineArray<ushort> rgwMandatoryKeys;

        /// <summary>
        /// Adds two bytes per mandatory key beyond the first.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_SVCB_PARAM_MANDATORY);

            if (count > 1)
            {
                size += checked((count - 1) * 2);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_SVCB_PARAM_UNKNOWN.xml' path='doc/member[@name="DNS_SVCB_PARAM_UNKNOWN"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_SVCB_PARAM_UNKNOWN
    {
        /// <summary>
        /// Byte count for pbSvcParamValue, kept in step by the caller.
        /// </summary>
        internal ushort cBytes;

        internal VariableLengthInlineArray<byte> pbSvcParamValue;

        /// <summary>
        /// Byte elements, adding one byte per element past the first.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_SVCB_PARAM_UNKNOWN);

            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_TLSA_DATA.xml' path='doc/member[@name="DNS_TLSA_DATA"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_TLSA_DATA
    {
        internal byte bCertUsage;

        internal byte bSelector;

        internal byte bMatchingType;

        /// <summary>
        /// A ushort, so the association data length ranges from 0 to 65535.
        /// </summary>
        internal ushort bCertificateAssociationDataLength;

        internal __byte_3 bPad;

        internal VariableLengthInlineArray<byte> bCertificateAssociationData;

        /// <summary>
        /// Byte elements; SizeOf(0) still returns the full struct size.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_TLSA_DATA);

            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_TXT_DATAA.xml' path='doc/member[@name="DNS_TXT_DATAA"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_TXT_DATAA
    {
        internal uint dwStringCount;

        /// <summary>
        /// Each element is a string pointer. The strings themselves are separate memory and are not
        /// counted by SizeOf.
        /// </summary>
        internal VariableLengthInlineArray<global::Windows.Win32.Foundation.PSTR> pStringArray;

        /// <summary>
        /// Scales by sizeof(PSTR), so the bytes per extra string follow the pointer size of the
        /// running process.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_TXT_DATAA);

            if (count > 1)
            {
                size += checked((count - 1) * sizeof(global::Windows.Win32.Foundation.PSTR));
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_TXT_DATAW.xml' path='doc/member[@name="DNS_TXT_DATAW"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_TXT_DATAW
    {
        internal uint dwStringCount;

        internal VariableLengthInlineArray<global::Windows.Win32.Foundation.PWSTR> pStringArray;

        /// <summary>
        /// Same as DNS_TXT_DATAA.SizeOf, but scaled by sizeof(PWSTR).
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_TXT_DATAW);

            if (count > 1)
            {
                size += checked((count - 1) * sizeof(global::Windows.Win32.Foundation.PWSTR));
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }

    /// <include file='DNS_UNKNOWN_DATA.xml' path='doc/member[@name="DNS_UNKNOWN_DATA"]/*' />
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct DNS_UNKNOWN_DATA
    {
        /// <summary>
        /// Byte count for bData.
        /// </summary>
        internal uint dwByteCount;

        internal VariableLengthInlineArray<byte> bData;

        /// <summary>
        /// Byte elements, adding one byte per element past the first.
        /// </summary>
        internal static int SizeOf(int count)
        {
            int size = sizeof(DNS_UNKNOWN_DATA);

            if (count > 1)
            {
                size += checked(count - 1);
            }
            else if (count < 0) throw new global::System.ArgumentOutOfRangeException();

            return size;
        }
    }
}
