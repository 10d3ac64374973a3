using System.Windows.Input;
using Evlebex.App.Formatting;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using Evlebex.Localization;

namespace Evlebex.App.ViewModels;

/// <summary>
/// CSV logging: whether each scan is saved to a csv file and in which folder, plus clearing the log kept in
/// the app.
/// </summary>
public sealed class LogSettingsViewModel : SettingsSectionViewModel
{
    private readonly AppPaths _paths;
    private readonly IFileDialogs _files;
    private readonly ILauncher _launcher;
    private readonly IAlertPresenter _alerts;
    private readonly ILogActions _actions;
    private readonly IClock _clock;
    private readonly RelayCommand _clear;

    public LogSettingsViewModel(
        AppModel model, AppPaths paths, IFileDialogs files, ILauncher launcher,
        IAlertPresenter alerts, ILogActions actions, IClock clock)
        : base(model)
    {
        ArgumentNullException.ThrowIfNull(paths);
        ArgumentNullException.ThrowIfNull(files);
        ArgumentNullException.ThrowIfNull(launcher);
        ArgumentNullException.ThrowIfNull(alerts);
        ArgumentNullException.ThrowIfNull(actions);
        ArgumentNullException.ThrowIfNull(clock);

        _paths = paths;
        _files = files;
        _launcher = launcher;
        _alerts = alerts;
        _actions = actions;
        _clock = clock;

        ChooseFolder = new RelayCommand(PickFolder);
        ShowFolder = new RelayCommand(() => _launcher.ShowFolder(Folder));
        // Clearing is enabled only while the log holds entries; Reread raises the check again when
        // the model changes.
        _clear = new RelayCommand(ClearLog, () => Model.Log.Count > 0);
    }

    public ICommand ChooseFolder { get; }
    public ICommand ShowFolder { get; }
    public ICommand Clear => _clear;

    public bool CsvEnabled
    {
        get => Settings.CsvEnabled;
        set
        {
            if (value != Settings.CsvEnabled)
            {
                // csvFolderPath is deliberately left alone: a folder chosen once should still be where the
                // next scan goes after the log has been switched right off and on again.
                Write(settings => settings with { CsvEnabled = value });
            }
        }
    }

    /// <summary>
    /// Comes from the paths helper, which decides the folder to show when the settings hold none.
    /// </summary>
    public string Folder => _paths.CsvFolder(Settings);

    /// <summary>
    /// Why the last scan was not written to the csv file, or null when logging is off or the write worked.
    /// </summary>
    public string? Warning =>
        !Settings.CsvEnabled
            ? null
            : Model.Status.CsvWrite switch
            {
                CsvWriteResult.Failed => Strings.Get("log_settings.evlebex_couldnt_write_to_this_folder_choose"),
                CsvWriteResult.RefusedUnsafeFile =>
                    Strings.Get("log_settings.not_written_to_the_csv_log_the_file_is_a_link_or"),
                _ => null,
            };

    public bool HasWarning => Warning is not null;

    public string ScanCount => AppFormats.Number(Model.Log.Count);

    public string CsvText => Strings.Get("log_settings.save_every_scan_to_a_csv_file");
    public string FolderText => Strings.Get("log_settings.folder");
    public string ChooseText => Strings.Get("log_settings.choose");
    public string ShowText => Strings.Get("log_settings.reveal_in_finder");

    /// <summary>
    /// The note names an example file, produced by the same formatter the log uses so the two cannot
    /// disagree.
    /// </summary>
    public string FileNote => Strings.Format(
        "log_settings.a_new_file_each_month_such_as_utf_8_opens_in",
        CsvLogger.FileName(_clock.UtcNow, _clock.TimeZone));

    public string InEvlebexHeading => Strings.Get("log_settings.in_evlebex");
    public string ScansText => Strings.Get("log_settings.scans_in_the_log");
    public string ClearText => Strings.Get("log.clear_log");

    protected override void Reread()
    {
        base.Reread();
        // The command's availability depends on the log count, which binding does not watch, so it
        // is raised whenever the settings are read again.
        _clear.NotifyCanExecuteChanged();
    }

    private void PickFolder()
    {
        string? chosen = _files.PickFolder(Folder, Strings.Get("log_settings.choose_prompt"));

        // Only a folder actually chosen: cancelling leaves the setting exactly as it was.
        if (chosen is { Length: > 0 })
        {
            Write(settings => settings with { CsvFolderPath = chosen });
        }
    }

    private void ClearLog()
    {
        // Anything other than the primary answer leaves the log untouched.
        if (_alerts.Show(AppAlerts.ClearLog()) != AlertOutcome.Primary)
        {
            return;
        }

        // Nothing is refreshed here; the count and the command are expected to update when the
        // model raises its change.
        _actions.Clear();
    }
}
