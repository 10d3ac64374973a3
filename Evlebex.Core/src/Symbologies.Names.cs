using System;
using System.Collections.Generic;
using System.Linq;
using Evlebex.Core.Unicode;

namespace Evlebex.Core;

// Raw-value <-> display-name conversions and symbology subsets.
public static class Symbologies
{
    // Indexed by enum value; a row per Symbology, in the enum's order.
    private static readonly (string Raw, string DisplayName)[] Names =
    {
        ("ean8", "EAN-8"),
        ("ean13", "EAN-13"),
        ("upca", "UPC-A"),
        ("upce", "UPC-E"),
        ("code39", "Code 39"),
        ("code93", "Code 93"),
        ("code128", "Code 128"),
        ("itf14", "ITF-14"),
        ("interleaved2of5", "Interleaved 2 of 5"),
        ("codabar", "Codabar"),
        ("qr", "QR Code"),
        ("microQR", "Micro QR"),
        ("dataMatrix", "Data Matrix"),
        ("pdf417", "PDF417"),
        ("microPDF417", "MicroPDF417"),
        ("aztec", "Aztec"),
        ("gs1DataBar", "GS1 DataBar"),
        ("gs1DataBarExpanded", "GS1 DataBar Expanded"),
        ("gs1DataBarLimited", "GS1 DataBar Limited"),
        ("manual", "Manual"),
        ("unknown", "Unknown"),
    };

    // Complete list in declaration order, including manual and unknown.
    public static IReadOnlyList<Symbology> All { get; } = (Symbology[])Enum.GetValues(typeof(Symbology));

    // Serialised spelling per symbology.
    public static string RawValue(this Symbology symbology) => Names[(int)symbology].Raw;

    /// <summary>
    /// Throws IndexOutOfRangeException for a value outside the enum, since Names is indexed
    /// directly by the integer.
    /// </summary>
    public static string DisplayName(this Symbology symbology) => Names[(int)symbology].DisplayName;

    // Matrix symbologies; the rest (including the linear-bar DataBar ones) are single-axis.
    public static bool IsTwoDimensional(this Symbology symbology) =>
        symbology is Symbology.Qr or Symbology.MicroQr or Symbology.DataMatrix
            or Symbology.Pdf417 or Symbology.MicroPdf417 or Symbology.Aztec;

    // Supported decodable formats; excludes UPC-A, Unknown and Manual.
    public static IReadOnlyList<Symbology> Scannable { get; } = All
        .Where(s => s is not Symbology.UpcA and not Symbology.Unknown and not Symbology.Manual)
        .ToList();

    // Exact, case-sensitive raw-value match only.
    public static Symbology? FromRawValue(string raw)
    {
        // The loop index doubles as the enum value, which only holds while Names rows stay in enum
        // order.
        for (int i = 0; i < Names.Length; ++i)
        {
            // Ordinal comparison, so "QR" or " qr" miss here and fall to FromLenient.
            if (string.Equals(Names[i].Raw, raw, StringComparison.Ordinal))
            {
                return (Symbology)i;
            }
        }

        // Null rather than Unknown, so callers can tell a stored "unknown" from an unrecognised
        // spelling.
        return null;
    }

    // FromRawValue first, then a whitespace-trimmed case-insensitive match against the raw
    // spelling. Unrecognised input is Unknown, never an exception.
    public static Symbology FromLenient(string raw)
    {
        if (FromRawValue(raw) is { } exact)
        {
            return exact;
        }

        // Trims with FoundationWhitespace, so a zero width space or NEL around the name is also
        // dropped.
        string trimmed = FoundationWhitespace.Trim(raw);
        for (int i = 0; i < Names.Length; ++i)
        {
            // "microqr" and "MICROQR" both match "microQR" here.
            if (string.Equals(Names[i].Raw, trimmed, StringComparison.OrdinalIgnoreCase))
            {
                return (Symbology)i;
            }
        }

        // Empty or whitespace-only input also ends up here, as it trims to an empty string that
        // matches no row.
        return Symbology.Unknown;
    }
}
