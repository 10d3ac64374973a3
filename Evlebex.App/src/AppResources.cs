namespace Evlebex.App;

/// <summary>A pack URI for this assembly; every image and data template uses one.</summary>
internal static class AppResources
{
    /// <summary>
    /// Built from the assembly name, so the URI follows any rename of the assembly.
    /// </summary>
    private static readonly string Prefix =
        "pack://application:,,,/" +
        typeof(AppResources).Assembly.GetName().Name +
        ";component/";

    internal static Uri Uri(string path) => new(Prefix + path, UriKind.Absolute);
}
