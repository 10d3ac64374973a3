namespace Evlebex.Tests.Localization;

using Evlebex.Localization;

/// <summary>The everyday API over the English catalogue, and the misuses it refuses.</summary>
public sealed class StringsTests
{
    [Fact]
    public void GetFormatAndPluralGiveTheEnglishText()
    {
        using var scope = Strings.Scope(Languages.English);

        Assert.Equal("Settings", Strings.Get(StringIds.Settings.Title));
        // Format calls nest: the device title is built first and passed as the single argument.
        Assert.Equal("Remove iPhone · 5a4e?", Strings.Format("devices.remove_confirm_title", Strings.Format("device.title", "iPhone", "5a4e")));
        Assert.Equal("1 device connected", Strings.Plural("tray.devices_connected", 1));
        Assert.Equal("3 devices connected", Strings.Plural("tray.devices_connected", 3));
        // The count goes after the other arguments.
        Assert.Equal("Typing into Notepad in 2 seconds", Strings.Plural("hud.typing_into_countdown", 2, "Notepad"));
        // Leading and trailing spaces of a value survive the catalogue.
        Assert.Equal(" · ", Strings.Get("devices.separator"));
    }

    [Fact]
    public void MisusesAreRefused()
    {
        using var scope = Strings.Scope(Languages.English);

        Assert.Throws<ArgumentException>(() => Strings.Get("no.such_id"));
        // A plural id is refused by Get.
        Assert.Throws<ArgumentException>(() => Strings.Get("tray.devices_connected"));
        // A non-plural id is refused by Plural.
        Assert.Throws<ArgumentException>(() => Strings.Plural("settings.title", 2));
        // Too few arguments are refused.
        Assert.Throws<ArgumentException>(() => Strings.Format("devices.remove_confirm_title"));
        // Too many arguments are refused too.
        Assert.Throws<ArgumentException>(() => Strings.Format("about.version", "1.0"));
        // Plural needs the non-count arguments as well as the count.
        Assert.Throws<ArgumentException>(() => Strings.Plural("hud.typing_into_countdown", 2));
        // A language not shipped cannot be scoped.
        Assert.Throws<ArgumentException>(() => Strings.Scope("xx"));
    }
}
