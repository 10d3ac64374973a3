using Evlebex.Windows.Input.Clipboard;
using Evlebex.Windows.Input.Focus;
using Evlebex.Windows.Input.Keyboard;

namespace Evlebex.Tests.WindowsInput;

/// <summary>A US-style layout: letters on their keys, '@' on Shift+2, AltGr-only '€' and no key for 'ñ'.</summary>
internal sealed class UsLayout : ILayoutApi
{
    public bool CapsLock { get; set; }

    /// <summary>
    /// VkKeyScan packs the shift state in the high byte and the virtual key in the low byte, so
    /// 0x100 marks Shift for capitals. -1 means no key types the character, as for 'ñ'.
    /// </summary>
    public short VkKeyScan(char character, nint layout) => character switch
    {
        >= 'a' and <= 'z' => (short)char.ToUpperInvariant(character),
        >= 'A' and <= 'Z' => (short)(0x100 | character),
        '@' => 0x132,
        '€' => 0x645, // Ctrl+Alt level of E
        _ => -1,
    };

    public int ToUnicodeKeepingState(ushort virtualKey, ushort scanCode, ReadOnlySpan<byte> keyState, Span<char> buffer, nint layout)
    {
        // The state array is indexed by virtual key: the high bit marks a key held down, the low
        // bit a toggled key such as Caps Lock.
        bool shift = (keyState[0x10] & 0x80) != 0;
        if (virtualKey is >= 0x41 and <= 0x5A)
        {
            // Shift and Caps Lock cancel out. Either one alone gives the capital, and both
            // together give the lowercase letter.
            buffer[0] = shift ^ ((keyState[0x14] & 1) != 0) ? (char)virtualKey : char.ToLowerInvariant((char)virtualKey);
            return 1;
        }

        buffer[0] = virtualKey == 0x32 ? (shift ? '@' : '2') : '?';
        return 1;
    }

    /// <summary>
    /// Only the keys needed for 'a', '@' and Shift have scan codes; any other key reads as 0.
    /// </summary>
    public ushort ScanCodeOf(ushort virtualKey, nint layout) => virtualKey switch
    {
        0x41 => 0x1E,
        0x32 => 0x03,
        0xA0 => 0x2A,
        _ => 0,
    };

    public (bool CapsLock, bool NumLock) GetToggles() => (CapsLock, false);
}

/// <summary>Records every batch; inserts all events unless told how many, with which error.</summary>
internal sealed class RecordingSender : IInputSender
{
    public List<InputEvent[]> Batches { get; } = [];

    public Queue<SendResult> Results { get; } = new();

    public SendResult Send(ReadOnlySpan<InputEvent> events)
    {
        Batches.Add(events.ToArray());
        // With no queued result, every event counts as inserted with error 0.
        return Results.TryDequeue(out var result) ? result : new SendResult(events.Length, 0);
    }
}

internal sealed class StubForeground(bool higherIntegrity = false) : IForegroundContext
{
    public nint GetKeyboardLayout() => 0x04090409;

    public bool IsTargetHigherIntegrity() => higherIntegrity;
}

internal sealed class StubModifiers(bool down) : IModifierState
{
    public bool IsAnyModifierDown() => down;
}

/// <summary>Parent links by process id; missing entries are unreadable.</summary>
internal sealed class StubProcesses(Dictionary<int, int> parents) : IProcessApi
{
    public int OwnIntegrityRid => 0x2000;

    public ProcessInfo Query(int processId) => ProcessInfo.Inaccessible;

    public int? GetParentProcessId(int processId) => parents.TryGetValue(processId, out var parent) ? parent : null;
}

/// <summary>An in-memory clipboard: formats in order, registered names numbered from 0xC000.</summary>
internal sealed class MemoryClipboard : IClipboardApi
{
    public List<(uint Format, byte[] Data)> Formats { get; } = [];

    public Dictionary<uint, string> Names { get; } = [];

    public int OpenAttemptsRefused { get; set; }

    public uint SequenceNumber => 1;

    /// <summary>
    /// Refuses the first OpenAttemptsRefused attempts: at 2, the first two fail and the third
    /// opens. The counter keeps falling below zero afterwards.
    /// </summary>
    public bool TryOpen() => OpenAttemptsRefused-- <= 0;

    public void Close()
    {
    }

    public IReadOnlyList<uint> EnumerateFormats() => [.. Formats.Select(entry => entry.Format)];

    public string? GetFormatName(uint format) => Names.GetValueOrDefault(format);

    public uint RegisterFormat(string name)
    {
        foreach (var entry in Names.Where(entry => entry.Value == name))
        {
            return entry.Key;
        }

        // Counts every named format, so the first registration gets 0xC000 and the next 0xC001.
        uint format = 0xC000 + (uint)Names.Count;
        Names[format] = name;
        return format;
    }

    public byte[]? ReadGlobal(uint format, long maxBytes) =>
        Formats.First(entry => entry.Format == format).Data is var data && data.Length <= maxBytes ? data : null;

    /// <summary>
    /// Metafiles are kept in the same list under format 14, so reads and writes share the global
    /// path.
    /// </summary>
    public byte[]? ReadEnhancedMetafile(long maxBytes) => ReadGlobal(14, maxBytes);

    public bool Empty()
    {
        Formats.Clear();
        return true;
    }

    public bool WriteGlobal(uint format, ReadOnlySpan<byte> data)
    {
        // Rewriting a format replaces it and moves it to the end of the enumeration order.
        Formats.RemoveAll(entry => entry.Format == format);
        Formats.Add((format, data.ToArray()));
        return true;
    }

    public bool WriteEnhancedMetafile(ReadOnlySpan<byte> bits) => WriteGlobal(14, bits);
}
