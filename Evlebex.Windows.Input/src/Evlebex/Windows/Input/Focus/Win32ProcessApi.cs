/*
 * Reads another process's image path, package family name and integrity level through a handle
 * opened with query-limited rights, which `using` closes after each call. `Query` tells an
 * access-denied open (`ProcessInfo.Inaccessible`) apart from other open failures (null). Each
 * field is read on its own, so one failed read leaves only that field null. This process's own
 * integrity level is read once, lazily, through the same helpers.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Windows.Wdk.System.Threading;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Security;
using Windows.Win32.System.Threading;

namespace Evlebex.Windows.Input.Focus;

/// <summary>
/// Reads another process's properties through a query-limited handle. Access denial is reported as such.
/// </summary>
internal sealed partial class Win32ProcessApi : IProcessApi
{
    /// <summary>
    /// The image-path buffer starts at this many characters and doubles on each retry: 1024, 2048,
    /// 4096, 8192, 16384, then 32768 at most, so six tries.
    /// </summary>
    private const int InitialPathCapacity = 1024;
    private const int MaxPathCapacity = 32768;
    private const int PackageFamilyNameCapacity = 128; // PACKAGE_FAMILY_NAME_MAX_LENGTH, including the terminator.
    /// <summary>
    /// Computed on the first read of `OwnIntegrityRid` and reused afterwards; it is 0 when this
    /// process's own token cannot be read.
    /// </summary>
    private readonly Lazy<int> _ownIntegrityRid = new(ReadOwnIntegrityRid);

    public static Win32ProcessApi Instance { get; } = new();
    public int OwnIntegrityRid => _ownIntegrityRid.Value;

    public ProcessInfo? Query(int processId)
    {
        using var process = Open(processId, out var error);
        if (process is null)
        {
            // Access denied identifies another elevated process; invalid/exited PIDs remain indeterminate.
            return error == (int)WIN32_ERROR.ERROR_ACCESS_DENIED ? ProcessInfo.Inaccessible : null;
        }

        return new ProcessInfo(ReadImagePath(process), ReadPackageFamilyName(process), ReadIntegrityRid(process));
    }

    public unsafe int? GetParentProcessId(int processId)
    {
        using var process = Open(processId, out _);
        if (process is null)
        {
            return null;
        }

        var information = default(PROCESS_BASIC_INFORMATION);
        uint returned = 0;
        // A negative NTSTATUS means failure, so the parent id is unknown and null is returned.
        if (global::Windows.Wdk.PInvoke.NtQueryInformationProcess(new HANDLE(process.DangerousGetHandle()), PROCESSINFOCLASS.ProcessBasicInformation,
            &information, (uint)sizeof(PROCESS_BASIC_INFORMATION), &returned).Value < 0)
        {
            return null;
        }

        // The parent PID sits in `InheritedFromUniqueProcessId`, a pointer-sized field narrowed
        // here to int.
        return (int)information.InheritedFromUniqueProcessId;
    }

    private static int ReadOwnIntegrityRid()
    {
        using var process = Open(Environment.ProcessId, out _);
        return process is null ? 0 : ReadIntegrityRid(process) ?? 0;
    }

    private static unsafe SafeProcessHandle? Open(int processId, out int error)
    {
        // A null handle means the open failed, e.g. the process has exited or access was denied.
        var handle = PInvoke.OpenProcess(PROCESS_ACCESS_RIGHTS.PROCESS_QUERY_LIMITED_INFORMATION, false, (uint)processId);
        if (handle.IsNull)
        {
            // The last error is taken at once, before any other call can overwrite it, because
            // `Query` branches on it.
            error = Marshal.GetLastPInvokeError();
            return null;
        }

        error = 0;
        // The SafeProcessHandle owns the raw handle, so disposing it closes the process handle.
        return new SafeProcessHandle((nint)handle.Value, ownsHandle: true);
    }

    /// <summary>
    /// The integrity level of the process token: the last sub-authority of its mandatory label SID,
    /// or null when the token cannot be read.
    /// </summary>
    private static unsafe int? ReadIntegrityRid(SafeProcessHandle process)
    {
        HANDLE token;
        if (!PInvoke.OpenProcessToken(new HANDLE(process.DangerousGetHandle()), TOKEN_ACCESS_MASK.TOKEN_QUERY, &token))
        {
            return null;
        }

        try
        {
            // The first call only reports the size the label needs.
            uint needed = 0;
            // This sizing call is expected to fail; a reported size of 0 means the token gave no
            // label at all.
            PInvoke.GetTokenInformation(token, TOKEN_INFORMATION_CLASS.TokenIntegrityLevel, null, 0, &needed);
            if (needed == 0)
            {
                return null;
            }

            var buffer = new byte[needed];
            fixed (byte* label = buffer)
            {
                if (!PInvoke.GetTokenInformation(token, TOKEN_INFORMATION_CLASS.TokenIntegrityLevel, label, needed, &needed))
                {
                    return null;
                }

                var sid = ((TOKEN_MANDATORY_LABEL*)label)->Label.Sid;
                // The integrity RID is the last sub-authority of the label SID, at index count -
                // 1; a count of 0 yields null.
                var count = *PInvoke.GetSidSubAuthorityCount(sid);
                return count == 0 ? null : (int)*PInvoke.GetSidSubAuthority(sid, (uint)(count - 1));
            }
        }
        finally
        {
            PInvoke.CloseHandle(token);
        }
    }

    private static string? ReadImagePath(SafeProcessHandle process)
    {
        // Only ERROR_INSUFFICIENT_BUFFER leads to a retry with double the capacity. Any other
        // error, or running out of retries, returns null.
        for (var capacity = InitialPathCapacity; capacity <= MaxPathCapacity; capacity *= 2)
        {
            var buffer = new char[capacity];
            var size = (uint)capacity;
            if (PInvoke.QueryFullProcessImageName(process, PROCESS_NAME_FORMAT.PROCESS_NAME_WIN32, buffer, ref size))
            {
                // On success `size` holds the number of characters written, without the
                // terminator.
                return new string(buffer, 0, (int)size);
            }

            if (Marshal.GetLastPInvokeError() != (int)WIN32_ERROR.ERROR_INSUFFICIENT_BUFFER)
            {
                return null;
            }
        }

        return null;
    }

    private static string? ReadPackageFamilyName(SafeProcessHandle process)
    {
        uint length = PackageFamilyNameCapacity;
        var buffer = new char[PackageFamilyNameCapacity];
        // The returned length includes the terminator, so a length of 1 means an empty name. It is
        // dropped before the string is built.
        if (PInvoke.GetPackageFamilyName(process, ref length, buffer) != WIN32_ERROR.ERROR_SUCCESS || length <= 1) return null; // includes terminator
        return new string(buffer, 0, (int)length - 1);
    }
}
