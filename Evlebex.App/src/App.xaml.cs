using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using Evlebex.App.Appearance;
using Evlebex.App.Formatting;
using Evlebex.App.Live;
using Evlebex.App.Localization;
using Evlebex.App.Mvvm;
using Evlebex.App.Startup;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using Evlebex.Localization;
using Evlebex.Windows.Host;

namespace Evlebex.App;

/// <summary>
///     The singleton. Starts the appearance service, crash boundary, launch options,
///     and tray shell. Owns the shell and release resources on exit.
/// </summary>
public partial class App : global::System.Windows.Application
{
    // Failure Threat: background work. Mitigation: errors are reported.
    private const int CrashExitCode = 1;

    // PURPOSE: appearance service alive; crash dialog failing cannot stop startup
    private ThemeService? _theme;
    /// <summary>
    /// The demo's shell, set only when running the demo.
    /// </summary>
    private ShellController? _shell;
    /// <summary>
    /// Only set when not running the demo; QuitAfterCrash and OnExit prefer it over _shell when
    /// both exist.
    /// </summary>
    private LiveApp? _live;
    private CrashHandler? _crash;

    public App()
    {
        // PURPOSE: crash handler installed before any window
        if (!IsTheProgram)
        {
            // When another assembly hosts App, no crash handler is installed, so every _crash call
            // below is skipped.
            return;
        }

        // The paths callback falls back to the host defaults while _live is still null, so a crash
        // during startup still has somewhere to write.
        _crash = new CrashHandler(
            () => _live?.Paths ?? StartupPaths(),
            AppInfo.Version + " build " + AppInfo.Build,
            () => DateTimeOffset.UtcNow,
            new WpfUiDispatcher(Dispatcher),
            CrashHandler.ShowMessage,
            QuitAfterCrash
        );
        _crash.Install(this);
    }

    // Signature Threat: startup owns options. Mitigation: invalid values fail closed.
    protected override void OnStartup(StartupEventArgs e)
    {
        // PURPOSE: app start; appearance and shell start.
        base.OnStartup(e);

        var options = LaunchOptions.Parse(e.Args, Environment.GetEnvironmentVariable);
        // Runs before the theme and any window, so every element created afterwards picks up the
        // overridden language.
        UseLanguage(options.Language);
        var dispatcher = new WpfUiDispatcher(Dispatcher);
        _theme = new ThemeService(this, dispatcher);
        _theme.Start(options.Appearance);
        // Test/browser hosting must not initialize or show the production shell.
        if (!IsTheProgram)
        {
            return;
        }

        if (!options.Demo)
        {
            // Fire-and-forget: OnStartup returns before the live app is up, and StartLiveAsync
            // catches its own failures.
            _ = StartLiveAsync(e.Args, options, dispatcher);
            return;
        }

        var clock = SystemClock.Instance;
        var services = AppServices.Create(options, dispatcher, clock);
        _shell = new ShellController(
            this,
            services,
            options,
            _theme,
            dispatcher,
            null,
            null
        );
        _shell.Start();
    }

    private static bool IsTheProgram =>
        Assembly.GetEntryAssembly() == typeof(App).Assembly;

    // Control-Flow Threat: shutdown order. Mitigation: pipeline stops before shell/host.
    protected override void OnExit(ExitEventArgs e)
    {
        // Order matters: the live pipeline is disposed before the shell, and the theme goes last.
        End(
            () => _live?.Dispose(),
            () => _shell?.Dispose(),
            () => _theme?.Dispose()
        );
        // Called after every resource is released, so errors noted during End are still reported.
        _crash?.Ended();
        base.OnExit(e);
    }

    /// <summary>
    ///     Dispose every resource that owns something, even when an earlier one had a defect.
    /// </summary>
    private void End(params Action[] parts)
    {
        // Each part runs even when an earlier one throws; every error that comes back is noted
        // here.
        foreach (var error in Ending.Run(parts))
        {
            // CONSEQUENCE: we report that resource and keep releasing the rest.
            _crash?.Note(error, CrashSource.UiThread);
        }
    }

    /// <summary>
    ///     The host's default paths, for a crash before the live app has its own.
    /// </summary>
    private static AppPaths StartupPaths() =>
        WindowsAppHost.DefaultPaths();

    private void QuitAfterCrash()
    {
        try
        {
            // Tries the live shell first, then the demo shell, and only then a bare Shutdown.
            var shell = _live?.Shell;
            if (shell is not null)
            {
                shell.Quit(CrashExitCode);
            }
            else if (_shell is not null)
            {
                _shell.Quit(CrashExitCode);
            }
            else
            {
                Shutdown(CrashExitCode);
            }
        }
        catch (Exception error) when (error is not (OutOfMemoryException or AccessViolationException))
        {
            // If quitting the normal way throws, the process ends directly with the same exit
            // code.
            Environment.Exit(CrashExitCode);
        }
    }

    private static void UseLanguage(string? requested)
    {
        // Set before UseLanguage so that a language given by name can be resolved against the
        // system list.
        Strings.SystemLanguages = WindowsLanguages.Read;
        if (requested is not null)
        {
            Strings.UseLanguage(requested);
            // Only changed when a language was requested; otherwise AppFormats keeps its default
            // culture.
            AppFormats.Culture = Strings.Culture;
        }

        // PURPOSE: every element formats in the chosen culture
        FrameworkElement.LanguageProperty.OverrideMetadata(
            typeof(FrameworkElement),
            new FrameworkPropertyMetadata(
                System.Windows.Markup.XmlLanguage.GetLanguage(
                    Strings.Culture.IetfLanguageTag
                )
            )
        );
    }

    private async Task StartLiveAsync(
        string[] arguments,
        LaunchOptions options,
        IUiDispatcher dispatcher
    )
    {
        try
        {
            _live = LiveApp.Create(this, arguments, options, _theme!, dispatcher, out var code);
            if (_live is null)
            {
                // A null result with a code means startup chose not to run; code becomes the exit
                // code.
                Shutdown(code);
                return;
            }
            if (!await _live.StartAsync())
            {
                // Exits with code 0 when StartAsync reports failure without throwing.
                Shutdown();
            }
            // CONSEQUENCE: _live stays, so its dispose runs on exit.
        }
        catch (Exception error) when (error is not (OutOfMemoryException or AccessViolationException))
        {
            _crash?.Note(error, CrashSource.UiThread);
            // PURPOSE: close what was opened before failing.
            End(() => _live?.Dispose());
            LaunchFailure.Show(error);
            Shutdown(CrashExitCode);
        }
    }
}
