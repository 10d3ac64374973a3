using System.Text;

namespace Evlebex.Core.Unicode;

/// <summary>Counts Unicode scalars (runes), the unit length limits are measured in.</summary>
public static class Scalars
{
    /// <summary>The number of Unicode scalars in <paramref name="text"/>; a surrogate pair counts once.</summary>
    public static int Count(string text)
    {
        var count = 0;
        foreach (Rune _ in text.EnumerateRunes())
        {
            count++;
        }

        return count;
    }
}
