namespace Evlebex.Localization;

using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Globalization;
using System.Linq;
using System.Resources;

/// <summary>
/// One language's translation of the strings.
/// </summary>
/// <remarks>
/// One of these per language, loaded once and never changed: concurrent reads are safe.
/// </remarks>
public sealed class StringTable
{
    /// <summary>
    /// Under a race the factory may run more than once, but only one table is stored. A discarded
    /// Load only reads resources.
    /// </summary>
    private static readonly ConcurrentDictionary<string, StringTable> Tables = new(StringComparer.Ordinal);

    // Every string of this language, by its resource name.
    private readonly FrozenDictionary<string, string> _texts;

    // The argument count of each string, worked out once and read thereafter.
    private readonly ConcurrentDictionary<string, int> _argumentCounts = new(StringComparer.Ordinal);

    private StringTable(string language, FrozenDictionary<string, string> texts)
    {
        Language = language;
        _texts = texts;
        Culture = CultureFor(language);
    }

    /// <summary>The language tag this table translates into.</summary>
    public string Language { get; }

    /// <summary>The culture formatting uses.</summary>
    public CultureInfo Culture { get; }

    /// <summary>Gets the translation of one of the fourteen languages, loaded once.</summary>
    /// <param name="language">A language tag, exactly as in the specification.</param>
    /// <exception cref="ArgumentException"><paramref name="language"/> is not one of the fourteen.</exception>
    public static StringTable For(string language)
    {
        if (!Languages.All.Contains(language))
        {
            throw new ArgumentException($"'{language}' is not one of the 14 languages.", nameof(language));
        }

        // Tags are matched exactly by the ordinal comparer, so case variants of a tag are
        // different keys.
        return Tables.GetOrAdd(language, static name => new StringTable(name, Load(name)));
    }

    /// <summary>Every string id this language translates, each once — the plural strings once under their own id.</summary>
    public IEnumerable<string> Ids =>
        _texts.Keys.Select(static name => name.Contains('#') ? name[..name.IndexOf('#')] : name).Distinct(StringComparer.Ordinal);

    /// <summary>Whether this language has a string with this id.</summary>
    public bool Contains(string id) => _texts.ContainsKey(id) || _texts.ContainsKey(id + "#other");

    /// <summary>Whether the string with this id is one per plural category.</summary>
    public bool IsPlural(string id) => _texts.ContainsKey(id + "#other");

    /// <summary>Gets a string with no arguments, unformatted.</summary>
    /// <exception cref="ArgumentException"><paramref name="id"/> is unknown, or a plural string.</exception>
    public string Get(string id)
    {
        if (!_texts.TryGetValue(id, out var text))
        {
            throw NotFound(id, plural: true);
        }

        return text;
    }

    /// <summary>Gets a string with arguments, formatted by .NET with this language's culture.</summary>
    /// <exception cref="ArgumentException"><paramref name="id"/> is unknown, plural, or takes another number of arguments.</exception>
    /// <exception cref="FormatException"><paramref name="args"/> does not fit the string's formats.</exception>
    public string Format(string id, params object?[] args)
    {
        var template = Get(id);
        return Render(id, template, args);
    }

    /// <summary>
    /// Gets the plural string for <paramref name="count"/>: one pattern per category the
    /// language's rules define.
    /// </summary>
    /// <remarks>
    /// The count is passed to the pattern as its last argument. A category the language has no
    /// pattern for falls back to the <c>other</c> pattern.
    /// </remarks>
    public string Plural(string id, long count, params object?[] args)
    {
        var category = PluralRules.Select(Language, count);
        // Looks up the category's own pattern first, then "#other". A language whose file has only
        // "#other" still renders every count.
        if (!_texts.TryGetValue(id + "#" + PluralRules.Suffix(category), out var pattern)
            && !_texts.TryGetValue(id + "#other", out pattern))
        {
            throw NotFound(id, plural: false);
        }

        // The count goes last: with args ["x"] and count 3 the pattern receives ["x", 3], so the
        // count is {1}.
        var all = new object?[args.Length + 1];
        args.CopyTo(all, 0);
        all[^1] = count;
        return Render(id, pattern, all);
    }

    /// <summary>The names of the resource entries carrying this language's translations.</summary>
    internal IReadOnlyCollection<string> Names => _texts.Keys;

    /// <summary>One string, raw, by the name it has in the resource file — <c>null</c> when unknown.</summary>
    /// <remarks>
    /// The plural strings keep their own name, the id followed by <c>#</c> and the category.
    /// </remarks>
    internal string? Raw(string name) => _texts.GetValueOrDefault(name);

