using Evlebex.Core.Output;
using Evlebex.Core.Pipeline;
using Evlebex.Windows.Input;
using Evlebex.Windows.Input.Keyboard;

namespace Evlebex.Tests.WindowsInput;

public sealed class KeyboardTests
{
    private readonly UsLayout _layout = new();
    private readonly RecordingSender _sender = new();

    private SendInputKeyInjector Injector(bool higherIntegrity = false, bool modifierDown = false) => new(
        _sender,
        new KeyboardLayoutMap(_layout),
        new StubForeground(higherIntegrity),
        new ModifierGuard(new StubModifiers(modifierDown), TimeSpan.Zero, TimeSpan.Zero));

    [Fact]
    public void TypesACapitalAsItsKeyWithShiftAroundIt()
    {
        Injector().PostCharacter("A");

        // One batch holds Shift down, the key down and up, and Shift up, so nothing typed in
        // between can fall inside the Shift.
        var events = Assert.Single(_sender.Batches);
        Assert.Equal(
            [
                new InputEvent(0xA0, 0x2A, InputEventFlags.None),
                new InputEvent(0x41, 0x1E, InputEventFlags.None),
                new InputEvent(0x41, 0x1E, InputEventFlags.KeyUp),
                new InputEvent(0xA0, 0x2A, InputEventFlags.KeyUp),
            ],
            events);
    }

    [Theory]
    [InlineData('a', false, 0x41, false)]
    [InlineData('A', false, 0x41, true)]
    [InlineData('@', false, 0x32, true)]
    [InlineData('A', true, 0x41, false)] // Caps Lock gives the capital without Shift.
    [InlineData('a', true, 0x41, true)]
    public void ChoosesTheKeyAndShiftThatProduceExactlyTheCharacter(char character, bool capsLock, int virtualKey, bool shift)
    {
        _layout.CapsLock = capsLock;

        var stroke = new KeyboardLayoutMap(_layout).Lookup(character, 0x04090409);

        Assert.Equal(new KeyStroke((ushort)virtualKey, _layout.ScanCodeOf((ushort)virtualKey, 0), shift), stroke);
    }

    [Theory]
    [InlineData("€")] // only on an AltGr level
    [InlineData("ñ")] // no key at all
    [InlineData("😀")] // a surrogate pair
    public void FallsBackToUnicodeWhenNoPlainOrShiftKeyProducesTheText(string text)
    {
        Injector().PostCharacter(text);

        var events = Assert.Single(_sender.Batches);
        // Each UTF-16 unit is one down and one up event, with virtual key 0 and the unit in
        // ScanCode. The surrogate pair gives four events.
        Assert.Equal(text.Length * 2, events.Length);
        Assert.All(events, e => Assert.True(e.VirtualKey == 0 && (e.Flags & InputEventFlags.Unicode) != 0));
        Assert.Equal(text, new string([.. events.Where(e => !e.IsKeyUp).Select(e => (char)e.ScanCode)]));
    }

    [Fact]
    public void PressesNamedKeysWithTheirExtendedFlagAndFallbackScanCode()
    {
        Injector().PostKey(OutputKey.ForwardDelete);

        Assert.Equal(new InputEvent(0x2E, 0x53, InputEventFlags.Extended), _sender.Batches[0][0]);
    }

    [Theory]
    [InlineData(5, false, StopReason.InputBlocked)]
    [InlineData(0, true, StopReason.InputBlocked)]
    [InlineData(87, false, StopReason.InputFailed)]
    public void StopsOnAShortSendAndReleasesWhatWasLeftDown(int error, bool higherIntegrity, StopReason expected)
    {
        // The sender reports only 2 events sent. Error 5 or a foreground window at higher
        // integrity means blocked input; any other error is a failure.
        _sender.Results.Enqueue(new SendResult(2, error));
        var injector = Injector(higherIntegrity);

        var failure = Assert.Throws<TypingFailureException>(() => injector.PostCharacter("A"));

        Assert.Equal(expected, failure.Reason);
        // Shift and A went down; both come back up, A first.
        Assert.Equal(
            [new InputEvent(0x41, 0x1E, InputEventFlags.KeyUp), new InputEvent(0xA0, 0x2A, InputEventFlags.KeyUp)],
            _sender.Batches[1]);
        // A character that failed part way is not counted as activity.
        Assert.Equal(0L, injector.Activity.Units);
    }

    [Fact]
    public void RefusesToTypeWhileAModifierStaysDown()
    {
        var failure = Assert.Throws<TypingFailureException>(() => Injector(modifierDown: true).PostPasteChord());

        Assert.Equal(StopReason.ModifierHeld, failure.Reason);
        // The held modifier is caught before anything is sent.
        Assert.Empty(_sender.Batches);
    }
}
