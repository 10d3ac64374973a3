// Stands in for the Microsoft.Windows.CsWin32 source generator's output (the package is not served): the friendly
// CreateFile overload (string name, SafeFileHandle result) that CsWin32 generates beside the pointer overload in
// the first-commit NativeMethods.Manual.cs, hand-written in its style.

using global::System.Runtime.InteropServices;
using global::System.Runtime.Versioning;
using Microsoft.Win32.SafeHandles;
using Windows.Win32.Foundation;
using Windows.Win32.Security;
using Windows.Win32.Storage.FileSystem;

namespace Windows.Win32;

internal static partial class PInvoke
{
    /// <inheritdoc cref="CreateFile(PCWSTR, uint, FILE_SHARE_MODE, SECURITY_ATTRIBUTES*, FILE_CREATION_DISPOSITION, FILE_FLAGS_AND_ATTRIBUTES, HANDLE)" />
    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, FILE_SHARE_MODE dwShareMode, SECURITY_ATTRIBUTES? lpSecurityAttributes, FILE_CREATION_DISPOSITION dwCreationDisposition, FILE_FLAGS_AND_ATTRIBUTES dwFlagsAndAttributes, SafeHandle? hTemplateFile)
    {
        bool hTemplateFileAddRef = false;
        try
        {
            fixed (char* lpFileNameLocal = lpFileName)
            {
                SECURITY_ATTRIBUTES lpSecurityAttributesLocal = lpSecurityAttributes ?? default;
                HANDLE hTemplateFileLocal;
                if (hTemplateFile is not null)
                {
                    hTemplateFile.DangerousAddRef(ref hTemplateFileAddRef);
                    hTemplateFileLocal = (HANDLE)hTemplateFile.DangerousGetHandle();
                }
                else
                {
                    hTemplateFileLocal = default;
                }
                HANDLE __result = CreateFile(lpFileNameLocal, dwDesiredAccess, dwShareMode,
                    lpSecurityAttributes.HasValue ? &lpSecurityAttributesLocal : null, dwCreationDisposition,
                    dwFlagsAndAttributes, hTemplateFileLocal);
                return new SafeFileHandle((nint)__result.Value, ownsHandle: true);
            }
        }
        finally
        {
            if (hTemplateFileAddRef)
                hTemplateFile!.DangerousRelease();
        }
    }
}