    private static CultureInfo CultureFor(string language)
    {
        try
        {
            // A tag .NET does not know formats with the invariant culture instead of failing
            // construction.
            return CultureInfo.GetCultureInfo(language);
        }
        catch (CultureNotFoundException)
        {
            return CultureInfo.InvariantCulture;
        }
    }

    // One language's table, read off the resources embedded in this assembly. A table missing
    // from the assembly is reported as such.
    private static FrozenDictionary<string, string> Load(string language)
    {
        // English is the neutral resource, named "Strings" with no language suffix.
        var suffix = language == "en" ? "Strings" : $"Strings.{language}";
        var resource = $"Evlebex.Localization.Resources.{suffix}.resources";
        using var stream = typeof(StringTable).Assembly.GetManifestResourceStream(resource)
            ?? throw new InvalidOperationException($"The resources of '{language}' are missing from the assembly ({resource}).");
        using var reader = new ResourceReader(stream);
        var table = new Dictionary<string, string>(StringComparer.Ordinal);
        foreach (DictionaryEntry entry in reader)
        {
            // A repeated key keeps its last value. A non-string resource value fails the cast.
            table[(string)entry.Key] = (string)entry.Value!;
        }

        return table.ToFrozenDictionary(StringComparer.Ordinal);
    }

    private ArgumentException NotFound(string id, bool plural)
    {
        if (!Contains(id))
        {
            return new ArgumentException($"There is no string with the id '{id}' (language {Language}).", nameof(id));
        }

        return new ArgumentException(
            plural ? $"'{id}' is a plural string: use Strings.Plural." : $"'{id}' is a plain string: use Strings.Get or Strings.Format.",
            nameof(id));
    }

    // One formatting code path for every language: the argument count is checked against the
    // English string, the arguments are turned into text with the language's culture, and the
    // pattern is filled in with String.Format.
    private string Render(string id, string template, object?[] args)
    {
        // The expected count always comes from the English table, whatever this table's language.
        // A translation with fewer placeholders must still be given the English number of
        // arguments.
        var expected = For("en").ArgumentCountOf(id);
        if (args.Length != expected)
        {
            throw new ArgumentException($"The string '{id}' takes {expected} argument(s), {args.Length} given.", nameof(args));
        }

        // Every argument becomes a string first, so the invariant culture in string.Format affects
        // nothing but the pattern itself.
        var rendered = new object?[args.Length];
        for (var index = 0; index < args.Length; index++)
        {
            rendered[index] = Text(args[index], Culture);
        }

        // Throws FormatException when the pattern names an index beyond the arguments.
        return string.Format(CultureInfo.InvariantCulture, template, rendered);
    }

    // Arguments go in as their display text rather than objects. Integers are written as plain
    // invariant digits; other formattable values use the language's culture.
    private static string Text(object? argument, CultureInfo culture) => argument switch
    {
        string text => text,
        sbyte or byte or short or ushort or int or uint or long or ulong => ((IFormattable)argument).ToString("D", CultureInfo.InvariantCulture),
        IFormattable formattable => formattable.ToString(null, culture),
        _ => argument?.ToString() ?? string.Empty,
    };

    /// <summary>
    /// Cached per id in the table it is called on, which Render makes the English one. For a plural
    /// id the count is the largest across all its category patterns.
    /// </summary>
    private int ArgumentCountOf(string id) => _argumentCounts.GetOrAdd(id, static (name, texts) =>
    {
        var count = 0;
        // The "#" boundary keeps an id from matching a longer id that shares its prefix.
        foreach (var key in texts.Keys.Where(key => key == name || key.StartsWith(name + "#", StringComparison.Ordinal)))
        {
            count = Math.Max(count, HighestArgument(texts[key]) + 1);
        }

        return count;
    }, _texts);

    // The largest {N} a pattern names, doubled braces read as the literal braces they are;
    // -1 for a pattern with none.
    private static int HighestArgument(string template)
    {
        var highest = -1;
        for (var index = 0; index < template.Length; index++)
        {
            if (template[index] != '{')
            {
                continue;
            }

            // "{{" is a literal brace. Skipping the second one keeps it from starting a
            // placeholder.
            if (index + 1 < template.Length && template[index + 1] == '{')
            {
                index++;
                continue;
            }

            var end = template.IndexOf('}', index);
            // Only bare digits between the braces count. For example, "{0} of {1}" yields 1, and
            // the string takes 2 arguments.
            if (end > index + 1 && int.TryParse(template.AsSpan(index + 1, end - index - 1), NumberStyles.None, CultureInfo.InvariantCulture, out var argument))
            {
                highest = Math.Max(highest, argument);
            }

            // With no closing brace, end is -1 and the scan resumes just after the "{".
            index = Math.Max(index, end);
        }

        return highest;
    }
}
