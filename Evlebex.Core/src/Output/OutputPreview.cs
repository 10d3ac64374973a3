using System;
using Evlebex.Core.Settings;

namespace Evlebex.Core.Output;

/// <summary>
/// What the settings' own mode and template produce for a sample scan, or the problem that
/// prevents rendering.
/// </summary>
public sealed record OutputPreview(
    OutputPreview.PreviewKind Kind,
    OutputMode Mode,
    string? Output = null,
    OutputRenderError? Error = null
)
{
    public enum PreviewKind : int
    {
        Output,
        Off,
        Error,
    }

    /// <summary>The EAN-13 code the preview renders.</summary>
    public const string SampleCode = "2012345678903";

    /// <summary>The preview of exactly what scanning would produce with these settings.</summary>
    public static OutputPreview Make(
        AppSettings settings,
        OutputTemplate? template = null,
        DateTimeOffset? now = null,
        TimeZoneInfo? zone = null
    )
    {
        // Off short-circuits before any rendering, so a broken template gives no error in this
        // mode.
        if (settings.OutputMode == OutputMode.Off)
        {
            return new OutputPreview(PreviewKind.Off, OutputMode.Off);
        }

        // Fixed sample values, apart from time and zone, so the preview stays stable; passing now
        // and zone makes the date and time parts deterministic too.
        var sample = new OutputContext
        {
            Code = SampleCode,
            Symbology = Symbologies.RawValue(Symbology.Ean13),
            Quantity = 1,
            DeviceName = "iPhone",
            ListName = "Scans",
            ScannedAt = now ?? DateTimeOffset.UtcNow,
            TimeZone = zone ?? TimeZoneInfo.Local,
        };
        // An explicit template wins over the saved one, which lets an edited template be previewed
        // before it is stored.
        var render = OutputRenderer.Render(
            template ?? settings.Template,
            sample,
            settings.OutputOptions
        );
        if (!render.Succeeded)
        {
            return new OutputPreview(PreviewKind.Error, settings.OutputMode, null, render.Error);
        }

        return new OutputPreview(
            PreviewKind.Output,
            settings.OutputMode,
            OutputRenderer.Preview(render.Actions!)
        );
    }

    /// <summary>Whether rendering failed on invalid characters.</summary>
    public bool IsInvalidCharacters => Error.GetValueOrDefault() == OutputRenderError.InvalidCharacters;

    /// <summary>
    /// Only render failures count; the Off mode is not a problem.
    /// </summary>
    public bool HasProblem => Kind == PreviewKind.Error;
}
