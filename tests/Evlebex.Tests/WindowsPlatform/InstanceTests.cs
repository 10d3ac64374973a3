using System.Text;
using Evlebex.Windows.Platform.Instance;

namespace Evlebex.Tests.WindowsPlatform;

public sealed class InstanceTests
{
    private const string Link = "evlebex://pair?h=host&k=key";

    /// <summary>
    /// Pairing needs an argument whose scheme and host are evlebex and pair, in any case.
    /// --background is ignored, and a longer host or a path containing the link gives an ordinary
    /// launch.
    /// </summary>
    [Theory]
    [InlineData(new string[0], HandOffKind.Activate, null)]
    [InlineData(new[] { "--background" }, HandOffKind.Activate, null)]
    [InlineData(new[] { "--background", Link }, HandOffKind.OpenPairing, Link)]
    [InlineData(new[] { "EVLEBEX://PAIR#x" }, HandOffKind.OpenPairing, "EVLEBEX://PAIR#x")]
    [InlineData(new[] { "evlebex://pairing" }, HandOffKind.Activate, null)]
    [InlineData(new[] { @"C:\evlebex://pair" }, HandOffKind.Activate, null)]
    public void LaunchArgumentsAskForPairingOnlyWithAFullLink(string[] arguments, HandOffKind kind, string? link) =>
        Assert.Equal(new HandOffRequest(kind, link), HandOffRequest.FromArguments(arguments));

    [Fact]
    public void AnOverlongLinkIsAnOrdinaryLaunch() =>
        Assert.Equal(HandOffKind.Activate,
            HandOffRequest.FromArguments([Link + new string('a', HandOffRequest.MaxLinkLength)]).Kind);

    [Theory]
    [InlineData(HandOffKind.Activate, null)]
    [InlineData(HandOffKind.OpenPairing, Link)]
    public void RequestsSurviveTheirOneLineEncoding(HandOffKind kind, string? link)
    {
        var request = new HandOffRequest(kind, link);
        var line = request.Encode();
        Assert.Equal((byte)'\n', line[^1]);
        // Decode takes the line without its trailing newline.
        Assert.Equal(request, HandOffRequest.Decode(line.AsSpan(0, line.Length - 1)));
    }

    /// <summary>
    /// Activate with a link, an unknown kind, cut-off JSON and JSON null all decode to null.
    /// </summary>
    [Theory]
    [InlineData("""{"kind":"activate","link":"evlebex://pair"}""")]
    [InlineData("""{"kind":"quit"}""")]
    [InlineData("""{"kind":""")]
    [InlineData("null")]
    public void MalformedOrUnknownMessagesDecodeToNothing(string json) =>
        Assert.Null(HandOffRequest.Decode(Encoding.UTF8.GetBytes(json)));

    [Fact]
    public void AnOverlongLinkIsRefusedOnTheWireAndNeverPrinted()
    {
        var link = "evlebex://pair?" + new string('a', HandOffRequest.MaxLinkLength);
        // Encode still writes an overlong link, but Decode refuses it.
        Assert.Null(HandOffRequest.Decode(new HandOffRequest(HandOffKind.OpenPairing, link).Encode().AsSpan()[..^1]));
        var shown = new HandOffRequest(HandOffKind.OpenPairing, Link).ToString();
        // ToString shows only the length, so the link's contents are never printed.
        Assert.DoesNotContain(Link, shown);
        Assert.Contains($"({Link.Length} characters)", shown);
    }

    [Fact]
    public async Task ASecondLaunchHandsItsPairingLinkToTheFirst()
    {
        // Fresh names for each test keep concurrent runs from meeting another test's instance.
        var names = ($"Local\\Evlebex.Tests.{Guid.NewGuid():N}", $"Evlebex.Tests.{Guid.NewGuid():N}");
        using var first = SingleInstance.Acquire(names.Item1, names.Item2);
        // Continuations run off the thread raising RequestReceived, so the test does not resume
        // inside the event handler.
        var received = new TaskCompletionSource<HandOffRequest>(TaskCreationOptions.RunContinuationsAsynchronously);
        first.RequestReceived += (_, request) => received.TrySetResult(request);

        using (var second = SingleInstance.Acquire(names.Item1, names.Item2))
        {
            Assert.True(first.IsPrimary);
            Assert.False(second.IsPrimary);
            // The primary has no other instance to hand off to.
            Assert.False(first.TryHandOff(new HandOffRequest(HandOffKind.Activate), TimeSpan.FromSeconds(1)));
            Assert.True(second.TryHandOff(HandOffRequest.FromArguments([Link]), TimeSpan.FromSeconds(5)));
        }

        // The first instance raises the request it received, with the link intact.
        Assert.Equal(new HandOffRequest(HandOffKind.OpenPairing, Link), await received.Task.WaitAsync(TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public void AHandOffWithNoPrimaryListeningFails()
    {
        var names = ($"Local\\Evlebex.Tests.{Guid.NewGuid():N}", $"Evlebex.Tests.{Guid.NewGuid():N}");
        var first = SingleInstance.Acquire(names.Item1, names.Item2);
        using var second = SingleInstance.Acquire(names.Item1, names.Item2);
        // Disposing the primary leaves nothing listening, and the short timeout bounds how long
        // the hand-off waits.
        first.Dispose();
        Assert.False(second.TryHandOff(new HandOffRequest(HandOffKind.Activate), TimeSpan.FromMilliseconds(300)));
    }
}
