/*
 * Renders a scan into an ordered list of text, key and delay actions, then checks the result
 * against the output options. Render first turns the scanned code into barcode actions through
 * BarcodeActions. That step replaces group separators, splits lines with SplitLines, applies the
 * line break mode and upper casing, checks characters and counts the barcode length, and any
 * failure there ends rendering. Render then walks the template components in order and feeds each
 * into an ActionBuilder, which merges adjacent text and keeps running totals of length and delay.
 * Those totals and a character check over the whole plan decide success or failure, while Preview
 * flattens a plan into one display string.
 */
using System.Globalization;
using System.Text;
using Evlebex.Core.Unicode;

namespace Evlebex.Core.Output;

/// <summary>
/// Turns a template, a barcode event and output options into a plan of actions.
/// </summary>
public static class OutputRenderer
{
    // The longest single delay and the longest total delay of a plan.
    internal const int MaxDelayMilliseconds = 5000;

    // Room for the text that surrounds the barcode. The total output limit is this plus
    // MaxBarcodeLength.
    internal const int ExtraTextAllowance = 256;

    /// <summary>
    /// Character U+001D, which is replaced or removed in the scanned code before it is split into
    /// lines.
    /// </summary>
    private const char GroupSeparator = '\u001D';

    /// <summary>
    /// Failures come back as results, not exceptions; only a BarcodeTooLong failure carries a
    /// nonzero length, since BarcodeActions sets barcodeLength only on that path.
    /// </summary>
    public static OutputRenderResult Render(OutputTemplate template, OutputContext context,
        OutputOptions options)
    {
        // The barcode is processed first, so a bad barcode fails the render even when the template
        // has no Barcode component.
        var barcodeActions = BarcodeActions(context.Code, options, out var failure, out var barcodeLength);
        if (barcodeActions is null)
        {
            return OutputRenderResult.Failure(failure, barcodeLength);
        }

        // Computed once so Date and Time components in one template come from the same zone
        // conversion.
        var timestamp = Timestamp.From(context.ScannedAt, context.TimeZone);
        var builder = new ActionBuilder();

        foreach (var component in template.Components)
        {
            switch (component)
            {
                case BarcodeComponent:
                    // Goes through Append rather than adding the list directly, so barcode text
                    // merges with neighbouring text and is counted in Length; a template with two
                    // Barcode components types the code twice.
                    builder.Append(barcodeActions);
                    break;
                case TextComponent text:
                    builder.AppendText(Unicode.TextSanitizer.Sanitize(text.Value, false));
                    break;
                case KeyComponent key:
                    builder.AppendKey(key.Value);
                    break;
                case DelayComponent delay:
                    builder.AppendDelay(delay.Milliseconds);
                    break;
                case QuantityComponent:
                    // Formatted with the invariant culture so the typed digits do not depend on
                    // the device locale.
                    builder.AppendText(context.Quantity.ToString(CultureInfo.InvariantCulture));
                    break;
                case SymbologyComponent:
                    builder.AppendText(Symbologies.DisplayName(Symbologies.FromLenient(context.Symbology)));
                    break;
                case DeviceNameComponent:
                    builder.AppendText(Unicode.TextSanitizer.Sanitize(context.DeviceName));
                    break;
                case ListNameComponent:
                    // A null list name is treated as empty text.
                    builder.AppendText(Unicode.TextSanitizer.Sanitize(context.ListName ?? ""));
                    break;
                case DateComponent:
                    builder.AppendText(timestamp.Date);
                    break;
                case TimeComponent:
                    builder.AppendText(timestamp.Time);
                    break;
            }
        }

        // This check covers template text, names, quantity, symbology, date and time; barcode text
        // already passed the same test in BarcodeActions, so a failure here comes from the
        // template side, and Tab or Enter keys never fail it.
        if (options.CharacterSet == OutputCharacterSet.PrintableAscii &&
            builder.Actions.OfType<TextAction>().Any(a => !IsPrintableAscii(a.Value)))
        {
            return OutputRenderResult.Failure(OutputRenderError.InvalidCharacters);
        }

        // Widened to long so a MaxBarcodeLength near int.MaxValue cannot overflow when 256 is
        // added. Example: with MaxBarcodeLength 50 the plan may count up to 306, where each key
        // counts 1 and delays count 0.
        var maxLength = (long)options.MaxBarcodeLength + ExtraTextAllowance;
        // Each delay was already clamped to 5000 ms, but the sum is checked too: two 3000 ms
        // delays total 6000 and fail.
        if (builder.Length > maxLength || builder.TotalDelay > MaxDelayMilliseconds)
        {
            return OutputRenderResult.Failure(OutputRenderError.OutputTooLong);
        }

        return OutputRenderResult.Success(builder.Actions);
    }

