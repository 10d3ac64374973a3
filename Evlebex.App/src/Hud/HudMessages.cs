using System.Globalization;
using Evlebex.Core.App;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Unicode;
using Evlebex.Localization;
using Wpf.Ui.Controls;

namespace Evlebex.App.Hud;

/// <summary>The words the HUD gives each outcome.</summary>
/// <remarks>
/// One answer per scan, which matters for batch mode: one HUD line summing the run, not one per
/// code.
/// </remarks>
public static class HudMessages
{
    /// <summary>How long the confirmation stays. Meant to be glanced at, not read.</summary>
    public static readonly TimeSpan TypedDuration = TimeSpan.FromMilliseconds(1200);

    /// <summary>How long a problem stays. Longer, because it asks for a decision.</summary>
    public static readonly TimeSpan ProblemDuration = TimeSpan.FromSeconds(3);

    /// <summary>The most characters of a code a HUD shows. Enough to recognise it, not to read it.</summary>
    public const int MaxCodeCharacters = 40;

    /// <summary>What the HUD shows for one scan, or <c>null</c> when it has nothing to say.</summary>
    public static HudContent? ForScan(ScanPresentation presentation, string hotkey)
    {
        // A scan always carries an outcome and an entry, so only the presentation itself is
        // checked.
        ArgumentNullException.ThrowIfNull(presentation);
        var outcome = presentation.Outcome;
        var entry = presentation.Entry;

        // Typed results are matched first, so a typed result that also carries a reason still reads
        // as success.
        switch (outcome.Decision)
        {
            case { Result: AckResult.Typed } decision:
            {
                // The target falls back to the decision's detail and then to an empty string, so
                // the format always gets a name.
                var target = outcome.TargetName ?? decision.Detail ?? "";
                // A batch of more than one code gets one line counting the run, kept as long as a
                // problem so the count can be read.
                if (entry.IsBatch && presentation.BatchCount > 1)
                {
                    return new HudContent(HudStyle.Success,
                              SymbolRegular.Checkmark24,
                              true,
                              Strings.Plural("hud.typing_into_done", presentation.BatchCount, target),
                              ProblemDuration, true, priority: HudPriority.Low);
                }
                // The HUD shows what was actually typed when that is known, which can differ from
                // the scanned code.
                var sent = DisplayCode(outcome.TypedText ?? entry.Code);
                return new HudContent(HudStyle.Success, SymbolRegular.Checkmark24, true,
                                  Strings.Format("hud.typed_code_into_app", sent, target),
                                  TypedDuration, detail: sent, priority: HudPriority.Low);
            }
            // Any decision with a reason ends here; the note picks between saying nothing, a hint
            // and a warning.
            case { Reason: { } reason }:
                // A cancellation with no other note has nothing for the HUD to add.
                return reason == AckReason.Cancelled && (outcome.Note is null || outcome.Note == LogNote.AppSwitched)
                    ? null
                    // Evlebex's own window was in front, so there was nothing else to type into.
                    : outcome.Note == LogNote.OwnApp
                        ? new HudContent(HudStyle.Info, SymbolRegular.ScanQrCode24, false,
                                         Strings.Get("hud.click_the_app_you_want_to_type_into"), ProblemDuration, priority: HudPriority.Low)
                        : new HudContent(HudStyle.Warning, SymbolRegular.ShieldError24, true,
                                         Message(reason, outcome.Note, outcome.TargetName, entry.DeviceName,
                                                 entry.IsBatch, hotkey), ProblemDuration, priority: HudPriority.Medium);
            // A decision with neither a typed result nor a reason has nothing to show.
            default:
                return null;
        }
    }

