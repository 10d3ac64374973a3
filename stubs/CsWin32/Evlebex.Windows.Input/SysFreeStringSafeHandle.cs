// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served):
// SysFreeStringSafeHandle and Windows.Win32.Foundation.BSTR, hand-written in its style.

using global::System;
using global::System.CodeDom.Compiler;
using global::System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32
{
    /// <summary>Owns a BSTR and frees it with SysFreeString.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal class SysFreeStringSafeHandle : SafeHandle
    {
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(0L);

        internal SysFreeStringSafeHandle()
            : base(INVALID_HANDLE_VALUE, true)
        {
        }

        internal SysFreeStringSafeHandle(IntPtr preexistingHandle, bool ownsHandle = true)
            : base(INVALID_HANDLE_VALUE, ownsHandle)
        {
            SetHandle(preexistingHandle);
        }

        public override bool IsInvalid => handle.ToInt64() == 0L;

        protected override unsafe bool ReleaseHandle()
        {
            PInvoke.SysFreeString((BSTR)(char*)handle);
            return true;
        }
    }
}

namespace Windows.Win32.Foundation
{
    /// <summary>A length-prefixed COM string.</summary>
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal readonly unsafe partial struct BSTR : IEquatable<BSTR>
    {
        internal readonly char* Value;

        internal BSTR(char* value) => Value = value;

        public static implicit operator char*(BSTR value) => value.Value;

        public static explicit operator BSTR(char* value) => new BSTR(value);

        public bool Equals(BSTR other) => Value == other.Value;

        public override bool Equals(object? obj) => obj is BSTR other && Equals(other);

        public override int GetHashCode() => unchecked((int)Value);

        /// <summary>Gets the length in characters, read from the prefix.</summary>
        internal int Length => Value is null ? 0 : checked((int)(*(((uint*)Value) - 1) / sizeof(char)));

        public override string? ToString() => Value != null ? new string(Value, 0, Length) : null;
    }
}