    /// <summary>A human readable version of a plan, for the preview screen.</summary>
    public static string Preview(IEnumerable<OutputAction> actions)
    {
        // Keys are shown as glyphs and delays as a stopwatch marker with their clamped value, so a
        // 250 ms delay appears as ⏱250ms.
        var text = new StringBuilder();
        foreach (var action in actions)
        {
            switch (action)
            {
                case TextAction t:
                    text.Append(t.Value);
                    break;
                case KeyAction k:
                    text.Append(OutputKeys.Glyph(k.Value));
                    break;
                case DelayAction d:
                    text.Append(CultureInfo.InvariantCulture, $"⏱{d.Milliseconds}ms");
                    break;
            }
        }

        return text.ToString();
    }

    private static List<OutputAction>? BarcodeActions(string code, OutputOptions options,
        out OutputRenderError failure, out int barcodeLength)
    {
        // Defaults that leave both out values assigned on every return path; only the too-long
        // path sets a length.
        failure = OutputRenderError.EmptyBarcode;
        barcodeLength = 0;

        // The Code 128 group separator cannot be keyed in ASCII.
        code = code.Replace(GroupSeparator.ToString(),
            options.GroupSeparatorReplacement ?? "", StringComparison.Ordinal);

        // Tabs count as line breaks here, so a tab in the code becomes a Tab or Enter key, a space
        // or nothing, depending on LineBreaks.
        var lines = SplitLines(code, atTabs: true);
        OutputKey? lineBreakKey = null;
        List<string> output;
        switch (options.LineBreaks)
        {
            case LineBreakHandling.Space:
                output = [TextSanitizer.Sanitize(string.Join(' ', lines))];
                break;
            case LineBreakHandling.Remove:
                output = [TextSanitizer.Sanitize(string.Concat(lines))];
                break;
            // Covers every LineBreaks value other than Space and Remove; Enter is used for all of
            // them except Tab.
            default:
                output = lines.Select(line => TextSanitizer.Sanitize(line)).ToList();
                // Only leading and trailing empty lines are dropped, inner ones stay and yield
                // back-to-back keys. Example: "\nA\r\n\r\nB\n" splits into "", "A", "", "B", "",
                // trims to "A", "", "B" and renders as A, Enter, Enter, B.
                while (output.Count > 0 && output[0].Length == 0)
                {
                    output.RemoveAt(0);
                }

                while (output.Count > 0 && output[^1].Length == 0)
                {
                    output.RemoveAt(output.Count - 1);
                }

                lineBreakKey = options.LineBreaks == LineBreakHandling.Tab ? OutputKey.Tab : OutputKey.Enter;
                break;
        }

        // Upper casing runs before the character and length checks, so those checks see the final
        // text.
        if (options.Uppercase)
        {
            output = output.Select(FullCaseMapping.ToUpper).ToList();
        }

        // Only line text is tested; the breaks between lines are keys or already a plain space, so
        // they cannot trip this check.
        if (options.CharacterSet == OutputCharacterSet.PrintableAscii &&
            output.Any(line => !IsPrintableAscii(line)))
        {
            failure = OutputRenderError.InvalidCharacters;
            return null;
        }

        // Also catches a list emptied by trimming, which keeps Count - 1 below from going
        // negative.
        if (output.All(line => line.Length == 0))
        {
            failure = OutputRenderError.EmptyBarcode;
            return null;
        }

        // Each break between lines counts as one character, matching the one key it becomes.
        // Example: "A", "", "B" gives 2 + 1 + 0 + 1 = 4; Space and Remove modes have a single
        // line, so only scalars count.
        var barcodeScalars = output.Count - 1;
        foreach (var line in output)
        {
            barcodeScalars += Unicode.Scalars.Count(line);
        }

        // Compared with MaxBarcodeLength alone; the extra text allowance applies only to the whole
        // plan in Render.
        if (barcodeScalars > options.MaxBarcodeLength)
        {
            failure = OutputRenderError.BarcodeTooLong;
            barcodeLength = barcodeScalars;
            return null;
        }

        var actions = new List<OutputAction>();
        for (var i = 0; i < output.Count; i++)
        {
            // A key precedes every line but the first, empty inner lines included, while empty
            // lines add no text action; lineBreakKey is null in Space and Remove modes.
            if (i > 0 && lineBreakKey is { } key)
            {
                actions.Add(OutputAction.Key(key));
            }

            if (output[i].Length > 0)
            {
                actions.Add(OutputAction.Text(output[i]));
            }
        }

        return actions;
    }

