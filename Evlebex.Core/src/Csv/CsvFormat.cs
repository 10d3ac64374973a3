using System.Text;
using Evlebex.Core.Unicode;

namespace Evlebex.Core.Csv;

/// <summary>
/// RFC 4180 reading and writing, shared by the export columns and the plain clipboard copy (spec §12.4). A document starts with a UTF-8 BOM so Excel
/// opens a Vietnamese product list with its diacritics intact instead of in the locale's code page. The clipboard paste parser detects the delimiter
/// rather than trusting a flag — a pasted tab-separated row copied from an existing sheet must not silently read as one field.
/// </summary>
public static class CsvFormat
{
    /// <summary>Delimiters the paste parser recognises, in order of preference when the sample ends in a tie.</summary>
    private static readonly char[] DetectableDelimiters = [',', ';', '\t'];

    /// <summary>Lines of the paste that are read before committing to a delimiter rather than the whole text.</summary>
    private const int DelimiterSampleLines = 20;

    /// <summary>UTF-8 byte order mark.</summary>
    public static ReadOnlySpan<byte> Utf8Bom => [0xEF, 0xBB, 0xBF];

    /// <summary>
    /// Quotes a field only when it must be: it contains the configured delimiter, any detectable delimiter, a quote that needs escaping, or a line
    /// break (RFC 4180). A field that reads as a formula is prefixed with an apostrophe first when formula guarding is on.
    /// </summary>
    public static string Escape(string field, CsvOptions? options = null)
    {
        options ??= new();
        // The apostrophe is added before the quoting check, so a guarded field that also holds a
        // delimiter is quoted with the apostrophe inside the quotes.
        var safe = options.GuardFormulas && NeedsFormulaGuard(field) ? "'" + field : field;
        var quote = false;

        foreach (var ch in safe)
            if (ch is '"' or '\n' or '\r' || ch == options.Delimiter || Array.IndexOf(DetectableDelimiters, ch) >= 0)
            {
                quote = true;
                break;
            }

        // Embedded quotes are doubled only inside a quoted field, so "a\"b" becomes "\"a\"\"b\"".
        return quote ? "\"" + safe.Replace("\"", "\"\"", StringComparison.Ordinal) + "\"" : safe;
    }

    /// <summary>
    /// Spreadsheet programs execute a cell that begins with <c>= + - @</c>, TAB or CR (CWE-1236). A field needs guarding when its first character
    /// that is neither whitespace nor a removed codepoint is one of those triggers.
    /// </summary>
    internal static bool NeedsFormulaGuard(string field)
    {
        // Invisible or non-breaking spaces ahead of a trigger do not stop a spreadsheet from reading a formula, so they are skipped rather than
        // treated as content.
        foreach (var rune in field.EnumerateRunes())
            switch (rune.Value)
            {
                // A leading trigger counts even after skipped whitespace, so " =1" is guarded as
                // well as "=1".
                case '\t' or '\r' or '+' or '-' or '=' or '@':
                    return true;

                default:
                    // The first visible character that is not a trigger settles the answer, so
                    // "a=1" is never guarded.
                    if (!TextSanitizer.IsWhiteSpace(rune) && !TextSanitizer.IsRemoved(rune)) return false;
                    break;
            }

        // An empty field or one made only of whitespace and removed codepoints is not guarded.
        return false;
    }

    /// <summary>Yields a header or data row terminated with the chosen line ending, Excel's own CRLF by default.</summary>
    public static string Row(IEnumerable<string> fields, CsvOptions? options = null)
    {
        options ??= new();
        return string.Join(options.Delimiter, fields.Select(field => Escape(field, options))) + options.LineEnding;
    }

    /// <summary>
    /// Writes a complete document: the BOM, then the header, then each row. Header <c>null</c> writes the data rows only, which is what the "include
    /// header row" checkbox produces.
    /// </summary>
    public static byte[] Document(IEnumerable<string>?                 header,
                                  IEnumerable<IEnumerable<string>>     rows,
                                  CsvOptions?                          options  = null)
    {
        options ??= new();
        var body = new StringBuilder();

        if (header is not null) body.Append(Row(header, options));

        foreach (var row in rows) body.Append(Row(row, options));

        // The encoder is built without a preamble so the BOM is written only once, by hand, and
        // only when IncludeBom is set.
        var payload = new UTF8Encoding(false).GetBytes(body.ToString());
        if (!options.IncludeBom) return payload;

        // The three extra bytes are the length of Utf8Bom.
        var prefixed = new byte[3 + payload.Length];
        Utf8Bom.CopyTo(prefixed);
        payload.CopyTo(prefixed, 3);
        return prefixed;
    }

