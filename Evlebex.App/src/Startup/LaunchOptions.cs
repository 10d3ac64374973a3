using System;
using System.Collections.Generic;
using System.Linq;

using Evlebex.App.Appearance;
using Evlebex.App.Demo;

namespace Evlebex.App.Startup;

/// <summary>
/// What a launch was asked to do.
/// </summary>
public sealed record LaunchOptions
{
    /// <summary>
    /// That nothing should be put on screen as a result of being started.
    /// </summary>
    public bool Background
    {
        get;
        init;
    }

    /// <summary>
    /// Whether demo mode was asked for.
    /// </summary>
    public bool Demo
    {
        get;
        init;
    }

    /// <summary>
    /// Which scenario demo mode plays.
    /// </summary>
    public DemoScenario Scenario
    {
        get;
        init;
    }

    /// <summary>
    /// The input method demo mode uses.
    /// </summary>
    public string? DemoInputMethod
    {
        get;
        init;
    }

    /// <summary>
    /// What was asked to be opened, if anything.
    /// </summary>
    public string? Open
    {
        get;
        init;
    }

    /// <summary>
    /// Appearance override that was asked for.
    /// <see langword="null" /> means none.
    /// </summary>
    public AppearanceOverride? Appearance
    {
        get;
        init;
    }

    /// <summary>
    /// Culture identifier that was asked for.
    /// <see langword="null" /> means the current language is used.
    /// </summary>
    public string? Language
    {
        get;
        init;
    }

    /// <summary>
    /// Turns the arguments into the options they ask for.
    /// </summary>
    /// <remarks>
    /// Understood: <c>--background</c>, <c>--demo[=scenario]</c>, <c>--demo-input-method=name</c>,
    /// <c>--language=tag</c> and <c>--appearance=value</c>; anything else is left alone. A
    /// scenario or appearance that names no value of its own is ignored.
    /// </remarks>
    public static LaunchOptions Parse(IEnumerable<string> arguments, Func<string, string?> environment)
    {
        ArgumentNullException.ThrowIfNull(arguments);
        ArgumentNullException.ThrowIfNull(environment);

        var list = arguments.ToList();
        var options = new LaunchOptions();
        // Every argument is checked, so a repeated one is harmless and the last value wins; the
        // environment function is only checked for null and is never called.
        for (var index = 0; index < list.Count; index++)
        {
            // --background=anything still counts, because only the part before the first = is
            // compared, ordinally and case-sensitively.
            var (name, value) = Split(list[index]);
            switch (name)
            {
                case "--background":
                    options = options with { Background = true };
                    break;
                case "--demo":
                    options = options with { Demo = true, Scenario = Named<DemoScenario>(value) ?? options.Scenario };
                    break;
                case "--demo-input-method" when !string.IsNullOrEmpty(value):
                    options = options with { DemoInputMethod = value };
                    break;
                case "--language" when !string.IsNullOrEmpty(value):
                    options = options with { Language = value };
                    break;
                case "--appearance":
                    options = options with { Appearance = Named<AppearanceOverride>(value) ?? options.Appearance };
                    break;
            }
        }

        return options;
    }

    // The enum value a name spells, ignoring case; a number or an unknown name gives null.
    private static T? Named<T>(string? value) where T : struct, Enum =>
        Enum.GetNames<T>().FirstOrDefault(name => string.Equals(name, value, StringComparison.OrdinalIgnoreCase)) is { } found
            ? Enum.Parse<T>(found)
            : null;

    // The name of an argument and its value, where one was given after an `=`.
    private static (string Name, string? Value) Split(string argument)
    {
        // Splits at the first =, so in a=b=c the value is b=c; an argument that starts with = has
        // an empty name.
        var index = argument.IndexOf('=', StringComparison.Ordinal);
        return index >= 0 ? (argument[..index], argument[(index + 1)..]) : (argument, null);
    }
}
