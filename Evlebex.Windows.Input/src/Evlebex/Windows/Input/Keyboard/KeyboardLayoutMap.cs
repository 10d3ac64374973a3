using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Input.KeyboardAndMouse;

namespace Evlebex.Windows.Input.Keyboard;

/// <summary>
/// The Win32 services character mapping needs, behind an interface tests can replace.
/// </summary>
internal interface ILayoutApi
{
    /// <summary>One call to the layout's <c>VkKeyScanEx</c>; -1 when there is no key for the character.</summary>
    short VkKeyScan(char character, IntPtr layout);

    /// <summary>
    /// One call to <c>ToUnicodeEx</c> in the keep-keyboard-state mode. The return value is the count of
    /// characters it wrote, negative when the key is dead.
    /// </summary>
    int ToUnicodeKeepingState(ushort virtualKey, ushort scanCode, ReadOnlySpan<byte> keyState, Span<char> buffer, IntPtr layout);

    /// <summary>The layout's scan code for a virtual key; 0 when it has none.</summary>
    ushort ScanCodeOf(ushort virtualKey, IntPtr layout);

    /// <summary>The locked state of Caps Lock and Num Lock for the calling thread's keyboard.</summary>
    (bool CapsLock, bool NumLock) GetToggles();
}

/// <summary>
/// Which virtual keys, scan codes and locked toggles a character travels as. Mapped once per foreground
/// layout per character.
/// </summary>
internal sealed class KeyboardLayoutMap
{
    /// <summary>
    /// Bound on the map below. A paste of the whole alphabet in several layouts fits; a stream of unusual
    /// characters, which only a misbehaving symbology is, fills it slowly and is then cleared.
    /// </summary>
    private const int MaxCachedEntries = 4096;

    private const int ShiftState = 1;
    private readonly ILayoutApi _api;
    private readonly object _lock = new();
    private readonly Dictionary<CacheKey, KeyStroke?> _cache = new();

    public KeyboardLayoutMap(ILayoutApi api) => _api = api;

    /// <summary>The key for one character in the given layout, null when the layout has no key that produces exactly it.</summary>
    public KeyStroke? Lookup(char character, IntPtr layout)
    {
        // Caps Lock and Num Lock change what a key produces, so they are part of the cache key and
        // read before the lookup.
        var (caps, num) = _api.GetToggles();
        CacheKey key = new(layout, caps, num, character);
        lock (_lock)
        {
            // The lock is not held across Resolve, so two threads may map the same character at
            // once; both store the same answer, which is harmless.
            if (_cache.TryGetValue(key, out KeyStroke? cached)) return cached;
        }
        KeyStroke? resolved = Resolve(character, layout, caps, num);
        lock (_lock)
        {
            // An unbounded map would grow with every distinct character ever seen over Evlebex's life.
            // Losing it costs a layout mapping on the next paste of each character.
            if (_cache.Count >= MaxCachedEntries) _cache.Clear();
            _cache[key] = resolved;
        }
        return resolved;
    }

    /// <summary>
    /// The scan code a key travels as, from the layout, falling back to the given value when the layout
    /// has none.
    /// </summary>
    public ushort ScanCode(ushort virtualKey, IntPtr layout, ushort fallback)
    {
        // MAPVK_VK_TO_VSC_EX puts an extended-key prefix in the high byte; only the low byte is
        // the scan code sent, e.g. 0xE04B becomes 0x4B.
        ushort scanCode = (ushort)(_api.ScanCodeOf(virtualKey, layout) & 0xFF);
        return scanCode != 0 ? scanCode : fallback;
    }

    private static bool CanBeAKey(char character) => !char.IsControl(character) && !char.IsSurrogate(character);

