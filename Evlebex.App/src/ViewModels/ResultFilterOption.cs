using Evlebex.App.Model;

namespace Evlebex.App.ViewModels;

/// <summary>
/// One choice offered by the Results tab's filters: <see cref="Filter"/> is the value chosen and
/// <see cref="Label"/> is what is shown for it, which is also what its accessibility name reads.
/// </summary>
public sealed record ResultFilterOption(ResultFilter Filter, string Label)
{
    /// <summary>
    /// Returns the label so that a control showing the item as text, or reading it aloud, gets the
    /// label rather than the record's generated text.
    /// </summary>
    public override string ToString() => Label;
}
