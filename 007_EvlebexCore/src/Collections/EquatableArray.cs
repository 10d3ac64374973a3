namespace Evlebex.Core.Collections;

/// <summary>
/// Factory for arrays with structural equality (spec §12.23).
/// </summary>
public static class EquatableArray
{
    /// <summary>
    /// Copies the items into an array that compares and hashes by content.
    /// </summary>
    public static EquatableArray<T> Create<T>(ReadOnlySpan<T> items) => new([..items]);
}
