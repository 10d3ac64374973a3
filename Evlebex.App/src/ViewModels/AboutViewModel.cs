using System;
using System.Windows.Input;
using Evlebex.App.Formatting;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Localization;
using Evlebex.Windows.Host;

namespace Evlebex.App.ViewModels;

/// <summary>
/// The About window's content and its three links: a download, user support, and a
/// privacy page.
/// </summary>
public sealed class AboutViewModel : ObservableObject
{
    readonly ILauncher _launcher;

    /// <summary>Creates the about view model.</summary>
    /// <param name="launcher">Opens the About links.</param>
    public AboutViewModel(ILauncher launcher)
    {
        // Rejected up front so a missing launcher fails at construction rather than later on the
        // first link click.
        ArgumentNullException.ThrowIfNull(launcher);
        _launcher = launcher;
        // The download link is fixed, while support and privacy depend on the current language.
        CheckForUpdates = new RelayCommand(() =>
            _launcher.Open(AppLinks.Download));
        Help = new RelayCommand(OpenHelp);
        // The language is read when the command runs, not when it is built, so a language change
        // after construction still opens the localized page.
        Privacy = new RelayCommand(() => _launcher.Open(AppLinks.Privacy(Strings.Language)));
    }

    /// <summary>Opens the homepage download section.</summary>
    public ICommand CheckForUpdates { get; }

    /// <summary>Opens user support.</summary>
    public ICommand Help { get; }

    /// <summary>Opens the public privacy policy.</summary>
    public ICommand Privacy { get; }

    /// <summary>The window title.</summary>
    public string Title => Strings.Get("about.title");

    /// <summary>The app name.</summary>
    public string Name => Strings.Get("main.evlebex");

    /// <summary>The version line: a marketing version then the build number.</summary>
    public string Version => Strings.Format("about.version", AppInfo.Version, AppInfo.Build);

    /// <summary>The copyright line.</summary>
    public string Copyright => AppInfo.Copyright;

    /// <summary>The update-link label.</summary>
    public string CheckForUpdatesText => Strings.Get("main.check_for_updates");

    /// <summary>The support-link label.</summary>
    public string HelpText => Strings.Get("main.evlebex_help");

    /// <summary>The privacy-link label.</summary>
    public string PrivacyText => Strings.Get("main.privacy_policy");

    /// <summary>Opens the user support section outside the app.</summary>
    public void OpenHelp() => _launcher.Open(AppLinks.Support(Strings.Language));
}
