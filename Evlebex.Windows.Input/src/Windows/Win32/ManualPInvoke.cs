using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace Windows.Win32
{
    internal struct __byte_96
    {
        /// <summary>
        /// Gets the length of the span.
        /// </summary>
        private const int SpanLength = 96;
        internal ValueBuffer Value;
        /// <summary>
        /// Gets the length of this inline array.
        /// </summary>
        internal readonly int Length => SpanLength;

        [UnscopedRef]
        internal Span<byte> AsSpan() => MemoryMarshal.CreateSpan(ref this.Value.FixedElementField, SpanLength);

        [UnscopedRef]
        internal readonly ReadOnlySpan<byte> AsReadOnlySpan() => MemoryMarshal.CreateReadOnlySpan(in Unsafe.AsRef(in Value.FixedElementField), SpanLength);

        /// <summary>
        /// Compares the values of two ReadOnlySpan{T} instances using element-specific equality comparer.
        /// </summary>
        /// <param name="value">The ReadOnlySpan{T} instance to compare.</param>
        /// <returns>True if the two ReadOnlySpan{T} instances are equal; otherwise, false.</returns>
        internal readonly bool Equals(ReadOnlySpan<byte> value) => AsReadOnlySpan().SequenceEqual(value);

        public static implicit operator __byte_96(ReadOnlySpan<byte> value)
        {
            __byte_96 result;
            Unsafe.SkipInit(out result);
            value.CopyTo(result.AsSpan());
            var remainder = result.AsSpan().Slice(value.Length, SpanLength - value.Length);
            remainder.Clear();
            return result;
        }

        [StructLayout(LayoutKind.Sequential, Size = SpanLength)]
        [UnsafeValueType]
        public struct ValueBuffer
        {
            public byte FixedElementField;
        }
    }

    internal struct __byte_128
    {
        /// <summary>
        /// Gets the length of the span.
        /// </summary>
        private const int SpanLength = 128;
        internal ValueBuffer Value;
        /// <summary>
        /// Gets the length of this inline array.
        /// </summary>
        internal readonly int Length => SpanLength;

        [UnscopedRef]
        internal Span<byte> AsSpan() => MemoryMarshal.CreateSpan(ref this.Value.FixedElementField, SpanLength);

        [UnscopedRef]
        internal readonly ReadOnlySpan<byte> AsReadOnlySpan() => MemoryMarshal.CreateReadOnlySpan(in Unsafe.AsRef(in Value.FixedElementField), SpanLength);

        /// <summary>
        /// Compares the values of two ReadOnlySpan{T} instances using element-specific equality comparer.
        /// </summary>
        /// <param name="value">The ReadOnlySpan{T} instance to compare.</param>
        /// <returns>True if the two ReadOnlySpan{T} instances are equal; otherwise, false.</returns>
        internal readonly bool Equals(ReadOnlySpan<byte> value) => AsReadOnlySpan().SequenceEqual(value);

        public static implicit operator __byte_128(ReadOnlySpan<byte> value)
        {
            __byte_128 result;
            Unsafe.SkipInit(out result);
            value.CopyTo(result.AsSpan());
            var remainder = result.AsSpan().Slice(value.Length, SpanLength - value.Length);
            remainder.Clear();
            return result;
        }

        [StructLayout(LayoutKind.Sequential, Size = SpanLength)]
        [UnsafeValueType]
        public struct ValueBuffer
        {
            public byte FixedElementField;
        }
    }

    internal struct __byte_2
    {
        /// <summary>
        /// Gets the length of the span.
        /// </summary>
        private const int SpanLength = 2;
        internal ValueBuffer Value;
        /// <summary>
        /// Gets the length of this inline array.
        /// </summary>
        internal readonly int Length => SpanLength;

        [UnscopedRef]
        internal Span<byte> AsSpan() => MemoryMarshal.CreateSpan(ref this.Value.FixedElementField, SpanLength);

        [UnscopedRef]
        internal readonly ReadOnlySpan<byte> AsReadOnlySpan() => MemoryMarshal.CreateReadOnlySpan(in Unsafe.AsRef(in Value.FixedElementField), SpanLength);

        /// <summary>
        /// Compares the values of two ReadOnlySpan{T} instances using element-specific equality comparer.
        /// </summary>
        /// <param name="value">The ReadOnlySpan{T} instance to compare.</param>
        /// <returns>True if the two ReadOnlySpan{T} instances are equal; otherwise, false.</returns>
        internal readonly bool Equals(ReadOnlySpan<byte> value) => AsReadOnlySpan().SequenceEqual(value);

        public static implicit operator __byte_2(ReadOnlySpan<byte> value)
        {
            __byte_2 result;
            Unsafe.SkipInit(out result);
            value.CopyTo(result.AsSpan());
            var remainder = result.AsSpan().Slice(value.Length, SpanLength - value.Length);
            remainder.Clear();
            return result;
        }

        [StructLayout(LayoutKind.Sequential, Size = SpanLength)]
        [UnsafeValueType]
        public struct ValueBuffer
        {
            public byte FixedElementField;
        }
    }

    internal struct __byte_1
    {
        /// <summary>
        /// Gets the length of the span.
        /// </summary>
        private const int SpanLength = 1;
        internal ValueBuffer Value;
        /// <summary>
        /// Gets the length of this inline array.
        /// </summary>
        internal readonly int Length => SpanLength;

        [UnscopedRef]
        internal Span<byte> AsSpan() => MemoryMarshal.CreateSpan(ref this.Value.FixedElementField, SpanLength);

        [UnscopedRef]
        internal readonly ReadOnlySpan<byte> AsReadOnlySpan() => MemoryMarshal.CreateReadOnlySpan(in Unsafe.AsRef(in Value.FixedElementField), SpanLength);

        /// <summary>
        /// Compares the values of two ReadOnlySpan{T} instances using element-specific equality comparer.
        /// </summary>
        /// <param name="value">The ReadOnlySpan{T} instance to compare.</param>
        /// <returns>True if the two ReadOnlySpan{T} instances are equal; otherwise, false.</returns>
        internal readonly bool Equals(ReadOnlySpan<byte> value) => AsReadOnlySpan().SequenceEqual(value);

        public static implicit operator __byte_1(ReadOnlySpan<byte> value)
        {
            __byte_1 result;
            Unsafe.SkipInit(out result);
            value.CopyTo(result.AsSpan());
            var remainder = result.AsSpan().Slice(value.Length, SpanLength - value.Length);
            remainder.Clear();
            return result;
        }

        [StructLayout(LayoutKind.Sequential, Size = SpanLength)]
        [UnsafeValueType]
        public struct ValueBuffer
        {
            public byte FixedElementField;
        }
    }

    internal struct __byte_8
    {
        /// <summary>
        /// Gets the length of the span.
        /// </summary>
        private const int SpanLength = 8;
        internal ValueBuffer Value;
        /// <summary>
        /// Gets the length of this inline array.
        /// </summary>
        internal readonly int Length => SpanLength;

        [UnscopedRef]
        internal Span<byte> AsSpan() => MemoryMarshal.CreateSpan(ref this.Value.FixedElementField, SpanLength);

        [UnscopedRef]
        internal readonly ReadOnlySpan<byte> AsReadOnlySpan() => MemoryMarshal.CreateReadOnlySpan(in Unsafe.AsRef(in Value.FixedElementField), SpanLength);

        /// <summary>
        /// Compares the values of two ReadOnlySpan{T} instances using element-specific equality comparer.
        /// </summary>
        /// <param name="value">The ReadOnlySpan{T} instance to compare.</param>
        /// <returns>True if the two ReadOnlySpan{T} instances are equal; otherwise, false.</returns>
        internal readonly bool Equals(ReadOnlySpan<byte> value) => AsReadOnlySpan().SequenceEqual(value);

        public static implicit operator __byte_8(ReadOnlySpan<byte> value)
        {
            __byte_8 result;
            Unsafe.SkipInit(out result);
            value.CopyTo(result.AsSpan());
            var remainder = result.AsSpan().Slice(value.Length, SpanLength - value.Length);
            remainder.Clear();
            return result;
        }

        [StructLayout(LayoutKind.Sequential, Size = SpanLength)]
        [UnsafeValueType]
        public struct ValueBuffer
        {
            public byte FixedElementField;
        }
    }

    internal struct __byte_16
    {
        /// <summary>
        /// Gets the length of the span.
        /// </summary>
        private const int SpanLength = 16;
        internal ValueBuffer Value;
        /// <summary>
        /// Gets the length of this inline array.
        /// </summary>
        internal readonly int Length => SpanLength;

        [UnscopedRef]
        internal Span<byte> AsSpan() => MemoryMarshal.CreateSpan(ref this.Value.FixedElementField, SpanLength);

        [UnscopedRef]
        internal readonly ReadOnlySpan<byte> AsReadOnlySpan() => MemoryMarshal.CreateReadOnlySpan(in Unsafe.AsRef(in Value.FixedElementField), SpanLength);

        /// <summary>
        /// Compares the values of two ReadOnlySpan{T} instances using element-specific equality comparer.
        /// </summary>
        /// <param name="value">The ReadOnlySpan{T} instance to compare.</param>
        /// <returns>True if the two ReadOnlySpan{T} instances are equal; otherwise, false.</returns>
        internal readonly bool Equals(ReadOnlySpan<byte> value) => AsReadOnlySpan().SequenceEqual(value);

        public static implicit operator __byte_16(ReadOnlySpan<byte> value)
        {
            __byte_16 result;
            Unsafe.SkipInit(out result);
            value.CopyTo(result.AsSpan());
            var remainder = result.AsSpan().Slice(value.Length, SpanLength - value.Length);
            remainder.Clear();
            return result;
        }

        [StructLayout(LayoutKind.Sequential, Size = SpanLength)]
        [UnsafeValueType]
        public struct ValueBuffer
        {
            public byte FixedElementField;
        }
    }

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal static class InlineArrayIndexerExtensions
    {
        internal static ReadOnlySpan<char> SliceAtNull(this ReadOnlySpan<char> value)
        {
            var index = value.IndexOf('\0');
            return index < 0 ? value : value.Slice(0, index);
        }
    }
}

