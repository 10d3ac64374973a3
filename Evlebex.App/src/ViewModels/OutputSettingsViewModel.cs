/*
 * Backs the output section of settings. Every property reads straight from Settings, and every
 * setter hands Write a copy of the settings with one field changed, so this view model keeps no
 * state of its own beyond the option lists and the template editor it owns. Setters compare
 * against the current value first, so a control that sends back the value it already shows writes
 * nothing. One nullable setting drives two controls: null means the group separator is removed,
 * and any string means it is replaced by that string. Preview is rebuilt from the settings on
 * every read.
 */
using System.Windows.Input;
using Evlebex.App.Mvvm;
using Evlebex.Core.Output;
using Evlebex.Core.Settings;
using Evlebex.Localization;

namespace Evlebex.App.ViewModels;

public sealed class OutputSettingsViewModel : SettingsSectionViewModel
{
    /// <summary>
    /// The replacement a fresh section gets, readable where the group-separator byte has no
    /// glyph. Any text works.
    /// </summary>
    public const string DefaultReplacement = "|";

    /// <summary>
    /// The option lists and their labels are built once here, so their text is whatever Strings
    /// returns at construction.
    /// </summary>
    public OutputSettingsViewModel(AppModel model) : base(model)
    {
        Template = new TemplateEditorViewModel(model);
        // Writes the Unicode character set even when it is already chosen, unlike the CharacterSet
        // setter, which skips an unchanged value.
        UseAnyText = new RelayCommand(() => Write(settings =>
            settings with { CharacterSet = OutputCharacterSet.Unicode }));
        ModeOptions =
        [
            new ChoiceOption<OutputMode>(OutputMode.Type, Strings.Get("output.mode.type")),
            new ChoiceOption<OutputMode>(OutputMode.Paste, Strings.Get("output.paste")),
            new ChoiceOption<OutputMode>(OutputMode.Off, Strings.Get("general.off")),
        ];
        SpeedOptions =
        [
            new ChoiceOption<TypingSpeed>(TypingSpeed.Fast, Strings.Get("output.fast")),
            new ChoiceOption<TypingSpeed>(TypingSpeed.Normal, Strings.Get("output.normal")),
            new ChoiceOption<TypingSpeed>(TypingSpeed.Careful, Strings.Get("output.careful")),
        ];
        InputMethodOptions =
        [
            new ChoiceOption<InputMethodBehavior>(InputMethodBehavior.PasteText,
                Strings.Get("output.paste_text_type_keys")),
            new ChoiceOption<InputMethodBehavior>(InputMethodBehavior.SwitchToEnglish,
                Strings.Get("output.switch_to_abc_while_typing")),
            new ChoiceOption<InputMethodBehavior>(InputMethodBehavior.TypeAnyway,
                Strings.Get("output.type_anyway")),
        ];
        LineBreakOptions =
        [
            new ChoiceOption<LineBreakHandling>(LineBreakHandling.Space, Strings.Get("output.space")),
            new ChoiceOption<LineBreakHandling>(LineBreakHandling.Tab, Strings.Get("output.tab_key")),
            new ChoiceOption<LineBreakHandling>(LineBreakHandling.Enter, Strings.Get("output.enter_key")),
            new ChoiceOption<LineBreakHandling>(LineBreakHandling.Remove, Strings.Get("devices.remove")),
        ];
        CharacterSetOptions =
        [
            new ChoiceOption<OutputCharacterSet>(OutputCharacterSet.PrintableAscii,
                Strings.Get("output.printable_ascii_recommended")),
            new ChoiceOption<OutputCharacterSet>(OutputCharacterSet.Unicode, Strings.Get("output.any_text")),
        ];
        // False is listed first as Remove and true as Replace with. The chosen value binds to
        // ReplacesSeparator, not to the replacement text.
        SeparatorOptions =
        [
            new ChoiceOption<bool>(false, Strings.Get("devices.remove")),
            new ChoiceOption<bool>(true, Strings.Get("output.replace_with")),
        ];
    }

    public TemplateEditorViewModel Template { get; }

    /// <summary>
    /// Switches the allowed characters to any text, the fix the preview's hint points at.
    /// A command, because it is one action the preview invites rather than a value in the
    /// middle of being typed.
    /// </summary>
    public ICommand UseAnyText { get; }

    public string ModeName => Strings.Get("overview.output");

