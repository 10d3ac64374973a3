using System.Windows.Input;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Core.App;
using Evlebex.Core.Settings;
using Evlebex.Localization;

namespace Evlebex.App.ViewModels;

/// <summary>
/// Startup, sound, the HUD, awake-ness and the pause shortcut.
/// </summary>
public sealed class GeneralSettingsViewModel : SettingsSectionViewModel
{
    private readonly IStartupEntry _startup;
    private readonly ISoundPlayer _sounds;
    private readonly IAlertPresenter _alerts;
    private readonly IUiDispatcher _dispatcher;

    public GeneralSettingsViewModel(
        AppModel model, IStartupEntry startup, ISoundPlayer sounds,
        IAlertPresenter alerts, IUiDispatcher dispatcher)
        : base(model)
    {
        ArgumentNullException.ThrowIfNull(startup);
        ArgumentNullException.ThrowIfNull(sounds);
        ArgumentNullException.ThrowIfNull(alerts);
        ArgumentNullException.ThrowIfNull(dispatcher);

        _startup = startup;
        _sounds = sounds;
        _alerts = alerts;
        _dispatcher = dispatcher;

        OpenStartupSettings = new RelayCommand(startup.OpenSettings);
        SoundOptions =
        [
            new ChoiceOption<SoundStyle>(SoundStyle.ClassicScanner, Strings.Get("general.classic_scanner")),
            new ChoiceOption<SoundStyle>(SoundStyle.WindowsSounds, Strings.Get("general.mac_alert_sounds")),
            new ChoiceOption<SoundStyle>(SoundStyle.Off, Strings.Get("general.off")),
        ];
        HudOptions =
        [
            new ChoiceOption<HudMode>(HudMode.Always, Strings.Get("general.always")),
            new ChoiceOption<HudMode>(HudMode.ProblemsOnly, Strings.Get("general.only_for_problems")),
            new ChoiceOption<HudMode>(HudMode.Never, Strings.Get("general.never")),
        ];
    }

    public ICommand OpenStartupSettings { get; }

    /// <summary>
    /// Reads the startup entry's state. When the platform refuses a change, the switch snaps back and the
    /// user is offered the settings page instead of a value that is not true.
    /// </summary>
    public bool StartsWithWindows
    {
        get
        {
            // An entry still waiting for approval is shown as on, and NeedsApproval adds the note
            // explaining why.
            return _startup.State is StartupState.Enabled or StartupState.RequiresApproval;
        }
        set
        {
            // Setting the value already shown skips TrySet but still raises the changes, so the
            // switch and its note match the real state again.
            if (value == StartsWithWindows || _startup.TrySet(value))
            {
                OnPropertyChanged(nameof(StartsWithWindows));
                OnPropertyChanged(nameof(NeedsApproval));
                return;
            }

            // Snap the binding back once the current change has finished, then ask.
            _dispatcher.Post(() => OnPropertyChanged(nameof(StartsWithWindows)));

            // Only the primary answer opens the settings page; the switch has already been queued
            // to snap back either way.
            if (_alerts.Show(AppAlerts.StartupFailed()) == AlertOutcome.Primary)
            {
                _startup.OpenSettings();
            }
        }
    }

    public bool CanChangeStartup => _startup.State != StartupState.Unavailable;

    /// <summary>True while the platform still waits for the user to approve the startup entry.</summary>
    public bool NeedsApproval => _startup.State == StartupState.RequiresApproval;

    public string StartupText => Strings.Get("general.open_evlebex_when_i_log_in");
    public string StartupNote => Strings.Get("general.allow_evlebex_in_login_items_settings_to_finish");
    public string OpenStartupSettingsText => Strings.Get("alert.open_login_items_settings");

    public IReadOnlyList<ChoiceOption<SoundStyle>> SoundOptions { get; }

    /// <summary>Each distinct value plays the cue once, so picking a sound is also how it is heard.</summary>
    public SoundStyle Sound
    {
        get => Settings.SoundStyle;
        set
        {
            if (value == Settings.SoundStyle)
            {
                return;
            }

            // Saved before the cue plays, so the sound is played in the newly chosen style, and
            // Off is passed on like any other value.
            Write(settings => settings with { SoundStyle = value });
            _sounds.Play(SoundCue.Typed, value);
        }
    }

    public string SoundText => Strings.Get("general.sound");

    public IReadOnlyList<ChoiceOption<HudMode>> HudOptions { get; }

    public HudMode Hud
    {
        get => Settings.HudMode;
        set
        {
            if (value != Settings.HudMode)
            {
                Write(settings => settings with { HudMode = value });
            }
        }
    }

    public string HudText => Strings.Get("general.show_hud");
    public string HudNote => Strings.Get("general.the_hud_briefly_shows_each_scan_near_the_top_of");

    /// <summary>Applied immediately.</summary>
    public bool KeepAwake
    {
        get => Settings.KeepAwakeWhileConnected;
        set
        {
            if (value != Settings.KeepAwakeWhileConnected)
            {
                Write(settings => settings with { KeepAwakeWhileConnected = value });
            }
        }
    }

    public string KeepAwakeText => Strings.Get("general.keep_this_mac_awake_while_an_iphone_is_connected");
    public string KeepAwakeNote => Strings.Get("general.evlebex_always_stays_responsive_while_an_iphone");

    public string ShortcutHeading => Strings.Get("general.shortcut");
    public string ShortcutText => Strings.Get("general.pause_or_resume_typing");

    /// <summary>The chord as saved in the settings.</summary>
    public string Hotkey => Settings.PauseHotkey;

    public bool HotkeyUnavailable => !Model.Status.HotkeyAvailable;

    /// <summary>Shown when the shortcut could not be registered.</summary>
    public string HotkeyNote => Strings.Format("general.another_app_is_using_so_the_shortcut_is", Settings.PauseHotkey);
}
