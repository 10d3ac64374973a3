using Evlebex.Windows.Platform.Hotkeys;
using Evlebex.Windows.Platform.Sessions;

namespace Evlebex.Tests.WindowsPlatform;

public sealed class HotkeyAndSessionTests
{
    [Fact]
    public void TheDefaultChordIsCtrlAltWinPInNativeFlags()
    {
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
        Assert.False(HotkeyChord.TryParse(text, out _));
        Assert.Throws<FormatException>(() => HotkeyChord.Parse(text));
    }

    [Theory]
    [InlineData(false, false, SessionChange.Lock, true, false)]
    [InlineData(true, true, SessionChange.Unlock, false, true)]
    [InlineData(false, false, SessionChange.ConsoleDisconnect, false, true)]
    [InlineData(true, false, SessionChange.RemoteDisconnect, true, true)]
    [InlineData(true, true, SessionChange.RemoteConnect, true, false)]
    [InlineData(false, true, SessionChange.ConsoleConnect, false, false)]
    [InlineData(true, true, SessionChange.Logon, true, true)]
    [InlineData(false, false, SessionChange.RemoteControl, false, false)]
    public void SessionChangesMoveOnlyTheirOwnFlag(bool locked, bool disconnected, SessionChange change,
        bool lockedAfter, bool disconnectedAfter)
    {
        var after = SessionStates.Apply(new SessionState(locked, disconnected), change);
        Assert.Equal(new SessionState(lockedAfter, disconnectedAfter), after);
        Assert.Equal(!lockedAfter && !disconnectedAfter, after.IsInteractive);
    }
}
