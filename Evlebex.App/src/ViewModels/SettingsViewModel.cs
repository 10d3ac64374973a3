/*
 * Holds the five settings sections and the selected tab, and supplies the localized tab titles.
 * Only the visible section is told to re-read the shared settings, both when the tab changes and
 * when Refresh is called directly. Dispose passes on to every section, which detaches each from
 * the model's change event.
 */
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Localization;
using Evlebex.AppModel;

namespace Evlebex.App.ViewModels;

/// <summary>The settings window: one tab per section, each backed by a section view
/// model that reads the shared <see cref="Core.Settings.AppSettings"/>.</summary>
public sealed class SettingsViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// This starts at the default value of SettingsTab until a tab is selected.
    /// </summary>
    private SettingsTab _selected;

    public SettingsViewModel(
        GeneralSettingsViewModel general,
        OutputSettingsViewModel output,
        SafetySettingsViewModel safety,
        LogSettingsViewModel log,
        NetworkSettingsViewModel network)
    {
        // All five sections are required. A missing one fails here instead of at the first tab
        // switch or at dispose time.
        ArgumentNullException.ThrowIfNull(general);
        ArgumentNullException.ThrowIfNull(output);
        ArgumentNullException.ThrowIfNull(safety);
        ArgumentNullException.ThrowIfNull(log);
        ArgumentNullException.ThrowIfNull(network);
        General = general;
        Output = output;
        Safety = safety;
        Log = log;
        Network = network;
    }

    public GeneralSettingsViewModel General { get; }

    public OutputSettingsViewModel Output { get; }

    public SafetySettingsViewModel Safety { get; }

    public LogSettingsViewModel Log { get; }

    public NetworkSettingsViewModel Network { get; }

    public SettingsTab SelectedTab
    {
        get => _selected;
        set
        {
            // The section is refreshed only when Set reports a real change, so selecting the
            // current tab again does no work.
            if (Set(ref _selected, value))
                Refresh();
        }
    }

    public string Title => Strings.Get("settings.title");

    public string GeneralTitle => Strings.Get("settings.general");

    public string OutputTitle => Strings.Get("overview.output");

    public string SafetyTitle => Strings.Get("settings.safety");

    public string LogTitle => Strings.Get("main.log");

    public string NetworkTitle => Strings.Get("settings.network");

    /// <summary>Re-reads the visible section — used both when the settings window opens
    /// and when the user switches tab.</summary>
    public void Refresh()
    {
        // Only the selected section re-reads. Hidden sections are left until their tab is chosen.
        switch (SelectedTab)
        {
            case SettingsTab.General:
                General.Refresh();
                break;
            case SettingsTab.Output:
                Output.Refresh();
                break;
            case SettingsTab.Safety:
                Safety.Refresh();
                break;
            case SettingsTab.Log:
                Log.Refresh();
                break;
            // The default arm covers the Network tab and any other tab value, so some section
            // always refreshes.
            default:
                Network.Refresh();
                break;
        }
    }

    public void Dispose()
    {
        // Every section is disposed whichever tab is selected, so each one unsubscribes from the
        // model's change event.
        General.Dispose();
        Output.Dispose();
        Safety.Dispose();
        Log.Dispose();
        Network.Dispose();
    }
}
