using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Core.Collections;
using Evlebex.Core.Settings;
using Evlebex.Core.Targets;
using Evlebex.Localization;

namespace Evlebex.App.ViewModels;

/// <summary>
/// One row of an app list. (A <c>record</c> on purpose - value equality is what makes comparing
/// rows useful.)
/// </summary>
public sealed record AppRow(string Identifier, string Name, string Detail, bool Installed, string? IconPath)
{
    /// <summary>
    /// What a screen reader should say for this row. Doubles as the record's display form, so
    /// <see cref="ToString"/> is not the record's default dump.
    /// </summary>
    public string AutomationName => Strings.Format("tray.recent_scan_label", Name, Detail);

    public override string ToString() => AutomationName;
}

/// <summary>
/// What the Safety page shows about one of the two app lists - a block list or an allow list - and
/// what it lets the person do to it: add apps (found among the machine's own programs, or picked
/// from anywhere on its disk), remove them, or put the block list back the way it shipped.
///
/// It follows the settings' <see cref="AppModel.Changed"/> notification, so an edit made elsewhere
/// is shown rather than trodden on when the next add or removal writes the whole settings back.
/// </summary>
public sealed class AppListViewModel : ObservableObject, IDisposable
{
    private readonly AppModel _model;
    private readonly IAppCatalog _catalog;
    private readonly IFileDialogs _files;
    private readonly RelayCommand _remove;

    private IReadOnlyList<AppRow> _rows = Array.Empty<AppRow>();
    private IReadOnlyList<string> _selected = Array.Empty<string>();
    private IReadOnlyList<RunningApp> _running = Array.Empty<RunningApp>();

    public AppListViewModel(AppModel model, IAppCatalog catalog, IFileDialogs files)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(catalog);
        ArgumentNullException.ThrowIfNull(files);

        _model = model;
        _catalog = catalog;
        _files = files;

        AddPrograms = new RelayCommand(PickPrograms);
        _remove = new RelayCommand(RemoveSelected, () => _selected.Count > 0);
        RestoreDefaults = new RelayCommand(() =>
            _model.UpdateSettings(settings => settings with { BlockedApps = BlockListDefaults.Windows.Entries }));
        AddRunning = new RelayCommand(parameter =>
        {
            if (parameter is RunningApp app)
            {
                Add(new[] { app.Identifier });
            }
        });

