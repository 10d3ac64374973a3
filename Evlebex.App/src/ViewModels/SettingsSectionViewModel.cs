using Evlebex.App.Mvvm;
using Evlebex.Core.Settings;

namespace Evlebex.App.ViewModels;

/// <summary>What each settings section has in common: it reads the one shared
/// <see cref="Core.Settings.AppSettings"/> and writes it back through
/// <see cref="AppModel.UpdateSettings"/>.</summary>
public abstract class SettingsSectionViewModel : ObservableObject, IDisposable
{
    protected SettingsSectionViewModel(AppModel model)
    {
        // Subscribing below would fail later with a less clear error, so a null model is rejected
        // here.
        ArgumentNullException.ThrowIfNull(model);
        Model = model;
        // The model holds this section through the event until Dispose unsubscribes. An undisposed
        // section keeps re-reading after its window is gone.
        model.Changed += OnModelChanged;
    }

    protected AppModel Model { get; }

    /// <summary>The shared settings this section reads and edits.</summary>
    protected AppSettings Settings => Model.Settings;

    /// <summary>Applies one edit to the shared settings.</summary>
    protected void Write(Func<AppSettings, AppSettings> change) => Model.UpdateSettings(change);

    /// <summary>Re-reads this section's half of the shared settings — called when a
    /// section becomes visible.</summary>
    public virtual void Refresh() => Reread();

    /// <summary>
    /// Must run once per instance. Overrides release their own children and then call this.
    /// </summary>
    public virtual void Dispose() => Model.Changed -= OnModelChanged;

    /// <summary>Re-pushes this section's bindings after the shared settings changed.</summary>
    protected virtual void Reread() => OnPropertyChanged(string.Empty);

    /// <summary>
    /// Runs on every settings change from any section, not only this one's.
    /// </summary>
    private void OnModelChanged(object? sender, EventArgs e) => Reread();
}
