using System.IO;
using Microsoft.Win32;

namespace Evlebex.App.Model;

/// <summary>
/// Shows the common file dialogs.
/// </summary>
/// <remarks>
/// The folder picker comes from <c>Microsoft.Win32</c> rather than the WinForms one, so the app does not
/// pull in Forms for a browse button.
/// </remarks>
public sealed class WindowsFileDialogs : IFileDialogs
{
    /// <summary>
    /// Asks before overwriting an existing file.
    /// </summary>
    public string? PickCsvFile(string suggestedFileName)
    {
        // CheckPathExists rejects a typed name whose folder is missing before the dialog closes.
        SaveFileDialog dialog = new()
        {
            FileName = suggestedFileName,
            DefaultExt = ".csv",
            AddExtension = true,
            Filter = "*.csv|*.csv",
            OverwritePrompt = true,
            CheckPathExists = true
        };

        // A cancelled or closed dialog gives null, never an empty string.
        return dialog.ShowDialog() == true ? dialog.FileName : null;
    }

    public string? PickFolder(string? initialFolder, string title)
    {
        OpenFolderDialog dialog = new()
        {
            Title = title
        };

        // A missing or empty folder is left out, so the dialog opens at its own default location.
        if (initialFolder is { Length: > 0 } && Directory.Exists(initialFolder))
        {
            dialog.InitialDirectory = initialFolder;
        }

        return dialog.ShowDialog() == true ? dialog.FolderName : null;
    }

    public IReadOnlyList<string> PickPrograms(string title)
    {
        OpenFileDialog dialog = new()
        {
            Title = title,
            Filter = "*.exe|*.exe",
            Multiselect = true,
            CheckFileExists = true,
            InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)
        };

        // A cancel gives an empty list rather than null, so callers can loop without a check.
        return dialog.ShowDialog() == true ? dialog.FileNames : [];
    }
}
