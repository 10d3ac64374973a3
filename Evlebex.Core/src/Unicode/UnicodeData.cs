using System;

namespace Evlebex.Core.Unicode;

internal static class UnicodeData
{
    // Responsible for junk and removeable code points from a string.
    internal static bool IsRemoved(int scalar) =>
        (scalar is < 0x20 or > 0x7E) && InRanges(UnicodeTables.RemovedRanges, scalar);

    // Unicode white space scalars, from the white space table.
    internal static bool IsWhiteSpace(int scalar) => InRanges(UnicodeTables.WhiteSpaceRanges, scalar);

    // Returns the scalar unchanged when it has no 1:1 uppercase mapping.
    internal static int ToUpperSingle(int scalar)
    {
        ReadOnlySpan<int> map = UnicodeTables.UpperSingle;
        int low = 0;
        // UpperSingle is flat (key, value) pairs sorted by key; this counts pairs, not ints.
        int high = map.Length / 2 - 1;
        while (low <= high)
        {
            // Unsigned shift keeps the midpoint non-negative even if low + high overflows.
            int mid = (low + high) >>> 1;
            int key = map[2 * mid];
            if (scalar < key)
            {
                high = mid - 1;
            }
            else if (scalar > key)
            {
                low = mid + 1;
            }
            else
            {
                return map[2 * mid + 1];
            }
        }

        return scalar;
    }

    // Exact match against the special uppercase table; null when the scalar has no entry.
    internal static string? ToUpperSpecial(int scalar)
    {
        // UpperSpecialScalars must stay sorted and index-aligned with UpperSpecialMappings.
        int index = UnicodeTables.UpperSpecialScalars.BinarySearch(scalar);
        return index < 0 ? null : UnicodeTables.UpperSpecialMappings[index];
    }

    // Inclusive [low, high] pairs, sorted and non-overlapping.
    private static bool InRanges(ReadOnlySpan<int> ranges, int scalar)
    {
        int low = 0;
        // Four ints hold two ranges, so high starts at 1.
        int high = ranges.Length / 2 - 1;
        while (low <= high)
        {
            int mid = (low + high) >>> 1;
            if (scalar < ranges[2 * mid])
            {
                high = mid - 1;
            }
            else if (scalar > ranges[2 * mid + 1])
            {
                // Ranges are non-overlapping, so a scalar above this high can only lie in a later
                // pair.
                low = mid + 1;
            }
            else
            {
                return true;
            }
        }

        return false;
    }
}
