using Evlebex.Core.Output;
using Evlebex.Core.Settings;
using Evlebex.Localization;

namespace Evlebex.App.ViewModels;

/// <summary>
/// What the preview shows, already split around the code, so the code can be set apart
/// from the text around it. <see cref="Text"/> is the same text without the split.
/// </summary>
public sealed record OutputPreviewText(
    string Prefix,
    string Code,
    string Suffix,
    bool HasProblem,
    bool OffersAnyText = false)
{
    /// <summary>
    /// A control character stands in for the code while the sentence is localized, so the
    /// translated text can place the code anywhere and the split is found afterwards.
    /// </summary>
    private const string Marker = "\u0001";

    public static OutputPreviewText For(AppSettings settings)
    {
        OutputPreview preview = OutputPreview.Make(settings);
        switch (preview.Kind)
        {
            case OutputPreview.PreviewKind.Output:
                string text = Strings.Format(
                    preview.Mode == OutputMode.Paste
                        ? "overview.pastes_into_the_frontmost_app"
                        : "overview.types_into_the_frontmost_app",
                    Marker);
                // Ordinal, so culture rules cannot match the marker inside other text.
                int at = text.IndexOf(Marker, StringComparison.Ordinal);
                // If a translation drops the placeholder, the whole sentence becomes Prefix and
                // the code is not shown.
                if (at >= 0)
                {
                    return new OutputPreviewText(
                        text.Substring(0, at), preview.Output ?? "", text.Substring(at + Marker.Length), false);
                }
                return new OutputPreviewText(text, "", "", false);
            case OutputPreview.PreviewKind.Off:
                return new OutputPreviewText(
                    Strings.Get("overview.typing_is_off_new_scans_wait_on_your_iphone"), "", "", false);
            default:
                // Any error besides the two listed, including ones added later, reads as output
                // too long.
                string reason = preview.Error switch
                {
                    OutputRenderError.EmptyBarcode => "overview.the_template_produces_nothing",
                    OutputRenderError.InvalidCharacters => "overview.the_template_has_characters_other_than_printable",
                    _ => "overview.the_output_would_be_too_long",
                };
                return new OutputPreviewText(
                    Strings.Get(reason), "", "", true, preview.IsInvalidCharacters);
        }
    }

    public string Text => Prefix + Code + Suffix;

    /// <summary>
    /// The notice for an input method that cannot type ASCII, or null when the input
    /// method can or scans are not typed.
    /// </summary>
    public static string? InputMethodNotice(
        Evlebex.Core.Pipeline.InputMethodInfo inputMethod, AppSettings settings)
    {
        // The notice applies only when scans are typed; pasting or off needs no warning whatever
        // the input method.
        if (inputMethod.IsAsciiCapable || settings.OutputMode != OutputMode.Type)
        {
            return null;
        }

        string reason = settings.InputMethodBehavior switch
        {
            InputMethodBehavior.PasteText => "overview.input_method_is_on_scans_will_be_pasted",
            InputMethodBehavior.SwitchToEnglish => "overview.input_method_is_on_evlebex_switches_to_abc",
            _ => "overview.input_method_is_on_scans_are_typed_through_it",
        };
        // The input method's name is put into the localized sentence.
        return Strings.Format(reason, inputMethod.Name);
    }
}
