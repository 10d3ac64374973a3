namespace Evlebex.Core.IO;

/// <summary>Owner-only file handling.</summary>
public interface IPrivateFileStore
{
    /// <summary>The file's bytes; <c>null</c> when the file does not exist.</summary>
    byte[]? ReadAll(string path);

    void WriteAtomically(string path, byte[] data);

    /// <summary>
    /// The timestamp lets the moved file get a distinct name.
    /// </summary>
    void MoveAside(string path, DateTimeOffset now);
}

public enum UnsafeFileReason
{
    /// <summary>The path is a symbolic link, junction or other reparse point.</summary>
    ReparsePoint,
    NotOwned,
    /// <summary>The path is not a plain file, or its owner cannot be trusted.</summary>
    NotRegularFile,
}
