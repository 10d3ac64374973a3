namespace Evlebex.Localization;

/// <summary>
/// The CLDR plural categories a language's strings are translated over.
/// </summary>
public enum PluralCategory
{
    /// <summary>Singular.</summary>
    One,

    /// <summary>A small count.</summary>
    Few,

    /// <summary>A large count.</summary>
    Many,

    /// <summary>The general count.</summary>
    Other,
}
