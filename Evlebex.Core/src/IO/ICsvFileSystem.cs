namespace Evlebex.Core.IO;

/// <summary>What the CSV writer needs from the file system.</summary>
public interface ICsvFileSystem
{
    /// <summary>
    /// The default folder may be created more freely than a user-chosen one.
    /// </summary>
    void EnsureLogFolder(string folder, bool isDefaultFolder);

    /// <summary>Appends <paramref name="data"/> to the file and returns whether this call created
    /// it; a newly created file gets <paramref name="prefixIfCreated"/> first. A failure throws.</summary>
    bool Append(string path, byte[] data, byte[] prefixIfCreated);
}
