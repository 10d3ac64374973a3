using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.UI.TextServices;

namespace Windows.Win32.Foundation
{
    [DebuggerDisplay("{Value}")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal readonly struct VARIANT_BOOL : IEquatable<VARIANT_BOOL>
    {
        internal static readonly VARIANT_BOOL VARIANT_TRUE = (VARIANT_BOOL)(-1);
        internal static readonly VARIANT_BOOL VARIANT_FALSE = (VARIANT_BOOL)0;
        internal readonly short Value;

        internal VARIANT_BOOL(short value)
        {
            Value = value;
        }

        internal VARIANT_BOOL(bool value)
        {
            Value = (short)(value ? VARIANT_TRUE : VARIANT_FALSE);
        }

        public static implicit operator short(VARIANT_BOOL value)
        {
            return value.Value;
        }

        public static implicit operator bool(VARIANT_BOOL value)
        {
            return value != VARIANT_FALSE;
        }

        public static explicit operator VARIANT_BOOL(short value)
        {
            return new VARIANT_BOOL(value);
        }

        public static implicit operator VARIANT_BOOL(bool value)
        {
            return value ? VARIANT_TRUE : VARIANT_FALSE;
        }

        public static bool operator ==(VARIANT_BOOL left, VARIANT_BOOL right)
        {
            return left.Value == right.Value;
        }

        public static bool operator !=(VARIANT_BOOL left, VARIANT_BOOL right)
        {
            return !(left == right);
        }

        public bool Equals(VARIANT_BOOL other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object? obj)
        {
            return obj is VARIANT_BOOL value && Equals(value);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return $"0x{Value:x}";
        }
    }

    [DebuggerDisplay("{DebuggerDisplay}")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal readonly struct PCSTR : IEquatable<PCSTR>
    {
        internal readonly unsafe byte* Value;

        internal unsafe PCSTR(byte* value)
        {
            Value = value;
        }

        public static unsafe implicit operator byte*(PCSTR value)
        {
            return value.Value;
        }

        public static unsafe explicit operator PCSTR(byte* value)
        {
            return new PCSTR(value);
        }

        public bool Equals(PCSTR other)
        {
            unsafe
            {
                return Value == other.Value;
            }
        }

        public override bool Equals(object? obj)
        {
            return obj is PCSTR value && Equals(value);
        }

        public override int GetHashCode()
        {
            unsafe
            {
                return (int)Value;
            }
        }

        internal int Length
        {
            get
            {
                unsafe
                {
                    //
                    // Handle NULL pointers by simply returning Zero as length.
                    // This is to prevent AccessViolations from being thrown.
                    //
                    if (Value == null)
                    {
                        return 0;
                    }

                    byte* pb = Value;
                    while (*pb != 0)
                    {
                        pb++;
                    }

                    return checked((int)(pb - Value));
                }
            }
        }

        public override string? ToString()
        {
            unsafe
            {
                return (Value != null) ? new string((sbyte*)Value, 0, Length, global::System.Text.Encoding.Default) : null;
            }
        }

        internal ReadOnlySpan<byte> AsSpan()
        {
            unsafe
            {
                return (Value != null) ? new ReadOnlySpan<byte>(Value, Length) : default(ReadOnlySpan<byte>);
            }
        }

        private string? DebuggerDisplay => ToString();
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal readonly struct PSTR : IEquatable<PSTR>
    {
        internal readonly unsafe byte* Value;

        internal unsafe PSTR(byte* value)
        {
            Value = value;
        }

        internal unsafe PSTR(nint value)
            : this((byte*)value)
        {
        }

        public static unsafe implicit operator byte*(PSTR value)
        {
            return value.Value;
        }

        public static unsafe implicit operator PSTR(byte* value)
        {
            return new PSTR(value);
        }

        public static unsafe bool operator ==(PSTR left, PSTR right)
        {
            return left.Value == right.Value;
        }

        public static bool operator !=(PSTR left, PSTR right)
        {
            return !(left == right);
        }

        public bool Equals(PSTR other)
        {
            unsafe
            {
                return Value == other.Value;
            }
        }

        public override bool Equals(object? obj)
        {
            return obj is PSTR value && Equals(value);
        }

        public override int GetHashCode()
        {
            unsafe
            {
                return (int)Value;
            }
        }

        public override unsafe string? ToString()
        {
            return new PCSTR(Value).ToString();
        }

        public static implicit operator PCSTR(PSTR value)
        {
            unsafe
            {
                return new PCSTR(value.Value);
            }
        }

        internal unsafe int Length => new PCSTR(Value).Length;

        internal Span<byte> AsSpan()
        {
            unsafe
            {
                return (Value != null) ? new Span<byte>(Value, Length) : default(Span<byte>);
            }
        }

        private string? DebuggerDisplay => ToString();
    }

    [DebuggerDisplay("{DebuggerDisplay}")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal readonly struct PCWSTR : IEquatable<PCWSTR>
    {
        internal readonly unsafe char* Value;

        internal unsafe PCWSTR(char* value)
        {
            Value = value;
        }

        public static unsafe explicit operator char*(PCWSTR value)
        {
            return value.Value;
        }

        public static unsafe implicit operator PCWSTR(char* value)
        {
            return new PCWSTR(value);
        }

        public bool Equals(PCWSTR other)
        {
            unsafe
            {
                return Value == other.Value;
            }
        }

        public override bool Equals(object? obj)
        {
            return obj is PCWSTR value && Equals(value);
        }

        public override int GetHashCode()
        {
            unsafe
            {
                return (int)Value;
            }
        }

        internal int Length
        {
            get
            {
                unsafe
                {
                    //
                    // Handle NULL pointers by simply returning Zero as length.
                    // This is to prevent AccessViolations from being thrown.
                    //
                    if (Value == null)
                    {
                        return 0;
                    }

                    char* pc = Value;
                    while (*pc != 0)
                    {
                        pc++;
                    }

                    return checked((int)(pc - Value));
                }
            }
        }

        public override string? ToString()
        {
            unsafe
            {
                return (Value != null) ? new string(Value) : null;
            }
        }

        internal ReadOnlySpan<char> AsSpan()
        {
            unsafe
            {
                return (Value != null) ? new ReadOnlySpan<char>(Value, Length) : default(ReadOnlySpan<char>);
            }
        }

        private string? DebuggerDisplay => ToString();
    }

    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal readonly struct PWSTR : IEquatable<PWSTR>
    {
        internal readonly unsafe char* Value;

        internal unsafe PWSTR(char* value)
        {
            Value = value;
        }

        internal unsafe PWSTR(nint value)
            : this((char*)value)
        {
        }

        public static unsafe implicit operator char*(PWSTR value)
        {
            return value.Value;
        }

        public static unsafe implicit operator PWSTR(char* value)
        {
            return new PWSTR(value);
        }

        public static unsafe bool operator ==(PWSTR left, PWSTR right)
        {
            return left.Value == right.Value;
        }

        public static bool operator !=(PWSTR left, PWSTR right)
        {
            return !(left == right);
        }

        public bool Equals(PWSTR other)
        {
            unsafe
            {
                return Value == other.Value;
            }
        }

        public override bool Equals(object? obj)
        {
            return obj is PWSTR value && Equals(value);
        }

        public override int GetHashCode()
        {
            unsafe
            {
                return (int)Value;
            }
        }

        public override unsafe string? ToString()
        {
            return new PCWSTR(Value).ToString();
        }

        public static implicit operator PCWSTR(PWSTR value)
        {
            unsafe
            {
                return new PCWSTR(value.Value);
            }
        }

        internal unsafe int Length => new PCWSTR(Value).Length;

        internal Span<char> AsSpan()
        {
            unsafe
            {
                return (Value != null) ? new Span<char>(Value, Length) : default(Span<char>);
            }
        }

        private string? DebuggerDisplay => ToString();
    }

    [DebuggerDisplay("{Value}")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal readonly struct NTSTATUS : IEquatable<NTSTATUS>
    {
        internal enum Severity
        {
            Success = 0,
            Informational = 1,
            Warning = 2,
            Error = 3
        }

        internal readonly int Value;

        internal NTSTATUS(int value)
        {
            Value = value;
        }

        public static implicit operator int(NTSTATUS value)
        {
            return value.Value;
        }

        public static explicit operator NTSTATUS(int value)
        {
            return new NTSTATUS(value);
        }

        public static implicit operator uint(NTSTATUS value)
        {
            return (uint)value.Value;
        }

        public static explicit operator NTSTATUS(uint value)
        {
            return new NTSTATUS((int)value);
        }

        public static bool operator ==(NTSTATUS left, NTSTATUS right)
        {
            return left.Value == right.Value;
        }

        public static bool operator !=(NTSTATUS left, NTSTATUS right)
        {
            return !(left == right);
        }

        public bool Equals(NTSTATUS other)
        {
            return Value == other.Value;
        }

        public override bool Equals(object? obj)
        {
            return obj is NTSTATUS value && Equals(value);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override string ToString()
        {
            return $"0x{Value:x}";
        }

        internal Severity SeverityCode => (Severity)((uint)(Value & -1073741824) >> 30);
    }
}

namespace Windows.Win32.UI.TextServices
{
    [Guid("71C6E74D-0F28-11D8-A82A-00065B84435C")]
    [SupportedOSPlatform("windows5.0")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct IEnumTfInputProcessorProfiles : IVTable<IEnumTfInputProcessorProfiles, IEnumTfInputProcessorProfiles.Vtbl>, IVTable, IComIID
    {
        [ComImport]
        [Guid("71C6E74D-0F28-11D8-A82A-00065B84435C")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [SupportedOSPlatform("windows5.0")]
        internal interface Interface
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            unsafe HRESULT Clone(IEnumTfInputProcessorProfiles** ppEnum);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            unsafe HRESULT Next(uint ulCount, TF_INPUTPROCESSORPROFILE* pProfile, uint* pcFetch);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            HRESULT Reset();

            [MethodImpl(MethodImplOptions.PreserveSig)]
            HRESULT Skip(uint ulCount);
        }

        internal struct Vtbl
        {
            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfInputProcessorProfiles*, Guid*, void**, HRESULT> QueryInterface_1;

            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfInputProcessorProfiles*, uint> AddRef_2;

            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfInputProcessorProfiles*, uint> Release_3;

            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfInputProcessorProfiles*, IEnumTfInputProcessorProfiles**, HRESULT> Clone_4;

            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfInputProcessorProfiles*, uint, TF_INPUTPROCESSORPROFILE*, uint*, HRESULT> Next_5;

            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfInputProcessorProfiles*, HRESULT> Reset_6;

            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfInputProcessorProfiles*, uint, HRESULT> Skip_7;
        }

        internal static readonly Guid IID_Guid = new Guid(1908860749u, (ushort)3880, (ushort)4568, 168, 42, 0, 6, 91, 132, 67, 92);

        private unsafe void** lpVtbl;

        internal unsafe HRESULT QueryInterface<T>(out T* ppvObject) where T : unmanaged
        {
            Guid guid = typeof(T).GUID;
            void* ptr;
            HRESULT result = QueryInterface(&guid, &ptr);
            ppvObject = (T*)ptr;
            return result;
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        private static unsafe HRESULT Clone(IEnumTfInputProcessorProfiles* pThis, IEnumTfInputProcessorProfiles** ppEnum)
        {
            try
            {
                HRESULT hr = ComHelpers.UnwrapCCW<IEnumTfInputProcessorProfiles, IEnumTfInputProcessorProfiles.Interface>(pThis, out var unwrappedObject);
                return hr.Failed ? hr : unwrappedObject.Clone(ppEnum);
            }
            catch (global::System.Exception ex)
            {
                return (HRESULT)ex.HResult;
            }
        }

        internal unsafe void Next(Span<TF_INPUTPROCESSORPROFILE> pProfile, out uint pcFetch)
        {
            fixed (uint* pcFetchLocal = &pcFetch)
            {
                fixed (TF_INPUTPROCESSORPROFILE* pProfileLocal = &pProfile.GetPinnableReference())
                {
                    Next((uint)pProfile.Length, pProfileLocal, pcFetchLocal);
                }
            }
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        private static unsafe HRESULT Next(IEnumTfInputProcessorProfiles* pThis, uint ulCount, TF_INPUTPROCESSORPROFILE* pProfile, uint* pcFetch)
        {
            try
            {
                HRESULT hr = ComHelpers.UnwrapCCW<IEnumTfInputProcessorProfiles, IEnumTfInputProcessorProfiles.Interface>(pThis, out var unwrappedObject);
                return hr.Failed ? hr : unwrappedObject.Next(ulCount, pProfile, pcFetch);
            }
            catch (global::System.Exception ex)
            {
                return (HRESULT)ex.HResult;
            }
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        private static unsafe HRESULT Reset(IEnumTfInputProcessorProfiles* pThis)
        {
            try
            {
                HRESULT hr = ComHelpers.UnwrapCCW<IEnumTfInputProcessorProfiles, IEnumTfInputProcessorProfiles.Interface>(pThis, out var unwrappedObject);
                return hr.Failed ? hr : unwrappedObject.Reset();
            }
            catch (global::System.Exception ex)
            {
                return (HRESULT)ex.HResult;
            }
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        private static unsafe HRESULT Skip(IEnumTfInputProcessorProfiles* pThis, uint ulCount)
        {
            try
            {
                HRESULT hr = ComHelpers.UnwrapCCW<IEnumTfInputProcessorProfiles, IEnumTfInputProcessorProfiles.Interface>(pThis, out var unwrappedObject);
                return hr.Failed ? hr : unwrappedObject.Skip(ulCount);
            }
            catch (global::System.Exception ex)
            {
                return (HRESULT)ex.HResult;
            }
        }
    }

    [Guid("3D61BF11-AC5F-42C8-A4CB-931BCC28C744")]
    [SupportedOSPlatform("windows5.0")]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal partial struct IEnumTfLanguageProfiles : IVTable<IEnumTfLanguageProfiles, IEnumTfLanguageProfiles.Vtbl>, IVTable, IComIID
    {
        [ComImport]
        [Guid("3D61BF11-AC5F-42C8-A4CB-931BCC28C744")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [SupportedOSPlatform("windows5.0")]
        internal interface Interface
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            unsafe HRESULT Clone(IEnumTfLanguageProfiles** ppEnum);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            unsafe HRESULT Next(uint ulCount, TF_LANGUAGEPROFILE* pProfile, uint* pcFetch);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            HRESULT Reset();

            [MethodImpl(MethodImplOptions.PreserveSig)]
            HRESULT Skip(uint ulCount);
        }

        internal struct Vtbl
        {
            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfLanguageProfiles*, Guid*, void**, HRESULT> QueryInterface_1;

            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfLanguageProfiles*, uint> AddRef_2;

            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfLanguageProfiles*, uint> Release_3;

            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfLanguageProfiles*, IEnumTfLanguageProfiles**, HRESULT> Clone_4;

            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfLanguageProfiles*, uint, TF_LANGUAGEPROFILE*, uint*, HRESULT> Next_5;

            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfLanguageProfiles*, HRESULT> Reset_6;

            internal unsafe delegate* unmanaged[Stdcall]<IEnumTfLanguageProfiles*, uint, HRESULT> Skip_7;
        }

        internal static readonly Guid IID_Guid = new Guid(1029816081u, (ushort)44127, (ushort)17096, 164, 203, 147, 27, 204, 40, 199, 68);

        private unsafe void** lpVtbl;

        internal unsafe HRESULT QueryInterface<T>(out T* ppvObject) where T : unmanaged
        {
            Guid guid = typeof(T).GUID;
            void* ptr;
            HRESULT result = QueryInterface(&guid, &ptr);
            ppvObject = (T*)ptr;
            return result;
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        private static unsafe HRESULT Clone(IEnumTfLanguageProfiles* pThis, IEnumTfLanguageProfiles** ppEnum)
        {
            try
            {
                HRESULT hr = ComHelpers.UnwrapCCW<IEnumTfLanguageProfiles, IEnumTfLanguageProfiles.Interface>(pThis, out var unwrappedObject);
                return hr.Failed ? hr : unwrappedObject.Clone(ppEnum);
            }
            catch (global::System.Exception ex)
            {
                return (HRESULT)ex.HResult;
            }
        }

        internal unsafe void Next(Span<TF_LANGUAGEPROFILE> pProfile, out uint pcFetch)
        {
            fixed (uint* pcFetchLocal = &pcFetch)
            {
                fixed (TF_LANGUAGEPROFILE* pProfileLocal = &pProfile.GetPinnableReference())
                {
                    Next((uint)pProfile.Length, pProfileLocal, pcFetchLocal);
                }
            }
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        private static unsafe HRESULT Next(IEnumTfLanguageProfiles* pThis, uint ulCount, TF_LANGUAGEPROFILE* pProfile, uint* pcFetch)
        {
            try
            {
                HRESULT hr = ComHelpers.UnwrapCCW<IEnumTfLanguageProfiles, IEnumTfLanguageProfiles.Interface>(pThis, out var unwrappedObject);
                return hr.Failed ? hr : unwrappedObject.Next(ulCount, pProfile, pcFetch);
            }
            catch (global::System.Exception ex)
            {
                return (HRESULT)ex.HResult;
            }
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        private static unsafe HRESULT Reset(IEnumTfLanguageProfiles* pThis)
        {
            try
            {
                HRESULT hr = ComHelpers.UnwrapCCW<IEnumTfLanguageProfiles, IEnumTfLanguageProfiles.Interface>(pThis, out var unwrappedObject);
                return hr.Failed ? hr : unwrappedObject.Reset();
            }
            catch (global::System.Exception ex)
            {
                return (HRESULT)ex.HResult;
            }
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
        private static unsafe HRESULT Skip(IEnumTfLanguageProfiles* pThis, uint ulCount)
        {
            try
            {
                HRESULT hr = ComHelpers.UnwrapCCW<IEnumTfLanguageProfiles, IEnumTfLanguageProfiles.Interface>(pThis, out var unwrappedObject);
                return hr.Failed ? hr : unwrappedObject.Skip(ulCount);
            }
            catch (global::System.Exception ex)
            {
                return (HRESULT)ex.HResult;
            }
        }
    }
}
