namespace Evlebex.App.ViewModels;

/// <summary>A value a combo box offers, shown by its own label.</summary>
public sealed record ChoiceOption<T>(T Value, string Label)
{
    /// <summary>
    /// Combo boxes that display the item itself show the label instead of the record's generated
    /// text.
    /// </summary>
    public override string ToString() => Label;
}