        // Rows are built before subscribing; a settings change between the two would only be
        // missed until the next change or a manual Refresh.
        Refresh();
        _model.Changed += OnModelChanged;
    }

    public ICommand AddPrograms { get; }

    public ICommand RemoveSelectedApps => _remove;

    public ICommand RestoreDefaults { get; }

    /// <summary>
    /// Adds a program that is running right now (from the catalog's list of them). Takes the
    /// running app as its parameter and adds its identifier.
    /// </summary>
    public ICommand AddRunning { get; }

    /// <summary>What the list shows. Rebuilt whenever the settings change or one is added or removed.</summary>
    public IReadOnlyList<AppRow> Rows
    {
        get => _rows;
        private set => Set(ref _rows, value);
    }

    /// <summary>
    /// The programs that are running right now. Refreshed by <see cref="RefreshRunning"/>, not on
    /// a timer.
    /// </summary>
    public IReadOnlyList<RunningApp> RunningApps
    {
        get => _running;
        private set => Set(ref _running, value);
    }

    /// <summary>
    /// The rows that are selected. <see cref="RemoveSelected"/> removes exactly these; <c>set</c> so
    /// the view can write it back, and it re-evaluates <see cref="RemoveSelectedApps"/> when the
    /// selection changes.
    /// </summary>
    public IReadOnlyList<string> Selected
    {
        get => _selected;
        set
        {
            if (Set(ref _selected, value))
            {
                _remove.NotifyCanExecuteChanged();
            }
        }
    }

    /// <summary>True when this is the allow list; false for the block list.</summary>
    public bool IsAllowList => _model.Settings.AllowlistMode;

    /// <summary>True when <see cref="Rows"/> has nothing in it - the view shows an empty state then.</summary>
    public bool IsEmpty => Rows.Count == 0;

    /// <summary>
    /// True when the block list is not already exactly the Windows default entries (in any order),
    /// so the view, and a screen reader, know the button can do something.
    /// </summary>
    public bool CanRestoreDefaults => !IsAllowList && !SameEntries(
        _model.Settings.BlockedApps, BlockListDefaults.Windows.Entries);

    public string EmptyText => Strings.Get(
        IsAllowList ? "safety.add_the_apps_evlebex_may_type_into" : "safety.no_apps_are_blocked");

    public string AddText => Strings.Get("safety.add_app");

    public string AddRunningText => Strings.Get("safety.add_running_app");

    public string RemoveText => Strings.Get("safety.remove_selected_apps");

    public string RestoreText => Strings.Get("safety.restore_defaults");

    /// <summary>The page this belongs to - an accessibility name, not a visible label.</summary>
    public string Name => Strings.Get("safety.apps");

    /// <summary>
    /// Rebuilds <see cref="Rows"/> from the current settings. Public so the view can ask for it;
    /// normally the settings' change notification does this.
    /// </summary>
    public void Refresh()
    {
        // The list is read from settings each time, so switching between allow and block mode
        // shows the other list on the next refresh.
        var entries = (IsAllowList ? _model.Settings.AllowedApps : _model.Settings.BlockedApps)
            .Select(_catalog.Describe)
            .ToList();

        var nameComparer = StringComparer.CurrentCultureIgnoreCase;

        var rows = new List<AppRow>();
        // Installed apps come first, sorted by display name; uninstalled ones follow, sorted by
        // identifier because they have no display name. Sorting uses the current culture ignoring
        // case to match what the person reads.
        rows.AddRange(entries.Where(entry => entry.Installed)
            .OrderBy(entry => entry.DisplayName, nameComparer)
            .Select(Row));
        rows.AddRange(entries.Where(entry => !entry.Installed)
            .OrderBy(entry => entry.Identifier, nameComparer)
            .Select(Row));
        Rows = rows;

        OnPropertyChanged(nameof(IsAllowList));
        OnPropertyChanged(nameof(IsEmpty));
        OnPropertyChanged(nameof(CanRestoreDefaults));
        OnPropertyChanged(nameof(EmptyText));
    }

    /// <summary>
    /// Asks the catalog for the programs that are running right now, replacing <see cref="RunningApps"/>
    /// with what it found.
    /// </summary>
    public void RefreshRunning() => RunningApps = _catalog.RunningApps();

    /// <summary>
    /// Adds these apps to whichever of the two lists is in use. Adding one already there is quiet
    /// (nothing changes).
    /// </summary>
    public void Add(IEnumerable<string> identifiers)
    {
        ArgumentNullException.ThrowIfNull(identifiers);

        var wanted = identifiers.ToList();

        // The list is read inside the update from the settings passed in, not from a copy taken
        // earlier, so an edit made elsewhere in between is kept rather than overwritten.
        _model.UpdateSettings(settings =>
        {
            var existing = IsAllowList ? settings.AllowedApps : settings.BlockedApps;
            var merged = new List<string>(existing);
            // Checked against merged, which grows as items are added, so duplicates within the
            // same request are also dropped. Matching ignores case: "App.exe" and "app.exe" count
            // as one entry.
            merged.AddRange(wanted.Where(identifier =>
                !merged.Contains(identifier, StringComparer.OrdinalIgnoreCase)));

            return IsAllowList
                ? settings with { AllowedApps = new EquatableArray<string>(merged) }
                : settings with { BlockedApps = new EquatableArray<string>(merged) };
        });
    }

    public void Dispose() => _model.Changed -= OnModelChanged;

    private void PickPrograms()
    {
        // Trailing ellipsis or dots are trimmed because the button label is reused as the dialog
        // title.
        var title = Strings.Get("safety.add_app").TrimEnd('…', '.');
        var pickedPaths = _files.PickPrograms(title);
        if (pickedPaths.Count > 0)
        {
            // Only the file name is kept, so a program picked from any folder is matched by its
            // executable name wherever it runs from.
            Add(pickedPaths.Select(path => AppIdentifiers.Exe(Path.GetFileName(path))));
        }
    }

    private void RemoveSelected()
    {
        // Case-insensitive, matching how Add treats identifiers, so a row removes its entry even
        // if the stored casing differs.
        var removed = new HashSet<string>(_selected, StringComparer.OrdinalIgnoreCase);

        _model.UpdateSettings(settings =>
        {
            var current = IsAllowList ? settings.AllowedApps : settings.BlockedApps;
            var kept = new EquatableArray<string>(current.Where(identifier => !removed.Contains(identifier)));

            return IsAllowList
                ? settings with { AllowedApps = kept }
                : settings with { BlockedApps = kept };
        });

        // The selection is cleared because those rows are gone; this also disables the remove
        // command again.
        Selected = Array.Empty<string>();
    }

    private void OnModelChanged(object? sender, EventArgs e) => Refresh();

    private AppRow Row(AppListEntry entry)
    {
        if (!entry.Installed)
        {
            return new AppRow(
                entry.Identifier, entry.FileName, Strings.Get("safety.not_installed"), false, null);
        }

        return new AppRow(entry.Identifier, entry.DisplayName, entry.FileName, true, entry.IconPath);
    }

    /// <summary>
    /// Order and duplicates are ignored, and case too only on the left side; the defaults are
    /// compared as given.
    /// </summary>
    private static bool SameEntries(IEnumerable<string> left, IEnumerable<string> right) =>
        left.ToHashSet(StringComparer.OrdinalIgnoreCase).SetEquals(right);
}
