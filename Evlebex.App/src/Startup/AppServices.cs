/*
 * Builds the shell's services in one step, with a single demo data source feeding the model and
 * the devices and log seams. The demo flag picks the launcher and the app-data path, and decides
 * whether demo content is exposed. The pairing service gets the same clipboard object that the
 * record returns.
 */
using Evlebex.App.Demo;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Core.Settings;
using Evlebex.Core.Pipeline;
using Evlebex.Localization;

namespace Evlebex.App.Startup;

/// <summary>
/// Every service the shell owns, once.
/// </summary>
public sealed record AppServices(
    AppModel Model,
    IPairingService Pairing,
    IPairingLinkClipboard Clipboard,
    IClipboardText ClipboardText,
    IClock Clock,
    DemoContent? Content,
    ShellSeams Seams)
{
    public static AppServices Create(LaunchOptions options, IUiDispatcher dispatcher, IClock clock)
    {
        ArgumentNullException.ThrowIfNull(options);
        ArgumentNullException.ThrowIfNull(dispatcher);
        ArgumentNullException.ThrowIfNull(clock);

        // Content is built even outside demo mode because the data source and the pairing service
        // both take it. Only the returned record sets it to null in that case.
        var content = new DemoContent(Strings.Language, clock.UtcNow, clock.TimeZone);
        // Outside demo mode the scenario is always Running and no demo input method is passed.
        var scenario = options.Demo ? options.Scenario : DemoScenario.Running;
        var source = new DemoDataSource(scenario, content, options.Demo ? options.DemoInputMethod : null, options.Demo);
        var clipboard = new DemoPairingLinkClipboard();

        // The one data source serves all four model inputs, as well as the devices and log seams
        // below.
        var model = new AppModel(source, source, source, source, dispatcher);

        // In demo mode the paths point to a fixed sample folder, not the user's real local app
        // data folder.
        var seams = new ShellSeams
        {
            Devices = source,
            Log = source,
            Startup = new DemoStartupEntry(),
            TryIt = new DemoTryIt(),
            Apps = new DemoAppCatalog(),
            Sounds = new RecordingSoundPlayer(),
            Launcher = options.Demo ? new RecordingLauncher() : new WindowsLauncher(),
            Paths = options.Demo
                ? new AppPaths(@"C:\Users\Office\AppData\Local\com.obbeno.evlebex.windows")
                : AppPaths.ForLocalAppData(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)),
        };

        return new AppServices(
            model,
            new DemoPairingService(content, clock, clipboard, options.Demo),
            clipboard,
            new WindowsClipboardText(),
            clock,
            options.Demo ? content : null,
            seams);
    }
}
