namespace Evlebex.Localization;

using System.Globalization;
using System.Threading;

/// <summary>
/// The default, process-wide entry point of the string tables.
/// </summary>
/// <remarks>
/// <para>
/// The three members are the everyday API: a string with no arguments, a string with some,
/// and a plural. They work out of the box. The language is the one the user requested, else
/// the one chosen from the languages the system offers, else English.
/// </para>
/// <para>
/// The rest of the class manages that language. A test states its own: it names a language,
/// and <see cref="Scope"/> carries it down the flow of control, to every asynchronous call.
/// Two tests in different languages therefore never see each other's language.
/// </para>
/// </remarks>
public static class Strings
{
    /// <summary>
    /// Guards the requested tag and the shared table together, so a reader never sees a table that
    /// belongs to a different request.
    /// </summary>
    private static readonly object Gate = new();
    // The current language, per flow of control: the current thread and everything it awaits.
    private static readonly AsyncLocal<StringTable?> Scoped = new();

    /// <summary>
    /// Null means no explicit choice, and the system languages decide.
    /// </summary>
    private static string? s_requested;
    /// <summary>
    /// Null until the first Apply. Current resolves lazily through Apply, so the first read loads
    /// the table.
    /// </summary>
    private static StringTable? s_current;

    // Where the "languages the system offers" come from. By default only the current UI
    // culture is known.
    private static Func<IReadOnlyList<string>> s_systemLanguages = CurrentUiLanguage;

    /// <summary>
    /// Gets or sets where the "languages the system offers" come from.
    /// </summary>
    /// <remarks>
    /// Changing it re-applies the language and raises <see cref="LanguageChanged"/> when the
    /// change led to a different translation.
    /// </remarks>
    /// <exception cref="ArgumentNullException"><c>value</c> is <see langword="null"/>.</exception>
    public static Func<IReadOnlyList<string>> SystemLanguages
    {
        // Volatile because the getter is read outside the gate.
        get => Volatile.Read(ref s_systemLanguages);
        set
        {
            ArgumentNullException.ThrowIfNull(value);
            Volatile.Write(ref s_systemLanguages, value);
            // Re-applies the stored request, so an explicit UseLanguage choice survives a change
            // of source. Only a null request consults the new callback.
            Apply(requested: s_requested);
        }
    }

    /// <summary>
    /// Occurs when the application's strings come from a different translation.
    /// </summary>
    /// <remarks>
    /// Whatever changed the language, the next <see cref="Current"/> is the one to read.
    /// </remarks>
    public static event EventHandler? LanguageChanged;

    /// <summary>The current flow's translation of the strings.</summary>
    /// <remarks>
    /// A <see cref="Scope"/> of this flow first; otherwise the language the application chose
    /// with <see cref="UseLanguage"/>, else the system's own, else English.
    /// </remarks>
    public static StringTable Current => Scoped.Value ?? Volatile.Read(ref s_current) ?? Apply(s_requested);

    /// <summary>The tag of the language <see cref="Current"/> is in.</summary>
    public static string Language => Current.Language;

    /// <summary>The culture the current values are formatted with.</summary>
    public static CultureInfo Culture => Current.Culture;

    /// <summary>Gets a string without arguments, as a human language output.</summary>
    /// <remarks>
    /// Shorthand for <c>Strings.Current.Get(id)</c>; other overloads work the same way. Hold
    /// on to <see cref="Current"/> instead when a string is formatted several times over — each
    /// of these methods reads it.
    /// </remarks>
    public static string Get(string id) => Current.Get(id);

    /// <summary>Gets a string formatted with several arguments, as a human language output.</summary>
    public static string Format(string id, params object?[] args) => Current.Format(id, args);

    /// <summary>Gets a string that is plural, as a human language output.</summary>
    /// <remarks>Shorthand for <c>Strings.Current.Plural(id, count, args)</c>.</remarks>
    public static string Plural(string id, long count, params object?[] args) =>
        Current.Plural(id, count, args);

    /// <summary>
    /// Chooses the application's language for every flow, until it is set again.
    /// </summary>
    /// <remarks>
    /// A tag that matches none of the built-in languages falls back to English; a
    /// <see langword="null"/> or blank tag falls back to the operating system's languages.
    /// </remarks>
    public static void UseLanguage(string? tag) => Apply(requested: string.IsNullOrWhiteSpace(tag) ? null : tag);

    /// <summary>
    /// Sets the language of <see cref="Current"/> for this flow.
    /// </summary>
    /// <remarks>
    /// The language must be one of the built-in language tags. Dispose the returned token to
    /// restore the previous scope, or the application's language.
    /// </remarks>
    /// <exception cref="ArgumentException"><paramref name="language"/> is not one of the built-in languages.</exception>
    public static IDisposable Scope(string language)
    {
        // StringTable.For runs before the assignment, so an unknown tag throws while leaving this
        // flow's scope untouched.
        var previous = Scoped.Value;
        Scoped.Value = StringTable.For(language);
        return new ScopeToken(previous);
    }

    // The default list of the languages the system offers: the current UI culture alone.
    private static IReadOnlyList<string> CurrentUiLanguage() =>
        [CultureInfo.CurrentUICulture.Name];

    /// <summary>
    /// Returns the table it settled on, so Current can use it without a second read.
    /// </summary>
    private static StringTable Apply(string? requested)
    {
        StringTable applied;
        bool changed;
        lock (Gate)
        {
            // The choice and the table are updated under the same gate; the system languages
            // callback runs under the lock too.
            s_requested = requested;
            // An explicit tag that matches nothing becomes English rather than falling through to
            // the system languages.
            var tag = requested is not null
                ? Languages.Match(requested) ?? "en"
                : Languages.Choose(SystemLanguages());
            applied = StringTable.For(tag);
            // False on the very first application, so loading the initial language raises no
            // LanguageChanged. Reference comparison is enough because tables are cached one per
            // language.
            changed = s_current is not null && s_current != applied;
            s_current = applied;
        }

        // Raised outside the lock.
        if (changed)
        {
            // Handlers run after the lock is released, so they may call UseLanguage or read
            // Current without deadlocking.
            LanguageChanged?.Invoke(null, EventArgs.Empty);
        }

        return applied;
    }

    private sealed class ScopeToken(StringTable? previous) : IDisposable
    {
        /// <summary>
        /// Restores the value captured at Scope, not the current one. Disposing twice sets the same
        /// value again, and disposing out of order restores that token's own predecessor.
        /// </summary>
        public void Dispose() => Scoped.Value = previous;
    }
}
