namespace Evlebex.Core.Csv;

/// <summary>
/// How a document is framed and terminated (spec §12.4), with the engine's defaults.
/// </summary>
public sealed record CsvOptions
{
    public char Delimiter { get; init; } = ',';

    /// <summary>Excel renders a BOM-less UTF-8 CSV with Vietnamese diacritics as mojibake, so the default is to write the BOM.</summary>
    public bool IncludeBom { get; init; } = true;

    /// <summary>
    /// Callers may set any terminator; Parse treats LF, CR and CRLF alike.
    /// </summary>
    public string LineEnding { get; init; } = "\r\n";

    /// <summary>
    /// Defangs a field that reads as a formula: a leading <c>+ - = @</c>, TAB or CR after skipping whitespace and removed codepoints.
    /// </summary>
    public bool GuardFormulas { get; init; } = true;
}