    /// <summary>
    /// The inverse of <see cref="Document"/> and the clipboard paste parser's entry point: BOM stripped, delimiter detected, RFC 4180 quoting honoured,
    /// embedded line breaks kept inside a quoted field but ending a row outside one. A record with no content at all — a blank line — is dropped, so a
    /// trailing CRLF does not mint an empty row.
    /// </summary>
    public static IReadOnlyList<IReadOnlyList<string>> Parse(string text)
    {
        // Only a single leading U+FEFF is skipped, and the same start offset goes to delimiter
        // detection so the BOM never counts as content.
        var start    = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;
        var delim    = DetectDelimiter(text, start);
        var rows     = new List<IReadOnlyList<string>>();
        var row      = new List<string>();
        var field    = new StringBuilder();
        var inQuotes = false;

        // A quoted empty field (`""`) counts as content, so only an opening quote at the very start of a field begins quoting.
        var fieldIsQuoted = false;

        var rowHasContent = false;

        void EndField()
        {
            row.Add(field.ToString());
            field.Clear();
            fieldIsQuoted = false;
        }

        void EndRow()
        {
            // A row that had neither a character, a delimiter nor a quote is dropped, so blank
            // lines and a trailing line ending add no row, while "," alone still yields two empty
            // fields.
            if (rowHasContent)
            {
                EndField();
                rows.Add(row);
            }

            row       = [];
            fieldIsQuoted = false;
            field.Clear();
            rowHasContent = false;
        }

        for (var i = start; i < text.Length; i++)
        {
            var ch = text[i];

            if (inQuotes)
                if (ch == '"')
                {
                    // Inside quotes a doubled quote is a literal quote; a single quote closes
                    // quoting, and later characters append to the same field.
                    if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                        inQuotes = false;
                }
                else
                    field.Append(ch);
            else if (ch == '"' && field.Length == 0 && !fieldIsQuoted)
            {
                inQuotes      = true;
                fieldIsQuoted = true;
                rowHasContent = true;
            }
            else if (ch == delim)
            {
                EndField();
                rowHasContent = true;
            }
            else if (ch is '\n' or '\r')
            {
                // CRLF is consumed as one break so it does not end two rows.
                if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                EndRow();
            }
            else
            {
                field.Append(ch);
                rowHasContent = true;
            }
        }

        // The final record is flushed even without a trailing line ending.
        EndRow();
        return rows;
    }

    /// <summary>
    /// Picks the delimiter that splits most lines into a uniform field count, so pasting a Sheets or Excel range that happens to contain a comma, a
    /// semicolon, or a tab parses it the way the source separated it. A tie goes to the first candidate tried, <c>,</c>. A delimiter standing inside
    /// a quoted field is data and is not counted.
    /// </summary>
    internal static char DetectDelimiter(string text, int start = 0)
    {
        List<int[]> history = [];
        var counts = new int[DetectableDelimiters.Length];
        var pending = false;
        var inQuotes = false;

        int index;

        for (index = start; index < text.Length; index++)
        {
            var ch = text[index];

            // This is a scan, not a validation: a stray quote only toggles the quoted state.
            if (ch == '"')
            {
                // Quote pairs are not distinguished here: a doubled quote toggles twice and leaves
                // the state unchanged.
                inQuotes = !inQuotes;
                pending  = true;
                continue;
            }

            // A line break inside quotes belongs to the field and does not end a sample line.
            if (!inQuotes && ch is '\n' or '\r')
            {
                // Lines with no characters, such as the second half of CRLF, are not sampled.
                if (pending)
                {
                    history.Add(counts);
                    if (history.Count == DelimiterSampleLines) break;
                }

                counts  = new int[DetectableDelimiters.Length];
                pending = false;
                continue;
            }

            var slot = inQuotes ? -1 : Array.IndexOf(DetectableDelimiters, ch);

            if (slot >= 0) counts[slot]++;

            pending = true;
        }

        // A last line without a line ending is still sampled, unless the sample is already full.
        if (pending && history.Count < DelimiterSampleLines) history.Add(counts);

        if (history.Count == 0) return ',';

        var winner = -1;
        var bestScore = default((int Unanimous, int Total));

        for (var candidate = 0; candidate < DetectableDelimiters.Length; candidate++)
        {
            var tally = history.Select(line => line[candidate]).ToArray();
            // A delimiter is unanimous only when every sampled line holds the same nonzero count
            // of it; e.g. counts 2,2,2 score (1, 2) while 3,0,3 score (0, 6).
            var unanimous = tally[0] > 0 && tally.All(count => count == tally[0]);
            var total     = unanimous ? tally[0] : tally.Sum();
            // A delimiter that never appears outside quotes cannot win, and when none appears the
            // comma is returned.
            if (total <= 0) continue;

            var score = (unanimous ? 1 : 0, total);

            // Unanimity decides first, then the count; an equal score keeps the earlier candidate.
            if (winner < 0 || score.CompareTo(bestScore) > 0)
                (winner, bestScore) = (candidate, score);
        }

        return winner < 0 ? ',' : DetectableDelimiters[winner];
    }
}