    /// <summary>
    /// A character maps to a key plus the shift state that yields it, checked end to end in the same
    /// layout: a key asking for an AltGr level is in neither set - AltGr is Ctrl plus Alt, which this
    /// does not press - and a key that turns out dead would leave a keyboard-state that rewrites the
    /// keys that follow it.
    /// </summary>
    private KeyStroke? Resolve(char character, IntPtr layout, bool caps, bool num)
    {
        // Planned with an empty keyboard-state so a pending dead key from an earlier character cannot
        // make this one unfindable.
        if (!CanBeAKey(character)) return null;
        short result = _api.VkKeyScan(character, layout);
        if (result == -1) return null;

        // VkKeyScanEx packs the virtual key in the low byte and the shift-state bits in the high
        // byte, e.g. 0x0141 is key 0x41 with Shift.
        ushort virtualKey = (ushort)(result & 0xFF);
        int modifierBits = (result >> 8) & 0xFF;
        // Zero and 0xFF mean no usable key, and 0x60 to 0x6F are numpad keys, whose output depends
        // on Num Lock and which are not used.
        if (virtualKey == 0 || virtualKey == 0xFF || virtualKey is >= VirtualKeys.Numpad0 and <= VirtualKeys.Divide) return null;
        // Only plain and Shift levels are accepted; any Ctrl, Alt or other bit means a modifier
        // this code does not press.
        if (modifierBits is not (0 or ShiftState)) return null;

        ushort mapped = ScanCode(virtualKey, layout, 0);
        bool shift = modifierBits == ShiftState;
        // The opposite shift is tried too, because Caps Lock can invert the level the layout
        // reports, e.g. an uppercase letter typed without Shift.
        foreach (bool wantShift in new[] { shift, !shift })
        {
            if (ProducesExactly(character, virtualKey, mapped, wantShift, caps, num, layout))
                return new KeyStroke(virtualKey, mapped, wantShift);
        }
        return null;
    }

    private unsafe bool ProducesExactly(char character, ushort virtualKey, ushort scanCode, bool shift, bool caps, bool num, IntPtr layout)
    {
        // A fresh zeroed state per check means only Shift and the two toggles are seen as active,
        // regardless of what the user holds.
        Span<byte> state = stackalloc byte[256];
        state.Clear();
        if (shift)
        {
            // Both the generic Shift and left Shift entries are set, so layouts that read either
            // see Shift down; 0x80 is the key-down bit.
            state[VirtualKeys.Shift] = 0x80;
            state[VirtualKeys.LeftShift] = 0x80;
        }
        // Bit 1 is the toggle bit, marking Caps Lock and Num Lock as locked without holding them
        // down.
        if (caps) state[VirtualKeys.Capital] = 1;
        if (num) state[VirtualKeys.NumLock] = 1;

        Span<char> buffer = stackalloc char[8];
        int written = _api.ToUnicodeKeepingState(virtualKey, scanCode, state, buffer, layout);
        // Exactly one character equal to the input is required; a dead key returns negative and a
        // ligature returns more than one.
        return written == 1 && buffer[0] == character;
    }

    private readonly record struct CacheKey(IntPtr Layout, bool CapsLock, bool NumLock, char Character);
}

/// <summary>
/// The real Win32 calls.
/// </summary>
internal sealed class Win32LayoutApi : ILayoutApi
{
    // ToUnicodeEx flag: leave the thread's keyboard state, including a pending dead key, unchanged.
    private const uint KeepKeyboardState = 0x4;

    /// <inheritdoc />
    public short VkKeyScan(char character, IntPtr layout)
        => PInvoke.VkKeyScanEx(character, new HKL(layout));

    /// <inheritdoc />
    public unsafe int ToUnicodeKeepingState(ushort virtualKey, ushort scanCode, ReadOnlySpan<byte> keyState, Span<char> buffer, IntPtr layout)
    {
        fixed (byte* state = keyState)
        fixed (char* target = buffer)
        {
            return PInvoke.ToUnicodeEx(virtualKey, scanCode, state, (PWSTR)target, buffer.Length, KeepKeyboardState, new HKL(layout));
        }
    }

    /// <inheritdoc />
    public ushort ScanCodeOf(ushort virtualKey, IntPtr layout)
        => (ushort)PInvoke.MapVirtualKeyEx(virtualKey, MAP_VIRTUAL_KEY_TYPE.MAPVK_VK_TO_VSC_EX, new HKL(layout));

    /// <inheritdoc />
    public (bool CapsLock, bool NumLock) GetToggles()
        => ((PInvoke.GetKeyState(VirtualKeys.Capital) & 0x0001) != 0, (PInvoke.GetKeyState(VirtualKeys.NumLock) & 0x0001) != 0);
}