    public IReadOnlyList<ChoiceOption<OutputMode>> ModeOptions { get; }
    public IReadOnlyList<ChoiceOption<TypingSpeed>> SpeedOptions { get; }
    public IReadOnlyList<ChoiceOption<InputMethodBehavior>> InputMethodOptions { get; }
    public IReadOnlyList<ChoiceOption<LineBreakHandling>> LineBreakOptions { get; }
    public IReadOnlyList<ChoiceOption<OutputCharacterSet>> CharacterSetOptions { get; }
    public IReadOnlyList<ChoiceOption<bool>> SeparatorOptions { get; }

    public OutputMode Mode
    {
        get => Settings.OutputMode;
        set { if (value != Settings.OutputMode) Write(s => s with { OutputMode = value }); }
    }

    public string ModeNote
    {
        get
        {
            // Type, and any mode not listed here, falls to the keystroke note.
            string key = Settings.OutputMode switch
            {
                OutputMode.Paste => "output.evlebex_pastes_each_scan_then_puts_your",
                OutputMode.Off => "output.nothing_is_typed_your_iphone_keeps_new_scans",
                _ => "output.evlebex_types_each_scan_as_keystrokes_into_the",
            };
            return Strings.Get(key);
        }
    }

    public TypingSpeed Speed
    {
        get => Settings.TypingSpeed;
        set { if (value != Settings.TypingSpeed) Write(s => s with { TypingSpeed = value }); }
    }

    public InputMethodBehavior InputMethod
    {
        get => Settings.InputMethodBehavior;
        set { if (value != Settings.InputMethodBehavior) Write(s => s with { InputMethodBehavior = value }); }
    }

    public LineBreakHandling LineBreaks
    {
        get => Settings.LineBreaks;
        set { if (value != Settings.LineBreaks) Write(s => s with { LineBreaks = value }); }
    }

    public OutputCharacterSet CharacterSet
    {
        get => Settings.CharacterSet;
        set { if (value != Settings.CharacterSet) Write(s => s with { CharacterSet = value }); }
    }

    public bool ReplacesSeparator
    {
        get => Settings.GroupSeparatorReplacement is not null;
        // Turning replacement on always writes DefaultReplacement, and turning it off writes null.
        // A custom replacement is therefore lost when the option is switched off, and switching it
        // back on starts again from "|".
        set
        {
            if (value != ReplacesSeparator)
            {
                Write(s => s with
                {
                    GroupSeparatorReplacement = value ? DefaultReplacement : null,
                });
            }
        }
    }

    public string SeparatorReplacement
    {
        // Reads as an empty string while replacement is off, so the text box never receives null.
        get => Settings.GroupSeparatorReplacement ?? "";
        set
        {
            // Edits are dropped while replacement is off, so typing in the box cannot switch
            // replacement on. An empty string written while replacement is on is still not null,
            // so ReplacesSeparator stays true and nothing is put in the separator's place.
            if (Settings.GroupSeparatorReplacement is not null && value != Settings.GroupSeparatorReplacement)
            {
                Write(s => s with { GroupSeparatorReplacement = value });
            }
        }
    }

    public bool Uppercase
    {
        get => Settings.Uppercase;
        set { if (value != Settings.Uppercase) Write(s => s with { Uppercase = value }); }
    }

    /// <summary>
    /// A new preview is built from the current settings on every read. OffersAnyText builds a
    /// second one, and it is true only in the error case, where it carries the preview's
    /// IsInvalidCharacters; that is when the UseAnyText button is offered.
    /// </summary>
    public OutputPreviewText Preview => OutputPreviewText.For(Settings);
    public bool OffersAnyText => Preview.OffersAnyText;
    public string AnyTextHint => Strings.Get("output.choose_any_text_under_allowed_characters_to_type");
    public string UseAnyTextText => Strings.Get("output.use_any_text");

    public string TemplateHeading => Strings.Get("tray.after_each_scan");
    public string TypingHeading => Strings.Get("output.typing");
    public string SpeedText => Strings.Get("output.typing_speed");
    public string InputMethodText => Strings.Get("output.when_a_chinese_or_japanese_input_method_is_on");
    public string CodesHeading => Strings.Get("output.codes");
    public string LineBreaksText => Strings.Get("output.line_breaks_in_codes");
    public string CharacterSetText => Strings.Get("output.allowed_characters");
    public string SeparatorText => Strings.Get("output.gs1_separator");
    public string ReplacementText => Strings.Get("output.replacement");
    public string UppercaseText => Strings.Get("output.uppercase_letters");

    public override void Dispose()
    {
        // This view model created the template editor in its constructor, so it disposes it here,
        // before the base section is disposed.
        Template.Dispose();
        base.Dispose();
    }
}
