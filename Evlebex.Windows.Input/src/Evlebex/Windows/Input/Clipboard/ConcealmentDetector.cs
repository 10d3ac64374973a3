/*
 * Scans captured clipboard items for marker formats that ask monitors to leave the contents alone.
 * It also tells these markers apart when this program wrote them.
 */
namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// Tells whether the clipboard owner asked for its contents to be kept private.
/// </summary>
internal static class ConcealmentDetector
{
    internal const string RestoredMark = "Evlebex.ClipboardRestored";

    public static bool IsConcealed(IReadOnlyList<ClipboardItem> items)
    {
        // A restore mark anywhere in the list, even after the flags, changes how both history
        // flags are read, so it is found before the loop.
        bool restoredByEvlebex = items.Any(item => item.Name == RestoredMark);
        foreach (ClipboardItem item in items)
        {
            switch (item.Name)
            {
                case "ExcludeClipboardContentFromMonitorProcessing":
                case "Clipboard Viewer Ignore":
                    return true;

                case "CanIncludeInClipboardHistory":
                case "CanUploadToCloudClipboard":
                    // Without the restore mark, a zero DWORD in either flag is the owner's
                    // refusal. With the mark, IsEvlebexMark treats the flag as this program's own.
                    if (!restoredByEvlebex && IsZeroDword(item.Data))
                    {
                        return true;
                    }

                    break;
            }
        }

        return false;
    }

    public static bool IsEvlebexMark(string name, bool restoredByEvlebex) =>
        name == RestoredMark
        || (restoredByEvlebex && (name == "CanIncludeInClipboardHistory" || name == "CanUploadToCloudClipboard"));

    /// <summary>
    /// Data shorter than four bytes is never treated as zero.
    /// </summary>
    private static bool IsZeroDword(byte[] data) =>
        data.Length >= 4 && BitConverter.ToUInt32(data, 0) == 0;
}
