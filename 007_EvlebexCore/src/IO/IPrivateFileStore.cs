namespace Evlebex.Core.IO;

/// <summary>Owner-only file handling.</summary>
public interface IPrivateFileStore
{
    byte[] ReadAll(string path);

    void WriteAtomically(string path, byte[] data);

    /// <summary>
    /// The timestamp lets the moved file get a distinct name.
    /// </summary>
    void MoveAside(string path, DateTimeOffset now);
}

public enum UnsafeFileReason
{
    SymbolicLink,
    NotOwned,
}