    /// <summary>
    /// Splits at CR, LF and CRLF, each one break, and at tabs when atTabs is set. At least one
    /// entry is always returned: an empty string gives one empty line, and a trailing break gives a
    /// trailing empty line. Example: "A\r\rB" gives "A", "", "B".
    /// </summary>
    internal static List<string> SplitLines(string text, bool atTabs = false)
    {
        var lines = new List<string>();
        var start = 0;
        // True only right after a CR, so the LF of a CRLF pair closes no extra line.
        var afterCarriageReturn = false;

        for (var i = 0; i < text.Length; i++)
        {
            switch (text[i])
            {
                case '\r':
                    lines.Add(text[start..i]);
                    start = i + 1;
                    afterCarriageReturn = true;
                    continue;
                case '\n':
                    if (!afterCarriageReturn)
                    {
                        lines.Add(text[start..i]);
                    }

                    start = i + 1;
                    afterCarriageReturn = false;
                    continue;
                case '\t' when atTabs:
                    lines.Add(text[start..i]);
                    start = i + 1;
                    afterCarriageReturn = false;
                    continue;
            }

            // Reached for ordinary characters, and for tabs when atTabs is false; they clear the
            // CRLF state.
            afterCarriageReturn = false;
        }

        lines.Add(text[start..]);
        return lines;
    }

    /// <summary>
    /// Tests UTF-16 code units, so tab, CR, LF, DEL and any surrogate half fail, while an empty
    /// string passes.
    /// </summary>
    private static bool IsPrintableAscii(string text)
    {
        foreach (var c in text)
        {
            if (c is < '\u0020' or > '\u007e')
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Length counts the Unicode scalars of text plus one per key, TotalDelay sums clamped delays,
    /// and delays add nothing to Length.
    /// </summary>
    private sealed class ActionBuilder
    {
        private readonly List<OutputAction> _actions = [];

        public IReadOnlyList<OutputAction> Actions => _actions;
        public long Length { get; private set; }
        public int TotalDelay { get; private set; }

        /// <summary>
        /// Replays each action through the typed methods, so merging, counting and clamping also
        /// apply to a prebuilt list.
        /// </summary>
        public void Append(IEnumerable<OutputAction> actions)
        {
            foreach (var action in actions)
            {
                switch (action)
                {
                    case TextAction t:
                        AppendText(t.Value);
                        break;
                    case KeyAction k:
                        AppendKey(k.Value);
                        break;
                    case DelayAction d:
                        AppendDelay(d.Milliseconds);
                        break;
                }
            }
        }

        public void AppendKey(OutputKey key)
        {
            _actions.Add(OutputAction.Key(key));
            Length++;
        }

        public void AppendText(string text)
        {
            // Empty text adds no action, so it never splits a run of text.
            if (text.Length == 0)
            {
                return;
            }

            // Counted before merging, so the total is the same whether the text joins the last
            // action or starts a new one.
            Length += Unicode.Scalars.Count(text);

            // Two neighbouring text actions are merged into one.
            if (_actions.Count > 0 && _actions[^1] is TextAction last)
            {
                _actions[^1] = OutputAction.Text(last.Value + text);
                return;
            }

            _actions.Add(OutputAction.Text(text));
        }

        public void AppendDelay(int milliseconds)
        {
            // Negative values become 0 and large ones 5000, so -10 gives 0 and 9000 gives 5000; a
            // zero result adds no action and no time.
            var clamped = Math.Min(Math.Max(milliseconds, 0), MaxDelayMilliseconds);
            if (clamped == 0)
            {
                return;
            }

            TotalDelay += clamped;
            _actions.Add(OutputAction.Delay(clamped));
        }
    }
}

/// <summary>The date and time of a scan in a time zone, formatted for output.</summary>
internal readonly record struct Timestamp(string Date, string Time)
{
    /// <summary>
    /// The instant is converted into the given zone before its fields are read, so the date can
    /// differ from the UTC date. Fields are zero padded with the invariant culture, giving
    /// yyyy-MM-dd and a 24 hour HH:mm:ss without fractions of a second.
    /// </summary>
    internal static Timestamp From(DateTimeOffset instant, TimeZoneInfo zone)
    {
        var local = TimeZoneInfo.ConvertTime(instant, zone);
        var date = string.Create(CultureInfo.InvariantCulture,
            $"{local.Year:D4}-{local.Month:D2}-{local.Day:D2}");
        var time = string.Create(CultureInfo.InvariantCulture,
            $"{local.Hour:D2}:{local.Minute:D2}:{local.Second:D2}");
        return new Timestamp(date, time);
    }
}
