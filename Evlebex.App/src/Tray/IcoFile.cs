using System.Buffers.Binary;

namespace Evlebex.App.Tray;

/// <summary>
/// The frames of an .ico file, so one can be chosen by size and handed to the shell on its own.
/// </summary>
internal sealed class IcoFile
{
    private readonly byte[] _data;

    private IcoFile(byte[] data, IReadOnlyList<Frame> frames)
    {
        _data = data;
        Frames = frames;
    }

    /// <summary>One image of the file: its size and where its PNG or DIB bytes lie.</summary>
    internal readonly record struct Frame(int Width, int Height, int Offset, int Length);

    internal IReadOnlyList<Frame> Frames { get; }

    /// <summary>Reads the directory of an .ico file: a 6-byte header, then 16 bytes per image.</summary>
    internal static IcoFile Parse(byte[] data)
    {
        ArgumentNullException.ThrowIfNull(data);
        var count = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(4, 2));
        var frames = new List<Frame>(count);
        for (var i = 0; i < count; i++)
        {
            var entry = data.AsSpan(6 + 16 * i, 16);
            // A width or height byte of 0 means 256.
            frames.Add(new Frame(
                entry[0] == 0 ? 256 : entry[0],
                entry[1] == 0 ? 256 : entry[1],
                (int)BinaryPrimitives.ReadUInt32LittleEndian(entry[12..]),
                (int)BinaryPrimitives.ReadUInt32LittleEndian(entry[8..])));
        }

        return new IcoFile(data, frames);
    }

    /// <summary>
    /// The smallest frame not smaller than <paramref name="size"/>, so it is scaled down at most;
    /// the largest one when none is big enough.
    /// </summary>
    internal Frame Choose(int size)
    {
        var fitting = Frames.Where(frame => frame.Width >= size).OrderBy(frame => frame.Width).ToList();
        return fitting.Count > 0 ? fitting[0] : Frames.MaxBy(frame => frame.Width);
    }

    /// <summary>The frame's own bytes, as <c>CreateIconFromResourceEx</c> takes them.</summary>
    internal ReadOnlySpan<byte> Bytes(Frame frame) => _data.AsSpan(frame.Offset, frame.Length);
}
