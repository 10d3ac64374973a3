// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// the Windows.Win32.System.Com / System.Variant types that the first commit's COM structs name, hand-written in its
// style. Nothing in Evlebex calls through them; they keep their real layouts and values.

#pragma warning disable CS0169, CS0649 // lpVtbl is only ever read through a pointer from native code

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Runtime.InteropServices;

namespace Windows.Win32.System.Com
{
    /// <summary>The ITypeInfo COM interface (only carried by pointer here).</summary>
    [Guid("00020401-0000-0000-C000-000000000046")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct ITypeInfo : IComIID
    {
        private unsafe void** lpVtbl;

        internal static readonly Guid IID_Guid = new Guid(0x00020401, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);

        static ref readonly Guid IComIID.Guid => ref IID_Guid;
    }

    /// <summary>The attributes of a type library.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct TLIBATTR
    {
        internal Guid guid;
        internal uint lcid;
        internal SYSKIND syskind;
        internal ushort wMajorVerNum;
        internal ushort wMinorVerNum;
        internal LIBFLAGS wLibFlags;
    }

    /// <summary>The target operating system platform of a type library.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum SYSKIND
    {
        SYS_WIN16 = 0,
        SYS_WIN32 = 1,
        SYS_MAC = 2,
        SYS_WIN64 = 3,
    }

    /// <summary>Flags of a type library.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum LIBFLAGS : ushort
    {
        LIBFLAG_FRESTRICTED = 1,
        LIBFLAG_FCONTROL = 2,
        LIBFLAG_FHIDDEN = 4,
        LIBFLAG_FHASDISKIMAGE = 8,
    }

    /// <summary>The kind of a type description.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum TYPEKIND
    {
        TKIND_ENUM = 0,
        TKIND_RECORD = 1,
        TKIND_MODULE = 2,
        TKIND_INTERFACE = 3,
        TKIND_DISPATCH = 4,
        TKIND_COCLASS = 5,
        TKIND_ALIAS = 6,
        TKIND_UNION = 7,
        TKIND_MAX = 8,
    }

    /// <summary>What ITypeComp::Bind found.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum DESCKIND
    {
        DESCKIND_NONE = 0,
        DESCKIND_FUNCDESC = 1,
        DESCKIND_VARDESC = 2,
        DESCKIND_TYPECOMP = 3,
        DESCKIND_IMPLICITAPPOBJ = 4,
        DESCKIND_MAX = 5,
    }

    /// <summary>A pointer to a FUNCDESC, a VARDESC or an ITypeComp.</summary>
    [StructLayout(LayoutKind.Explicit)]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct BINDPTR
    {
        [FieldOffset(0)]
        internal void* lpfuncdesc;

        [FieldOffset(0)]
        internal void* lpvardesc;

        [FieldOffset(0)]
        internal ITypeComp* lptcomp;
    }

    /// <summary>The type of a variable, a function return or a parameter.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal unsafe partial struct TYPEDESC
    {
        internal _Anonymous_e__Union Anonymous;
        internal ushort vt;

        [StructLayout(LayoutKind.Explicit)]
        [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
        internal partial struct _Anonymous_e__Union
        {
            [FieldOffset(0)]
            internal TYPEDESC* lptdesc;

            [FieldOffset(0)]
            internal global::Windows.Win32.System.Ole.ARRAYDESC* lpadesc;

            [FieldOffset(0)]
            internal uint hreftype;
        }
    }

    /// <summary>The bounds of one dimension of a safe array.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct SAFEARRAYBOUND
    {
        internal uint cElements;
        internal int lLbound;
    }

    /// <summary>The features of a safe array.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum ADVANCED_FEATURE_FLAGS : ushort
    {
        FADF_AUTO = 0x0001,
        FADF_STATIC = 0x0002,
        FADF_EMBEDDED = 0x0004,
        FADF_FIXEDSIZE = 0x0010,
        FADF_RECORD = 0x0020,
        FADF_HAVEIID = 0x0040,
        FADF_HAVEVARTYPE = 0x0080,
        FADF_BSTR = 0x0100,
        FADF_UNKNOWN = 0x0200,
        FADF_DISPATCH = 0x0400,
        FADF_VARIANT = 0x0800,
        FADF_RESERVED = 0xF008,
    }

    /// <summary>Where CoCreateInstance may run the object.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum CLSCTX : uint
    {
        CLSCTX_INPROC_SERVER = 0x1,
        CLSCTX_INPROC_HANDLER = 0x2,
        CLSCTX_LOCAL_SERVER = 0x4,
        CLSCTX_REMOTE_SERVER = 0x10,
        CLSCTX_ALL = 0x17,
    }

    /// <summary>The concurrency model of a thread that joins COM.</summary>
    [Flags]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal enum COINIT
    {
        COINIT_MULTITHREADED = 0x0,
        COINIT_APARTMENTTHREADED = 0x2,
        COINIT_DISABLE_OLE1DDE = 0x4,
        COINIT_SPEED_OVER_MEMORY = 0x8,
    }
}

namespace Windows.Win32.System.Variant
{
    /// <summary>A tagged union of the automation types (24 bytes on x64, 16 on x86).</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct VARIANT
    {
        internal ushort vt;
        internal ushort wReserved1;
        internal ushort wReserved2;
        internal ushort wReserved3;
        internal nint data1;
        internal nint data2;
    }
}
