using Evlebex.Windows.Input.Focus;

namespace Evlebex.Tests.WindowsInput;

public sealed class FocusTests
{
    // 30 is a renderer of 20, which belongs to the target 10; 40 is unrelated.
    private static readonly ProcessTree Tree = new(new StubProcesses(new() { [30] = 20, [20] = 10, [40] = 4, [50] = 50 }));

    [Theory]
    [InlineData(30, 10, true)] // grandchild
    [InlineData(20, 10, true)] // child
    [InlineData(40, 10, false)] // unrelated, walks to a root
    [InlineData(50, 10, false)] // names itself as parent
    [InlineData(99, 10, false)] // parent unreadable
    public void KnowsTheTargetsHelpers(int processId, int ancestorId, bool expected) =>
        Assert.Equal(expected, Tree.IsHelperOf(processId, ancestorId));

    [Fact]
    public void StopsTheWalkAtMaxDepth()
    {
        var chain = Enumerable.Range(1, 10).ToDictionary(id => id + 1, id => id);

        Assert.True(new ProcessTree(new StubProcesses(chain)).IsHelperOf(5, 1));
        Assert.False(new ProcessTree(new StubProcesses(chain)).IsHelperOf(6, 1));
    }

    [Theory]
    [InlineData(0, 0, 0, 40, null)] // no focus window
    [InlineData(7, 0, 0, 0, null)] // no focus process
    [InlineData(7, 100, 0, 40, null)] // focus inside the foreground window
    [InlineData(7, 8, 100, 40, null)] // a dialog the foreground owns
    [InlineData(7, 8, 9, 10, null)] // the target itself
    [InlineData(7, 8, 9, 30, null)] // one of its helpers
    [InlineData(7, 8, 9, 40, 40)] // another process holds focus
    public void NamesAnotherProcessOnlyWhenItHoldsFocus(int focus, int root, int rootOwner, int focusProcess, int? expected)
    {
        var input = new FocusOwnerInput(100, 10, focus, root, rootOwner, focusProcess);

        Assert.Equal(expected, FocusOwnerRule.OtherOwner(input, Tree.IsHelperOf));
    }

    [Theory]
    [InlineData("Notepad", "Microsoft Windows Operating System", "Notepad")]
    [InlineData("Host Process for Windows Services", "Contoso Sheets", "Contoso Sheets")]
    [InlineData("COM Surrogate", null, "COM Surrogate")]
    [InlineData("  ", "", "sheets")]
    [InlineData(null, null, "sheets")]
    public void NamesTheAppFromItsVersionStrings(string? description, string? product, string expected) =>
        Assert.Equal(expected, AppIdentityResolver.ChooseDisplayName(Path.Combine("apps", "sheets.exe"), new VersionStrings(description, product)));

    [Fact]
    public void ShortensLongNamesWithoutSplittingAFlag()
    {
        Assert.Equal(AppIdentityResolver.MaxNameLength, AppIdentityResolver.ChooseDisplayName("x.exe", new VersionStrings(new string('a', 60), null)).Length);
        Assert.Equal("🇫🇷", AppIdentityResolver.Truncate("🇫🇷🇩🇪", 1));
    }
}
