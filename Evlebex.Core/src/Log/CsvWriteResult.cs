namespace Evlebex.Core.Log;

/// <summary>
/// Result of one CSV append.
/// </summary>
public enum CsvWriteResult
{
    Written,

    /// <summary>The write failed.</summary>
    Failed,

    /// <summary>The file at the path is a link or not ours and was refused.</summary>
    RefusedUnsafeFile,
}
