using System.Text;
using Evlebex.Windows.Input.Clipboard;

namespace Evlebex.Tests.WindowsInput;

public sealed class ClipboardTests
{
    [Theory]
    [InlineData(new uint[] { 13, 1, 7, 16 }, new[] { "CopyGlobal", "SkipSynthesised", "SkipSynthesised", "SkipSynthesised" })]
    [InlineData(new uint[] { 1, 7 }, new[] { "CopyGlobal", "CopyGlobal" })]
    [InlineData(new uint[] { 8, 2, 9 }, new[] { "CopyGlobal", "SkipSynthesised", "SkipSynthesised" })]
    [InlineData(new uint[] { 2, 3 }, new[] { "Unsupported", "Unsupported" })]
    [InlineData(new uint[] { 14, 3, 0x80, 0x250 }, new[] { "CopyMetafile", "SkipSynthesised", "Unsupported", "Unsupported" })]
    public void PlansEachStandardFormatByWhatElseIsThere(uint[] formats, string[] expected) =>
        Assert.Equal(expected, SnapshotClassifier.Plan([.. formats.Select(format => (format, (string?)null))]).Select(plan => plan.Action.ToString()));

    [Theory]
    [InlineData("HTML Format", "CopyGlobal")]
    [InlineData("Ole Private Data", "Unsupported")]
    public void LeavesOutOleOnlyRegisteredFormats(string name, string expected) =>
        Assert.Equal(expected, SnapshotClassifier.Plan([(0xC123u, name)])[0].Action.ToString());

    [Theory]
    [InlineData(false, "ExcludeClipboardContentFromMonitorProcessing", new byte[] { 1 })]
    [InlineData(false, "Clipboard Viewer Ignore", new byte[0])]
    [InlineData(false, "CanIncludeInClipboardHistory", new byte[] { 0, 0, 0, 0 })]
    [InlineData(true, "CanUploadToCloudClipboard", new byte[] { 0, 0, 0, 0 })]
    public void SeesTheOwnersRequestForPrivacy(bool restoredByEvlebex, string name, byte[] data)
    {
        List<ClipboardItem> items = [new(0xC001, name, ClipboardItemKind.Global, data)];
        if (restoredByEvlebex)
        {
            // This marker shows the no-history flag came from Evlebex's own restore.
            items.Add(new ClipboardItem(0xC002, "Evlebex.ClipboardRestored", ClipboardItemKind.Global, new byte[4]));
        }

        // Our own "no history" flag on a restored snapshot is not the owner asking for privacy.
        Assert.Equal(!restoredByEvlebex, ConcealmentDetector.IsConcealed(items));
    }

    [Theory]
    [InlineData("CanIncludeInClipboardHistory", new byte[] { 1, 0, 0, 0 })]
    [InlineData("CanIncludeInClipboardHistory", new byte[] { 0, 0 })]
    [InlineData("HTML Format", new byte[] { 0, 0, 0, 0 })]
    public void TreatsOtherContentAsOrdinary(string name, byte[] data) =>
        Assert.False(ConcealmentDetector.IsConcealed([new ClipboardItem(0xC001, name, ClipboardItemKind.Global, data)]));

    [Fact]
    public void CapturesAndRestoresTheClipboardWithoutKeepingItsOwnMarks()
    {
        // Capture succeeds although the first two open attempts are refused.
        var clipboard = new MemoryClipboard { OpenAttemptsRefused = 2 };
        var html = clipboard.RegisterFormat("HTML Format");
        clipboard.WriteGlobal(13, Encoding.Unicode.GetBytes("hi\0"));
        clipboard.WriteGlobal(1, "hi\0"u8);
        clipboard.WriteGlobal(html, "<b>hi</b>"u8);
        var operations = new ClipboardOperations(clipboard, ClipboardLimits.Default);

        var snapshot = operations.Capture();
        // Other text lands on the clipboard between capture and restore, and the restore must
        // replace it.
        operations.WritePrivateText("pairing link");
        operations.Restore((ClipboardContents)snapshot.Data, markNotForHistory: true);
        var again = operations.Capture();

        Assert.False(snapshot.IsConcealed || snapshot.IsIncomplete);
        // The snapshot keeps 13 and the HTML format but leaves out 1, since it is skipped beside
        // 13.
        Assert.Equal([13u, html], ((ClipboardContents)snapshot.Data).Items.Select(item => item.Format));
        Assert.Equal(Encoding.Unicode.GetBytes("hi\0"), clipboard.Formats[0].Data);
        // Capturing again gives the same items. The restore's own marks neither show up as items
        // nor make the clipboard look concealed.
        Assert.Equal(((ClipboardContents)snapshot.Data).Items, ((ClipboardContents)again.Data).Items, (a, b) => a.Format == b.Format && a.Data.SequenceEqual(b.Data));
        Assert.False(again.IsConcealed);
    }

    [Fact]
    public void MarksTheSnapshotIncompleteWhenAFormatIsOverTheLimit()
    {
        var clipboard = new MemoryClipboard();
        clipboard.WriteGlobal(13, new byte[64]);

        // 64 bytes are over the 32-byte limit. The format is left out entirely, and the snapshot
        // is flagged incomplete.
        var snapshot = new ClipboardOperations(clipboard, ClipboardLimits.Default with { MaxSnapshotBytes = 32 }).Capture();

        Assert.True(snapshot.IsIncomplete);
        Assert.Empty(((ClipboardContents)snapshot.Data).Items);
    }
}
