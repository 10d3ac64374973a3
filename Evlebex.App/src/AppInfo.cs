using System.Reflection;

namespace Evlebex.App;

/// <summary>
///     What the crash dialog tells the user to quote. The version is short, the
///     exact build goes below it in small type; a person is asked to read the
///     number out, and a long string is easy to misread. Both come from the
///     assembly, never from a literal kept in a <c>.csproj</c>.
/// </summary>
internal static class AppInfo
{
    internal static string Version => Parse(Assembly.GetExecutingAssembly()).Version;

    internal static string Build => Parse(Assembly.GetExecutingAssembly()).Build;

    internal static string Copyright =>
        Assembly.GetExecutingAssembly().GetCustomAttribute<AssemblyCopyrightAttribute>()
            ?.Copyright
        ?? "";

    /// <summary>
    ///     The short version, then the build that produced it ("7002"
    ///     from "3.7.6.7002").
    /// </summary>
    internal static (string Version, string Build) Parse(Assembly assembly)
    {
        var informational =
            assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
        // Example: "3.7.6+abc" or "3.7.6-beta" both give "3.7.6"; without the attribute, the first
        // three parts of the assembly version are used.
        var version = string.IsNullOrEmpty(informational)
            ? assembly.GetName().Version?.ToString(3) ?? ""
            : informational.Split('+', '-')[0];

        var file = assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version
            .Split('.') ?? [];
        // "3.7.6.7002" gives "7002"; fewer than four parts, or no file version at all, gives "0".
        return (version, file.Length is >= 4 ? file[3] : "0");
    }
}
