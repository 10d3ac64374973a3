using System.Runtime.InteropServices;

namespace Evlebex.App.Model;

/// <summary>
/// Rides out the moments the clipboard has no owner to hand us.
/// </summary>
/// <remarks>
/// Opening it fails with <c>CLIPBRD_E_CANT_OPEN</c> while another process has it open. That failure is
/// retried with a growing pause; any other failure, or the last attempt, reaches the caller.
/// </remarks>
internal static class ClipboardRetry
{
    private const int Attempts = 5;

    private const int CantOpenClipboard = unchecked((int)0x800401D0); // CLIPBRD_E_CANT_OPEN

    internal static T Run<T>(Func<T> call)
    {
        for (var attempt = 1; ; attempt++)
        {
            try
            {
                return call();
            }
            catch (COMException e) when (e.HResult == CantOpenClipboard && attempt < Attempts)
            {
                // Pauses of 20, 40, 60 and 80 ms, 200 ms in all; the fifth failure is not caught.
                Thread.Sleep(20 * attempt);
            }
        }
    }

    /// <summary>
    /// Wraps the action so both forms share one loop; the 0 is thrown away.
    /// </summary>
    internal static void Run(Action call) =>
        Run<int>(() =>
        {
            call();

            return 0;
        });
}