namespace Windows.Win32
{
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Property)]
    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal sealed class NativeOwnershipAttribute(string releaseMethod, bool isLease = false) : Attribute { }

    [GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
    internal class FreeLibrarySafeHandle : SafeHandle
    {
        internal FreeLibrarySafeHandle()
            : base(INVALID_HANDLE_VALUE, true)
        {
        }

        internal FreeLibrarySafeHandle(nint preexistingHandle, bool ownsHandle = true)
            : base(INVALID_HANDLE_VALUE, ownsHandle) => SetHandle(preexistingHandle);

        public override bool IsInvalid => handle.ToInt64() == 0;

        [NativeOwnership("FreeLibrary", false)]
        internal unsafe HMODULE DangerousValue => (HMODULE)(void*)DangerousGetHandle();

        /// <summary>
        /// Acquires a lease on the safe handle. When the scope is disposed, the lease is released.
        /// </summary>
        /// <returns>The scope within which the lease is held.</returns>
        /// <exception cref="ObjectDisposedException">Thrown when the handle has already been released.</exception>
        internal LeaseScope Lease() => new LeaseScope(this);

        protected override unsafe bool ReleaseHandle()
            => PInvoke.FreeLibrary((HMODULE)(void*)handle);

        private static readonly nint INVALID_HANDLE_VALUE = new IntPtr(0L);

        [NativeOwnership("FreeLibrary", true)]
        internal ref struct LeaseScope
        {
            private FreeLibrarySafeHandle? owner;

            internal LeaseScope(FreeLibrarySafeHandle owner)
            {
                this.owner = null;
                bool addRef = false;
                try
                {
                    owner.DangerousAddRef(ref addRef);
                    this.owner = owner;
                }
                catch
                {
                    if (addRef)
                    {
                        owner.DangerousRelease();
                    }

                    throw;
                }
            }

            [NativeOwnership("FreeLibrary", false)]
            public readonly HMODULE Value => this.owner is { } owner ? owner.DangerousValue : throw new ObjectDisposedException(nameof(LeaseScope));

            public void Dispose()
            {
                FreeLibrarySafeHandle? owner = this.owner;
                this.owner = null;
                owner?.DangerousRelease();
            }
        }
    }

    internal unsafe interface IVTable<TComInterface, TVTable> : IVTable
        where TComInterface : unmanaged, IVTable<TComInterface, TVTable>
        where TVTable : unmanaged
    {
        private protected static abstract void PopulateVTable(TVTable* vtable);
    }
}
