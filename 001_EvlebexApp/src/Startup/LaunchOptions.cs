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
    /// Only <c>--background</c> is understood here; anything else is left alone.
    /// </remarks>
    public static LaunchOptions Parse(IEnumerable<string> arguments, Func<string, string?> environment)
    {
        ArgumentNullException.ThrowIfNull(arguments);
        ArgumentNullException.ThrowIfNull(environment);

        var list = arguments.ToList();
        var options = new LaunchOptions();
        // Every argument is checked, so a repeated --background is harmless; the environment
        // function is only checked for null and is never called.
        for (var index = 0; index < list.Count; index++)
        {
            // --background=anything still counts, because only the part before the first = is
            // compared, ordinally and case-sensitively.
            var (name, _) = Split(list[index]);
            if (name == "--background")
            {
                // Other options keep their defaults: false, the default scenario and null.
                options = options with
                {
                    Background = true,
                };
            }
        }

        return options;
    }

    // The name of an argument and its value, where one was given after an `=`.
    private static (string Name, string? Value) Split(string argument)
    {
        // Splits at the first =, so in a=b=c the value is b=c; an argument that starts with = has
        // an empty name.
        var index = argument.IndexOf('=', StringComparison.Ordinal);
        return index >= 0 ? (argument[..index], argument[(index + 1)..]) : (argument, null);
    }
}
