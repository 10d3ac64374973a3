using System;
using System.IO;
using System.Windows;

using Evlebex.Localization;

namespace Evlebex.App.Startup;

/// <summary>
/// What a launch that stopped before the instance could say so itself is told.
/// </summary>
internal static class LaunchFailure
{
    /// <summary>
    /// Told when the instance that is already running does not answer.
    /// </summary>
    internal static void ShowNotAnswering() => Show(Strings.Get("launch.not_answering"));

    /// <summary>
    /// Tells a person the launch stopped, and why.
    /// </summary>
    internal static void Show(Exception exception) => Show(MessageFor(exception));

    /// <summary>
    /// What the dialog says, pure for the same reason as <see cref="CrashHandler.MessageFor"/>.
    /// An <see cref="IOException"/> means the name is in use; anything else is a plain failure.
    /// Both carry the HRESULT.
    /// </summary>
    internal static string MessageFor(Exception exception)
    {
        ArgumentNullException.ThrowIfNull(exception);

        // Every IOException counts as a name in use, whatever caused it.
        return Strings.Format(
            exception is IOException ? "launch.name_in_use" : "launch.failed",
            $"0x{exception.HResult:X8}");
    }

    private static void Show(string text) =>
        MessageBox.Show(text, Strings.Get("main.evlebex"), MessageBoxButton.OK, MessageBoxImage.Warning);
}
