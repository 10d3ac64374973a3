using System.Windows.Input;
using Evlebex.App.Formatting;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Localization;

namespace Evlebex.App.ViewModels;

/// <summary>
/// One iPhone as the devices window lists it: what it is, whether scans from it are typed on this Mac, and
/// the commands for doing anything else about it.
///
/// The switch is bound rather than read and written on click: <see cref="DevicesViewModel"/> learns of a
/// change from the model's notification and updates the row. Binding also gives the control its automation
/// name and its tooltip.
/// </summary>
public sealed class DeviceRowViewModel : ObservableObject
{
    private readonly DevicesViewModel _owner;
    private DeviceInfo _device;
    private string _statusText;

    internal DeviceRowViewModel(DevicesViewModel owner, DeviceInfo device, string statusText)
    {
        _owner = owner;
        _device = device;
        _statusText = statusText;

        Remove = new RelayCommand(() => _owner.Remove(this));
    }

    public string Id => _device.Id;

    /// <summary>The settings record this row shows, for the host's commands to be run against.</summary>
    internal DeviceInfo Device => _device;

    /// <summary>The custom name when the iPhone has one, otherwise what it announced about itself.</summary>
    public string Title => DeviceText.Title(_device);

    public bool IsConnected => _device.IsConnected;

    public string StatusText => _statusText;

    /// <summary>
    /// Bound to the switch; a change is passed to the owner, which reverts the row if it could not be saved.
    /// </summary>
    public bool AcceptsScans
    {
        // The getter always reads the device record, so raising a change for this property puts
        // the switch back to the saved value.
        get => _device.Enabled;
        set
        {
            // Binding may write back the value it already holds; passing only real changes keeps
            // the owner from saving the same value twice.
            if (value != _device.Enabled)
            {
                _owner.SetEnabled(this, value);
            }
        }
    }

    public string SwitchName => Strings.Format("devices.accept_scans_from", Title);

    public string SwitchToolTip =>
        Strings.Get(_device.Enabled
            ? "devices.turn_off_to_stop_typing_scans_from_this_iphone"
            : "devices.turn_on_to_accept_scans_from_this_iphone");

    public string MoreName => Strings.Format("devices.more_options_for", Title);
    public string MoreToolTip => Strings.Get("devices.more_options");

    /// <summary>The label of the remove menu item.</summary>
    public string RemoveText => Strings.Get("devices.remove_menu_item");

    /// <summary>The name the row is read out by.</summary>
    public string AutomationName => Strings.Format("tray.recent_scan_label", Title, StatusText);

    public ICommand Remove { get; }

    public override string ToString() => AutomationName;

    internal void Update(DeviceInfo device, string statusText)
    {
        _device = device;
        _statusText = statusText;
        // Everything that can change, and the switch in particular: some other control may have written
        // the enabled flag, and the window still has to end up showing what is true.
        OnPropertyChanged(string.Empty);
    }

    /// <summary>Undo a switch toggle that was not allowed to happen.</summary>
    internal void Revert() => OnPropertyChanged(nameof(AcceptsScans));
}
