namespace Evlebex.Core.IO;

/// <summary>A file was refused because writing through it would not be safe; see <see cref="Reason"/>.</summary>
public sealed class UnsafeFileException(UnsafeFileReason reason)
    : IOException($"The file was refused: {reason}.")
{
    /// <summary>Why the file was refused.</summary>
    public UnsafeFileReason Reason { get; } = reason;
}
