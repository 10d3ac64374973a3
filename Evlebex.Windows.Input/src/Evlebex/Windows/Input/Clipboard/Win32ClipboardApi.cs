/*
 * Implements IClipboardApi with Win32 calls made for one owner window. Reads copy clipboard memory
 * or metafile bits into managed arrays and give null for anything over the byte limit. Writes
 * create Windows objects that pass to the clipboard on success and are freed here on failure.
 * TryOpen must succeed before the other calls, and Close follows.
 */
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.System.Memory;

namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// The clipboard through Win32.
/// </summary>
internal sealed class Win32ClipboardApi : IClipboardApi
{
    /// <summary>Sized to hold the widest format name Windows returns.</summary>
    private const int FormatNameCapacity = 256;

    /// <summary>CF_ENHMETAFILE, which is held as a metafile rather than as memory.</summary>
    private const uint EnhancedMetafileFormat = 14;

    private readonly IntPtr _owner;

    public Win32ClipboardApi(nint owner)
    {
        _owner = owner;
    }

    public uint SequenceNumber => PInvoke.GetClipboardSequenceNumber();

    public bool TryOpen() => PInvoke.OpenClipboard(new HWND(_owner));

    public void Close() => PInvoke.CloseClipboard();

    public IReadOnlyList<uint> EnumerateFormats()
    {
        List<uint> formats = new List<uint>();
        // Enumeration chains from the previous format, starting at 0, and returns 0 at the end or
        // on error, so an error just ends the list.
        uint format = PInvoke.EnumClipboardFormats(0);
        while (format != 0)
        {
            formats.Add(format);
            format = PInvoke.EnumClipboardFormats(format);
        }

        return formats;
    }

    public unsafe string? GetFormatName(uint format)
    {
        Span<char> name = stackalloc char[FormatNameCapacity];
        fixed (char* pointer = &name.GetPinnableReference())
        {
            int length = PInvoke.GetClipboardFormatName(format, pointer, name.Length);
            // A length of zero or less, as for predefined formats that have no registered name,
            // becomes null.
            return length <= 0 ? null : new string(pointer, 0, length);
        }
    }

    public unsafe uint RegisterFormat(string name)
    {
        fixed (char* pointer = name)
        {
            return PInvoke.RegisterClipboardFormat(pointer);
        }
    }

    public unsafe byte[]? ReadGlobal(uint format, long maxBytes)
    {
        HANDLE handle = PInvoke.GetClipboardData(format);
        if (handle.IsNull)
        {
            return null;
        }

        HGLOBAL memory = (HGLOBAL)handle.Value;
        nuint size = PInvoke.GlobalSize(memory);
        // Oversized data gives null, the same as a missing format. LimitOf caps the limit at
        // Array.MaxLength, so the int cast below cannot overflow.
        if (size > LimitOf(maxBytes))
        {
            return null;
        }

        void* pointer = PInvoke.GlobalLock(memory);
        if (pointer == null)
        {
            return null;
        }

        try
        {
            return new ReadOnlySpan<byte>(pointer, (int)size).ToArray();
        }
        finally
        {
            // The memory still belongs to the clipboard, so it is only unlocked, never freed,
            // here.
            PInvoke.GlobalUnlock(memory);
        }
    }

    public unsafe byte[]? ReadEnhancedMetafile(long maxBytes)
    {
        HANDLE handle = PInvoke.GetClipboardData(EnhancedMetafileFormat);
        if (handle.IsNull)
        {
            return null;
        }

        HENHMETAFILE meta = (HENHMETAFILE)handle.Value;
        // The first call uses a null buffer to learn the size. The second fills an array of
        // exactly that size, and a short copy gives null.
        uint size = PInvoke.GetEnhMetaFileBits(meta, 0, null);
        if (size == 0 || size > LimitOf(maxBytes))
        {
            return null;
        }

        byte[] bits = new byte[(int)size];
        fixed (byte* pointer = bits)
        {
            uint copied = PInvoke.GetEnhMetaFileBits(meta, size, pointer);
            return copied == size ? bits : null;
        }
    }

    public bool Empty() => PInvoke.EmptyClipboard();

    public unsafe bool WriteGlobal(uint format, ReadOnlySpan<byte> data)
    {
        // GHND asks for movable, zero-filled memory. At least one byte is allocated so that empty
        // data still gets a handle.
        HGLOBAL memory = PInvoke.GlobalAlloc(GLOBAL_ALLOC_FLAGS.GHND, (nuint)Math.Max(1, data.Length));
        if (memory.IsNull)
        {
            return false;
        }

        void* pointer = PInvoke.GlobalLock(memory);
        if (pointer == null)
        {
            PInvoke.GlobalFree(memory);
            return false;
        }

        data.CopyTo(new Span<byte>(pointer, data.Length));
        PInvoke.GlobalUnlock(memory);

        HANDLE handle = (HANDLE)memory.Value;
        // Once SetClipboardData succeeds the system owns the memory, so it is freed only on
        // failure.
        if (PInvoke.SetClipboardData(format, handle).IsNull)
        {
            PInvoke.GlobalFree(memory);
            return false;
        }

        return true;
    }

    public unsafe bool WriteEnhancedMetafile(ReadOnlySpan<byte> bits)
    {
        fixed (byte* pointer = &bits.GetPinnableReference())
        {
            HENHMETAFILE meta = PInvoke.SetEnhMetaFileBits((uint)bits.Length, pointer);
            if (meta.IsNull)
            {
                return false;
            }

            HANDLE handle = (HANDLE)meta.Value;
            if (PInvoke.SetClipboardData(EnhancedMetafileFormat, handle).IsNull)
            {
                PInvoke.DeleteEnhMetaFile(meta);
                return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Negative limits become 0.
    /// </summary>
    private static nuint LimitOf(long maxBytes) =>
        (nuint)Math.Clamp(maxBytes, 0L, Array.MaxLength);
}
