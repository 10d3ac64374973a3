/*
 * Keeps an observable list of device rows in step with the model's device list, reusing each row
 * by its Id so that rows are inserted, updated, moved and removed rather than the collection being
 * rebuilt. The constructor fills the list once and then listens for model changes, each of which
 * runs the same Refresh; Dispose stops listening. Rows call back into SetEnabled and Remove, which
 * go through the device actions and the alert presenter and leave the visible outcome to the next
 * model change. When a write fails, the row is reverted through the dispatcher.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Evlebex.App.Formatting;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Core.Pipeline;
using Evlebex.Localization;

namespace Evlebex.App.ViewModels;

/// <summary>
/// iPhones this Mac knows: which are connected, the pairing action, and the switch that decides whether
/// scans from each one are typed.
///
/// A mirror of <see cref="AppModel.Devices"/>: rows are added, removed and moved rather than the collection
/// being replaced.
/// </summary>
public sealed class DevicesViewModel : ObservableObject, IDisposable
{
    private readonly AppModel _model;
    private readonly IDeviceActions _actions;
    private readonly IAlertPresenter _alerts;
    private readonly IClock _clock;
    private readonly IUiDispatcher _dispatcher;

    /// <summary>
    /// After every Refresh this holds one row per device, in the same order as the model's list.
    /// </summary>
    public ObservableCollection<DeviceRowViewModel> Rows { get; } = new();

    public DevicesViewModel(
        AppModel model, IShellNavigator navigator, IDeviceActions actions, IAlertPresenter alerts,
        IClock clock, IUiDispatcher dispatcher)
    {
        ArgumentNullException.ThrowIfNull(model);
        ArgumentNullException.ThrowIfNull(navigator);
        ArgumentNullException.ThrowIfNull(actions);
        ArgumentNullException.ThrowIfNull(alerts);
        ArgumentNullException.ThrowIfNull(clock);
        ArgumentNullException.ThrowIfNull(dispatcher);

        _model = model;
        _actions = actions;
        _alerts = alerts;
        _clock = clock;
        _dispatcher = dispatcher;

        Pair = new RelayCommand(navigator.PresentPairing);

        // The rows are filled before subscribing, so the window has its contents from the start.
        Refresh();
        _model.Changed += OnModelChanged;
    }

    public bool IsEmpty => Rows.Count == 0;

    public ICommand Pair { get; }

    public string Title => Strings.Get("main.devices");

    /// <summary>The empty state's action, the same words the bar's button has.</summary>
    public string PairText => Strings.Get("main.pair_iphone");

    public string EmptyTitle => Strings.Get("devices.no_iphone_paired");
    public string EmptyMessage => Strings.Get("devices.pair_your_iphone_to_type_its_scans_on_this_mac");
    public string Footer => Strings.Get("devices.turning_an_iphone_off_keeps_it_paired_its_new");

    public void Refresh()
    {
        IReadOnlyList<DeviceInfo> devices = _model.Devices;

        // When index i is reached, the rows before it already match devices 0 to i-1. The device's
        // row is therefore either inserted or moved into place at i. With rows [B, A] and devices
        // [A, B], index 0 moves A from 1 to 0, and index 1 finds B already at 1.
        for (int index = 0; index < devices.Count; index++)
        {
            string status = StatusLine(devices[index]);

            DeviceRowViewModel? existing = Rows.FirstOrDefault(row => row.Id == devices[index].Id);
            if (existing is null)
            {
                Rows.Insert(index, new DeviceRowViewModel(this, devices[index], status));
                continue;
            }

            existing.Update(devices[index], status);

            int current = Rows.IndexOf(existing);
            if (current != index)
            {
                Rows.Move(current, index);
            }
        }

        // Any row beyond what the first loop placed belongs to a device that no longer exists.
        // Walking backwards keeps the remaining indices valid while removing.
        for (int index = Rows.Count - 1; index >= 0; index--)
        {
            if (devices.All(device => device.Id != Rows[index].Id))
            {
                Rows.RemoveAt(index);
            }
        }

        // IsEmpty is computed from Rows, so it is raised by hand after every refresh.
        OnPropertyChanged(nameof(IsEmpty));
    }

    public void Dispose() => _model.Changed -= OnModelChanged;

    /// <summary>
    /// The switch has already moved when the setting is written, so the write's answer is checked: a
    /// toggle that did not hold is handed back to the row rather than left contradicting what is saved.
    /// </summary>
    internal void SetEnabled(DeviceRowViewModel row, bool enabled)
    {
        // On success nothing is touched here, because the model's change notification updates the
        // row.
        if (_actions.SetEnabled(row.Id, enabled))
        {
            return;
        }

        // Posted so that the row re-reads AcceptsScans after the binding's current write has
        // finished.
        _dispatcher.Post(row.Revert);
        _alerts.Show(AppAlerts.SaveFailed());
    }

    internal void Remove(DeviceRowViewModel row)
    {
        // Any answer but the primary one leaves the device paired.
        if (_alerts.Show(AppAlerts.RemoveDevice(row.Device)) != AlertOutcome.Primary)
        {
            return;
        }

        if (!_actions.Remove(row.Id))
        {
            _alerts.Show(AppAlerts.SaveFailed());
        }
    }

    private void OnModelChanged(object? sender, EventArgs e) => Refresh();

    /// <summary>
    /// Builds up to three parts: the connection state or last-seen time, the platform, and a
    /// turned-off marker. These are joined with the catalogue's separator.
    /// </summary>
    private string StatusLine(DeviceInfo device)
    {
        var parts = new List<string>(3);

        if (device.IsConnected)
        {
            parts.Add(Strings.Get("devices.connected"));
        }
        else
        {
            if (device.LastSeenAt is { } lastSeen)
            {
                parts.Add(Strings.Format("devices.last_seen", RelativeTime.Format(
                    lastSeen,
                    _clock.UtcNow,
                    _clock.TimeZone,
                    Strings.Language,
                    AppFormats.Culture)));
            }
            else
            {
                parts.Add(Strings.Get("devices.not_connected"));
            }
        }

        if (DeviceText.Platform(device) is { } platform)
        {
            parts.Add(platform);
        }

        if (!device.Enabled)
        {
            parts.Add(Strings.Get("devices.turned_off"));
        }

        return string.Join(Strings.Get("devices.separator"), parts);
    }
}
