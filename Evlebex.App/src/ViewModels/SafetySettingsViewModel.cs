/*
 * Backs the Safety section of the settings window, which sets the countdown mode, the choice
 * between allowing only some apps or any app except blocked ones, and the limits on scans per
 * second and code length. Each setter compares the new value with the shared settings and calls
 * Write only when it differs. The numeric setters first round and clamp the value, and they always
 * raise a change notification so the box shows the stored value again. Refresh and Dispose act on
 * the app list first and then on the base section.
 */
using System.Collections.Generic;
using Evlebex.App.Model;
using Evlebex.Core.Settings;
using Evlebex.Localization;

namespace Evlebex.App.ViewModels;

/// <summary>Settings ▸ Safety — the rules about which apps scans may be typed into,
/// and how fast and how long they may be.</summary>
public sealed class SafetySettingsViewModel : SettingsSectionViewModel
{
    /// <summary>Code length snaps to multiples of 16 characters.</summary>
    public const int CodeLengthStep = 16;

    /// <summary>
    /// The base constructor checks the model. This constructor checks the app list and builds the
    /// three countdown choices in a fixed order, each with a localized label.
    /// </summary>
    public SafetySettingsViewModel(AppModel model, AppListViewModel apps)
        : base(model)
    {
        ArgumentNullException.ThrowIfNull(apps);
        Apps = apps;
        NoticeOptions =
        [
            new ChoiceOption<NoticeMode>(NoticeMode.Off, Strings.Get("general.off")),
            new ChoiceOption<NoticeMode>(NoticeMode.Batches, Strings.Get("safety.countdown_for_batches")),
            new ChoiceOption<NoticeMode>(NoticeMode.EveryScan, Strings.Get("safety.countdown_for_every_scan")),
        ];
    }

    public AppListViewModel Apps { get; }

    public IReadOnlyList<ChoiceOption<NoticeMode>> NoticeOptions { get; }

    public NoticeMode Notice
    {
        get => Settings.Notice;
        set
        {
            // Writing only when the value differs avoids an UpdateSettings call when the combo box
            // sends back the value it already holds.
            if (value != Settings.Notice)
                Write(settings => settings with { Notice = value });
        }
    }

    public bool OnlyTheseApps
    {
        get => Settings.AllowlistMode;
        set
        {
            if (value != Settings.AllowlistMode)
                Write(settings => settings with { AllowlistMode = value });
        }
    }

    /// <summary>
    /// This property raises no notification of its own. It updates with the other bindings when
    /// Reread raises a change for every property.
    /// </summary>
    public bool ShowsBlockList => !Settings.AllowlistMode;

    public double? ScansPerSecond
    {
        get => Settings.MaxScansPerSecond;
        set
        {
            // A null value, such as from a cleared number box, writes nothing. The value is
            // rounded away from zero, so 2.5 becomes 3, and then clamped to ScansPerSecondRange.
            if (value is { } raw)
            {
                var clamped = AppSettings.ScansPerSecondRange.Clamp(
                    (int)Math.Round(raw, MidpointRounding.AwayFromZero));
                if (clamped != Settings.MaxScansPerSecond)
                    Write(settings => settings with { MaxScansPerSecond = clamped });
            }

            // This is raised even when nothing was written, so a rejected or out-of-range entry is
            // replaced in the box by the stored value.
            OnPropertyChanged();
        }
    }

    public double? CodeLength
    {
        get => Settings.MaxCodeLength;
        set
        {
            if (value is { } raw)
            {
                // The value is snapped to the nearest multiple of 16 and then clamped. For
                // example, 40 gives 40/16 = 2.5, which rounds to 3, giving 48. 23 gives 1.4375,
                // which rounds to 1, giving 16. The clamp comes last, so the range wins over the
                // step.
                var snapped = AppSettings.CodeLengthRange.Clamp(
                    (int)Math.Round(raw / CodeLengthStep, MidpointRounding.AwayFromZero) * CodeLengthStep);
                if (snapped != Settings.MaxCodeLength)
                    Write(settings => settings with { MaxCodeLength = snapped });
            }

            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The plural form is chosen by the stored length, not by the text in the box.
    /// </summary>
    public string CodeLengthWords => Strings.Plural("safety.characters", Settings.MaxCodeLength);

    public string BeforeTypingHeading => Strings.Get("safety.before_typing");

    public string BeforeTypingNote => Strings.Get("safety.a_batch_is_a_group_of_scans_sent_at_once_such_as");

    public string AppsHeading => Strings.Get("safety.apps");

    public string TypeIntoText => Strings.Get("safety.type_into");

    public string AnyAppText => Strings.Get("safety.any_app_except_blocked_apps");

    public string OnlyTheseText => Strings.Get("safety.only_these_apps");

    public string BlockListNote => Strings.Get("safety.terminals_built_into_other_apps_such_as_code");

    public string LimitsHeading => Strings.Get("safety.limits");

    public string ScansPerSecondText => Strings.Get("safety.max_scans_per_second");

    public string CodeLengthText => Strings.Get("safety.max_code_length");

    public string AlwaysOnHeading => Strings.Get("safety.always_on");

    public string PairingNote => Strings.Get("safety.pairing_always_needs_your_approval_with_the_6");

    public string PasswordNote => Strings.Get("safety.evlebex_never_types_while_a_password_field_is");

    public override void Refresh()
    {
        // The app list is re-read before the base raises the change for every property of this
        // section.
        Apps.Refresh();
        base.Refresh();
    }

    public override void Dispose()
    {
        // The section also disposes the app list it was given, so that list must not be shared
        // with another owner that disposes it.
        Apps.Dispose();
        base.Dispose();
    }
}
