using System.Globalization;

namespace Evlebex.Core.IO;

/// <summary>The plain System.IO file store: settings, state and exports, and the CSV log.</summary>
public sealed class DiskFileSystem : IPrivateFileStore, ICsvFileSystem
{
    /// <inheritdoc />
    public byte[]? ReadAll(string path)
    {
        try
        {
            return File.ReadAllBytes(path);
        }
        catch (Exception ex) when (ex is FileNotFoundException or DirectoryNotFoundException)
        {
            return null;
        }
    }

    /// <summary>Writes a temporary file beside <paramref name="path"/> and moves it over the old one.</summary>
    public void WriteAtomically(string path, byte[] data)
    {
        if (Path.GetDirectoryName(Path.GetFullPath(path)) is { } folder)
        {
            Directory.CreateDirectory(folder);
        }

        var temporary = path + ".tmp";
        File.WriteAllBytes(temporary, data);
        File.Move(temporary, path, overwrite: true);
    }

    /// <summary>Renames the file to <c>name-yyyyMMddTHHmmssZ.ext</c> beside itself; a missing file is left alone.</summary>
    public void MoveAside(string path, DateTimeOffset now)
    {
        if (!File.Exists(path))
        {
            return;
        }

        var stamp = now.UtcDateTime.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        var aside = Path.Combine(Path.GetDirectoryName(path) ?? "",
            Path.GetFileNameWithoutExtension(path) + "-" + stamp + Path.GetExtension(path));
        File.Move(path, aside, overwrite: true);
    }

    /// <inheritdoc />
    public void EnsureLogFolder(string folder, bool isDefaultFolder) => Directory.CreateDirectory(folder);

    /// <summary>Appends <paramref name="data"/>, writing <paramref name="prefixIfCreated"/> first into
    /// a file this call created; returns whether it created the file.</summary>
    public bool Append(string path, byte[] data, byte[] prefixIfCreated)
    {
        FileStream stream;
        var created = true;
        try
        {
            stream = new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.Read);
        }
        catch (IOException) when (File.Exists(path))
        {
            created = false;
            stream = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.Read);
        }

        using (stream)
        {
            if (created)
            {
                stream.Write(prefixIfCreated);
            }

            stream.Write(data);
            stream.Flush(flushToDisk: true);
        }

        return created;
    }
}
