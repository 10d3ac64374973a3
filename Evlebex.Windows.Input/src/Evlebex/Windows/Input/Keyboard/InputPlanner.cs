using Evlebex.Core.Output;

namespace Evlebex.Windows.Input.Keyboard;

// One physical key, optionally typed with Shift held.
internal readonly record struct KeyStroke(
    ushort VirtualKey,
    ushort ScanCode,
    bool Shift);

internal readonly record struct InputEvent(
    ushort VirtualKey,
    ushort ScanCode,
    InputEventFlags Flags)
{
    public bool IsKeyUp => (Flags & InputEventFlags.KeyUp) != 0;

    public InputEvent Release() => this with { Flags = Flags | InputEventFlags.KeyUp };
}

// Turns keys, strokes and text into the exact input events they cost.
internal static class InputPlanner
{
    // Each UTF-16 unit, surrogate halves included, is pressed and released
    // before the next one.
    public static InputEvent[] ForUnicode(string grapheme)
    {
        // There are two events per unit: "a" gives 2, a surrogate pair 4, and an empty string
        // none.
        var events = new InputEvent[grapheme.Length * 2];
        for (int position = 0; position < grapheme.Length; position++)
        {
            // With the Unicode flag the unit travels in the scan-code field and the virtual key
            // stays 0.
            var press = new InputEvent(0, grapheme[position], InputEventFlags.Unicode);
            events[position * 2] = press;
            events[position * 2 + 1] = press.Release();
        }
        return events;
    }

    public static InputEvent[] ForStroke(KeyStroke stroke, ushort shiftScanCode)
    {
        var press = new InputEvent(stroke.VirtualKey, stroke.ScanCode, InputEventFlags.None);
        // This gives 2 events without Shift and 4 with it.
        if (!stroke.Shift) return [press, press.Release()];

        // Shift goes down before the key and comes up after it.
        var shift = new InputEvent(
            VirtualKey: VirtualKeys.LeftShift, shiftScanCode, InputEventFlags.None);
        return [shift, press, press.Release(), shift.Release()];
    }

    public static InputEvent[] ForKey(OutputKey key, ushort scanCode)
    {
        var spec = KeyTable.For(key);
        var press = new InputEvent(
            spec.VirtualKey, scanCode, spec.IsExtended ? InputEventFlags.Extended : 0);
        return [press, press.Release()];
    }

    // Control down, V down, V up, Control up.
    public static InputEvent[] ForPasteChord(ushort controlScanCode, ushort vScanCode)
    {
        var control = new InputEvent(VirtualKeys.Control, controlScanCode, InputEventFlags.None);
        var v = new InputEvent(VirtualKeys.V, vScanCode, InputEventFlags.None);
        return [control, v, v.Release(), control.Release()];
    }

    // Releases every key still down after a partial send, in reverse order.
    public static InputEvent[] ReleasesForUnfinished(ReadOnlySpan<InputEvent> events, int inserted)
    {
        var downs = new List<InputEvent>();
        // Only the first inserted events are replayed, and a count beyond the array is clamped.
        foreach (var press in events[..Math.Min(inserted, events.Length)])
        {
            if (press.IsKeyUp)
            {
                // A key-up cancels its press only if key, scan code and the other flags all match.
                downs.Remove(press with { Flags = press.Flags & ~InputEventFlags.KeyUp });
                continue;
            }
            downs.Add(press);
        }
        // A paste chord cut after 3 events leaves only Control down, so this yields one Control
        // release. Cut after 2, it yields V up, then Control up.
        downs.Reverse();
        return [.. downs.Select(press => press.Release())];
    }
}