    /// <summary>The line the HUD shows for a reason.</summary>
    public static string Message(AckReason reason, LogNote? note, string? targetName, string deviceName, bool isBatch, string hotkey)
    {
        // An interrupted note wins over every reason, because characters already went through and
        // the line must say how many.
        if (note is { } noted)
            switch (noted.Kind)
            {
                case LogNoteKind.Interrupted:
                    return InterruptedMessage(reason, noted.After);
            }
        // Without a target name the sentence still reads, naming the app in front generically.
        var target = targetName ?? Strings.Get("hud.the_app_in_front");
        return reason switch
        {
            AckReason.SecureInput => Strings.Get(note is { Kind: LogNoteKind.SecureDesktop } ? "hud.secure_desktop" : "hud.not_typed_a_password_field_is_active"),
            AckReason.BlockedApp => note?.Kind switch
            {
                LogNoteKind.NotAllowed => Strings.Format("hud.not_typed_isnt_on_your_list_of_apps_to_type_into", target),
                LogNoteKind.FocusElsewhere => Strings.Format("hud.not_typed_has_the_keyboard_focus", target),
                LogNoteKind.OwnApp => Strings.Get("hud.click_the_app_you_want_to_type_into"),
                LogNoteKind.AppSwitched => Strings.Format(isBatch ? "hud.batch_stopped_came_to_the_front" : "hud.not_typed_came_to_the_front", target),
                LogNoteKind.ElevatedTarget => Strings.Format("hud.elevated_target", target),
                _ => Strings.Format("hud.not_typed_is_blocked_in_safety_settings", target),
            },
            AckReason.Paused => Strings.Format("hud.not_typed_evlebex_is_paused", hotkey),
            AckReason.OutputOff => Strings.Get("hud.not_typed_typing_is_turned_off"),
            AckReason.DeviceDisabled => Strings.Format("hud.not_typed_is_turned_off_in_evlebex", deviceName),
            AckReason.TooLong => Strings.Get("hud.not_typed_the_code_is_too_long"),
            AckReason.Empty => Strings.Get("hud.not_typed_the_code_is_empty"),
            AckReason.InvalidCharacters => Strings.Get("hud.not_typed_the_code_has_characters_other_than"),
            AckReason.Cancelled => Strings.Get(note is { Kind: LogNoteKind.ModifierHeld } ? "hud.modifier_held" : "hud.cancelled_nothing_more_was_typed"),
            _ => Strings.Get("hud.not_typed_evlebex_couldnt_handle_this_scan"),
        };
    }

    /// <summary>The sentence a batch that stops says about the characters that already went through.</summary>
    public static string InterruptedMessage(AckReason reason, int count) => Strings.Plural(reason switch
    {
        AckReason.SecureInput => "hud.stopped_after_characters_a_password_field_became",
        AckReason.Paused => "hud.stopped_after_characters_evlebex_was_paused",
        AckReason.Cancelled => "hud.stopped_after_characters_cancelled",
        AckReason.DeviceDisabled => "hud.stopped_after_characters_the_iphone_was_turned",
        _ => "hud.stopped_after_characters_another_app_came_to_the",
    }, count);

    /// <summary>What the HUD says while PressEnter counts down before it commits a field.</summary>
    /// <remarks>It names the app the code is aimed at, while the code has not gone anywhere yet.</remarks>
    public static HudContent Countdown(CountdownNotice notice, int remaining)
    {
        ArgumentNullException.ThrowIfNull(notice);
        return new(HudStyle.Info, SymbolRegular.Timer24, false,
            Strings.Plural("hud.typing_into_countdown", remaining, notice.TargetName),
            null, true, remaining, priority: HudPriority.High);
    }

    /// <summary>What pausing and resuming settle, in the same words the menu gives them.</summary>
    public static HudContent PauseChanged(bool paused, string hotkey)
        => paused
            ? new HudContent(HudStyle.Info, SymbolRegular.Pause24, true,
                             Strings.Format("hud.evlebex_paused_press_to_resume", hotkey), TypedDuration, priority: HudPriority.Low)
            : new HudContent(HudStyle.Info, SymbolRegular.Play24, true,
                             Strings.Get("hud.evlebex_resumed"), TypedDuration, priority: HudPriority.Low);

    /// <summary>The code as the HUD shows it, cut in the middle when it is long.</summary>
    public static string DisplayCode(string code)
    {
        // Counting is by text elements, so combining marks and surrogate pairs count as one
        // character each.
        var visible = CodeDisplay.Visible(code);
        var elements = StringInfo.ParseCombiningCharacters(visible);
        if (elements.Length <= MaxCodeCharacters)
            return visible;

        // Keeps what lets the code be recognised, at either end. Cut at whole text elements.
        const int head = MaxCodeCharacters / 2 - 1;
        // With 40 characters, the head is 19 and the tail 20; those plus the ellipsis make exactly
        // 40.
        const int tail = MaxCodeCharacters - 1 - head;
        var graphemes = new StringInfo(visible);
        // The tail starts 20 elements from the end, so no element is split across the cut.
        return $"{graphemes.SubstringByTextElements(0, head)}…{graphemes.SubstringByTextElements(elements.Length - tail, tail)}";
    }
}
