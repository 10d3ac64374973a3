using Evlebex.Windows.Platform.Hotkeys;

namespace Evlebex.Tests.WindowsPlatform;

public sealed class HotkeyTests
{
    [Fact]
    public void TheDefaultChordIsCtrlAltWinPInNativeFlags()
    {
        // Alt 0x1 | Ctrl 0x2 | Win 0x8 gives 0x0B, and 0x50 is the virtual key of 'P'.
        Assert.Equal((HotkeyModifiers)0x0B, HotkeyChord.Default.Modifiers);
        Assert.Equal(0x50u, HotkeyChord.Default.VirtualKey);
        Assert.Equal("Ctrl+Alt+Win+P", HotkeyChord.Default.ToString());
    }

    [Theory]
    [InlineData("ctrl + alt + win + p", "Ctrl+Alt+Win+P")]
    [InlineData("Shift+Control+F12", "Ctrl+Shift+F12")]
    [InlineData("Alt+f24", "Alt+F24")]
    [InlineData("Alt+Escape", "Alt+Esc")]
    [InlineData("Windows+PgDn", "Win+PageDown")]
    [InlineData("Ctrl+7", "Ctrl+7")]
    public void ParsesAnyOrderAndSpellingAndPrintsOneForm(string text, string shown)
    {
        Assert.True(HotkeyChord.TryParse(text, out var chord));
        Assert.Equal(shown, chord.ToString());
        // The printed form must parse back to the same chord.
        Assert.Equal(chord, HotkeyChord.Parse(shown));
    }

    [Theory]
    [InlineData("P")]
    [InlineData("Shift+P")]
    [InlineData("Ctrl+Control+P")]
    [InlineData("Ctrl+Hyper+P")]
    [InlineData("Ctrl+F25")]
    [InlineData("Ctrl+F+1")]
    [InlineData("Ctrl+")]
    [InlineData(" ")]
    public void RefusesChordsThatCannotBeRegistered(string text)
    {
        // The rejected cases are no modifier, Shift alone, a repeated or unknown modifier, F25,
        // two keys, no key, and a blank string.
        Assert.False(HotkeyChord.TryParse(text, out _));
        Assert.Throws<FormatException>(() => HotkeyChord.Parse(text));
    }
}
