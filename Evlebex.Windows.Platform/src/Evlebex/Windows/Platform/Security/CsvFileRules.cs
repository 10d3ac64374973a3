/*
 * Appends CSV data to files on Windows, and refuses an existing target that is a reparse point, is
 * not a plain disk file, or, on volumes that keep ACLs, is owned by neither the current user nor
 * (when the token holds that role) Administrators. Append first tries an exclusive create. Only an
 * "exists" or "access denied" failure leads it to reopen the existing file, pass that handle to
 * the inspect delegate, and judge the resulting FileFacts with CsvFileRules.Refusal. The handle
 * that was checked is the same one written to. DpapiSecretProtector wraps per-user DPAPI with
 * fixed entropy. ProtectedFolder gives a directory a protected DACL that grants access only to the
 * current user and LocalSystem.
 */
using Evlebex.Core.IO;
using Evlebex.Protocol.Records;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Windows.Win32;
using Windows.Win32.Security;
using Windows.Win32.Security.Authorization;
using Windows.Win32.Security.Cryptography;
using Windows.Win32.Foundation;
using Windows.Win32.System.Memory;
using Windows.Win32.Storage.FileSystem;
using Microsoft.Win32.SafeHandles;

namespace Evlebex.Windows.Platform.Security;

/// <summary>
/// Owner is null when the volume keeps no owners, or when the descriptor carries none.
/// </summary>
internal readonly record struct FileFacts(bool IsReparsePoint,
    bool IsPlainFile, bool VolumeStoresOwners, SecurityIdentifier? Owner);

internal static class CsvFileRules
{
    /// <summary>
    /// Compared with the file owner only when the caller says the Administrators group is enabled.
    /// </summary>
    private static readonly SecurityIdentifier Administrators = new(
        WellKnownSidType.BuiltinAdministratorsSid, null);

    /// <summary>Why the opened existing handle must be refused, if it is.</summary>
    internal static UnsafeFileReason? Refusal(FileFacts file,
        SecurityIdentifier user, bool administratorsEnabled)
    {
        ArgumentNullException.ThrowIfNull(user);
        // Reparse is checked first, so a reparse point that is also a directory reports
        // ReparsePoint.
        if (file.IsReparsePoint)
        {
            return UnsafeFileReason.ReparsePoint;
        }
        if (!file.IsPlainFile)
        {
            return UnsafeFileReason.NotRegularFile;
        }
        // Without persistent ACLs there is no owner to judge, so a plain non-reparse file is
        // accepted.
        if (!file.VolumeStoresOwners)
        {
            return null;
        }
        SecurityIdentifier? owner = file.Owner;
        // An owner equal to the user passes. An Administrators owner passes only when
        // administratorsEnabled is true and is refused otherwise. A missing owner is always
        // refused, and every ownership refusal is reported as NotRegularFile.
        return owner is null || (!owner.Equals(user) &&
            (!administratorsEnabled || !owner.Equals(Administrators)))
            ? UnsafeFileReason.NotRegularFile
            : null;
    }
}

public sealed class DpapiSecretProtector : ISecretProtector
{
    /// <summary>
    /// The parameterless constructor passes the same text as a UTF-8 literal, so both give the same
    /// entropy bytes.
    /// </summary>
    public const string DefaultEntropyText = "com.obbeno.evlebex.windows";

    private readonly byte[] _entropy;

    public DpapiSecretProtector() : this("com.obbeno.evlebex.windows"u8)
    {
    }

    /// <summary>
    /// The span is copied into an owned array, so later changes to the caller's buffer do not
    /// affect Protect or Unprotect.
    /// </summary>
    public DpapiSecretProtector(ReadOnlySpan<byte> entropy) => _entropy = entropy.ToArray();

    public byte[] Protect(ReadOnlySpan<byte> plaintext) => Transform(plaintext, true);

    public byte[] Unprotect(ReadOnlySpan<byte> protectedData) => Transform(protectedData, false);

    private unsafe byte[] Transform(ReadOnlySpan<byte> input, bool protect)
    {
        // An empty span or array pins to a null pointer, so a real address is supplied with a
        // length of zero instead.
        byte placeholder = 0;
        fixed (byte* pInput = &input.GetPinnableReference())
        fixed (byte* pEntropy = _entropy)
        {
            var data = new CRYPT_INTEGER_BLOB
            {
                cbData = (uint)input.Length, pbData = input.IsEmpty ? &placeholder : pInput,
            };
            var entropy = new CRYPT_INTEGER_BLOB
            {
                cbData = (uint)_entropy.Length, pbData = _entropy.Length == 0 ? &placeholder : pEntropy,
            };
            CRYPT_INTEGER_BLOB result = default;
            if (!(protect
                // Current user, with no prompt.
                ? PInvoke.CryptProtectData(&data, default, &entropy, null, null, PInvoke.CRYPTPROTECT_UI_FORBIDDEN, &result)
                : PInvoke.CryptUnprotectData(&data, null, &entropy, null, null, PInvoke.CRYPTPROTECT_UI_FORBIDDEN, &result)))
            {
                // The Win32 error is turned into an HRESULT before it is wrapped.
                throw new System.Security.Cryptography.CryptographicException(
                    ToHResult(Marshal.GetLastPInvokeError()));
            }
            // The checked cast throws OverflowException rather than wrapping when the native
            // length exceeds int.MaxValue.
            var output = new Span<byte>(result.pbData, checked((int)result.cbData));
            try
            {
                return output.ToArray();
            }
            finally
            {
                // The native result is wiped after it is copied and before it is freed, so
                // unprotected plaintext does not linger in released memory.
                System.Security.Cryptography.CryptographicOperations.ZeroMemory(output);
                PInvoke.LocalFree((HLOCAL)result.pbData);
            }
        }
    }

    private static int ToHResult(int error)
    {
        // For example, error 5 becomes 0x80070005. Zero and negative values, which are already
        // HRESULTs, pass through unchanged.
        return error > 0 ? unchecked((int)0x80070000) | (error & 0xFFFF) : error;
    }
}

/// <summary>A data directory restricted to the current user and LocalSystem.</summary>
public static class ProtectedFolder
{
    /// <summary>Creates the folder if needed and replaces its explicit DACL.</summary>
    public static void Apply(string path)
    {
        ArgumentException.ThrowIfNullOrEmpty(path);
        // CreateDirectory does nothing if the folder exists, and the DACL is replaced in both
        // cases.
        DirectoryInfo folder = Directory.CreateDirectory(path);
        folder.SetAccessControl(CreateSecurity());
    }

    internal static System.Security.AccessControl.DirectorySecurity CreateSecurity()
    {
        using var identity = System.Security.Principal.WindowsIdentity.GetCurrent();
        SecurityIdentifier user = identity.User ??
            throw new InvalidOperationException("The current Windows account has no user SID.");
        var security = new System.Security.AccessControl.DirectorySecurity();
        // Inheritance from the parent is cut, and inherited entries are not kept as explicit ones,
        // so only the two rules below remain.
        security.SetAccessRuleProtection(isProtected: true, preserveInheritance: false);
        foreach (SecurityIdentifier sid in new[] { user,
            new(WellKnownSidType.LocalSystemSid, null) })
        {
            // Container and object inheritance pass full control to every subfolder and file
            // created later.
            security.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(
                sid, System.Security.AccessControl.FileSystemRights.FullControl,
                System.Security.AccessControl.InheritanceFlags.ContainerInherit |
                System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                System.Security.AccessControl.PropagationFlags.None,
                System.Security.AccessControl.AccessControlType.Allow));
        }
        return security;
    }
}

/// <summary>The file-system policy that refuses unsafe existing CSV files before appending.</summary>
public sealed partial class WindowsCsvFileSystem : ICsvFileSystem
{
    private readonly ICsvFileSystem _folders;
    private readonly Func<SafeFileHandle, FileFacts> _inspect;
    private readonly SecurityIdentifier _user;
    /// <summary>
    /// The user and the role are captured once at construction, so later token changes are not
    /// seen.
    /// </summary>
    private readonly bool _administratorsEnabled;

    public WindowsCsvFileSystem(ICsvFileSystem folders) : this(folders, Inspect, CurrentUser(),
        TokenHasAdministrators())
    {
    }

    internal WindowsCsvFileSystem(ICsvFileSystem folders, Func<SafeFileHandle, FileFacts> inspect)
        : this(folders, inspect, CurrentUser(), TokenHasAdministrators())
    {
    }

    internal WindowsCsvFileSystem(ICsvFileSystem folders, Func<SafeFileHandle, FileFacts> inspect,
        SecurityIdentifier user, bool administratorsEnabled)
    {
        ArgumentNullException.ThrowIfNull(folders);
        ArgumentNullException.ThrowIfNull(inspect);
        ArgumentNullException.ThrowIfNull(user);
        _folders = folders;
        _inspect = inspect;
        _user = user;
        _administratorsEnabled = administratorsEnabled;
    }

    /// <inheritdoc />
    public void EnsureLogFolder(string folder, bool isDefaultFolder) =>
        _folders.EnsureLogFolder(folder, isDefaultFolder);

    /// <inheritdoc />
    public bool Append(string path, byte[] data, byte[]? prefixIfCreated)
    {
        ArgumentException.ThrowIfNullOrEmpty(path);
        ArgumentNullException.ThrowIfNull(data);
        bool created = true;
        // CREATE_NEW fails if the file exists, so only one concurrent caller can create the file
        // and write the prefix.
        SafeFileHandle handle = Open(path, FILE_CREATION_DISPOSITION.CREATE_NEW,
            FILE_FLAGS_AND_ATTRIBUTES.FILE_ATTRIBUTE_NORMAL, out int error);
        if (handle.IsInvalid)
        {
            // Access denied is handled like "exists" and settled by the reopen below. Any other
            // error is thrown.
            if (error != (int)WIN32_ERROR.ERROR_ACCESS_DENIED && error != (int)WIN32_ERROR.ERROR_FILE_EXISTS)
            {
                throw Failure(error);
            }
            // Kept so that, if the existing file disappears before the reopen, the caller sees the
            // original create failure.
            int createError = error;
            created = false;
            // Backup semantics let a directory open here too, so Inspect can refuse it instead of
            // the open failing.
            handle = Open(path, FILE_CREATION_DISPOSITION.OPEN_EXISTING,
                FILE_FLAGS_AND_ATTRIBUTES.FILE_FLAG_BACKUP_SEMANTICS, out error);
            if (handle.IsInvalid)
            {
                // If the winner vanished before this preflight, retain ordinary race semantics.
                throw Failure(error == (int)WIN32_ERROR.ERROR_FILE_NOT_FOUND ? createError : error);
            }
        }
        using (handle)
        {
            if (!created)
            {
                // Only a file that already existed is judged; one this call created is written
                // without checks.
                if (CsvFileRules.Refusal(_inspect(handle), _user, _administratorsEnabled) is { } reason)
                {
                    throw new UnsafeFileException(reason);
                }
            }
            // The prefix, such as a header, is written only when this call created the file.
            byte[] output = created && prefixIfCreated is not null
                ? [.. prefixIfCreated, .. data]
                : data;
            // The data is written at the current end of the file, then flushed, before the call
            // returns.
            RandomAccess.Write(handle, output, RandomAccess.GetLength(handle));
            RandomAccess.FlushToDisk(handle);
        }
        // True tells the caller that this call created the file.
        return created;
    }

    /// <summary>Reads what the refusal rules need from an opened existing file.</summary>
    private static unsafe FileFacts Inspect(SafeFileHandle file)
    {
        FILE_ATTRIBUTE_TAG_INFO tag;
        // The attribute tag info is read from the open handle, not from the path, so it describes
        // the object that will be written.
        if (!PInvoke.GetFileInformationByHandleEx(file, FILE_INFO_BY_HANDLE_CLASS.FileAttributeTagInfo,
            new Span<byte>(&tag, sizeof(FILE_ATTRIBUTE_TAG_INFO))))
        {
            throw Failure(Marshal.GetLastPInvokeError());
        }
        var attributes = (FILE_FLAGS_AND_ATTRIBUTES)tag.FileAttributes;
        bool isReparsePoint = (attributes & FILE_FLAGS_AND_ATTRIBUTES.FILE_ATTRIBUTE_REPARSE_POINT) != 0;
        // FILE_TYPE_DISK excludes pipes and character devices, and the directory bit excludes
        // folders opened through backup semantics.
        bool isPlainFile = PInvoke.GetFileType(file) == FILE_TYPE.FILE_TYPE_DISK &&
            (attributes & FILE_FLAGS_AND_ATTRIBUTES.FILE_ATTRIBUTE_DIRECTORY) == 0;
        if (!PInvoke.GetVolumeInformationByHandle(file, default, out _, out _, out uint flags, default))
        {
            throw Failure(Marshal.GetLastPInvokeError());
        }
        // The owner is read only where the volume stores one; Refusal ignores it elsewhere.
        bool storesOwners = (flags & PInvoke.FILE_PERSISTENT_ACLS) != 0;
        return new FileFacts(isReparsePoint, isPlainFile, storesOwners, storesOwners ? ReadOwner(file) : null);
    }

    private static unsafe SecurityIdentifier? ReadOwner(SafeFileHandle file)
    {
        PSID owner = default;
        PSECURITY_DESCRIPTOR descriptor = default;
        // The owner pointer points inside the descriptor, so the SecurityIdentifier is built
        // before the finally frees it.
        WIN32_ERROR result = PInvoke.GetSecurityInfo((HANDLE)file.DangerousGetHandle(),
            SE_OBJECT_TYPE.SE_FILE_OBJECT, OBJECT_SECURITY_INFORMATION.OWNER_SECURITY_INFORMATION,
            &owner, null, null, null, &descriptor);
        if (result != WIN32_ERROR.NO_ERROR)
        {
            throw Failure((int)result);
        }
        try
        {
            return owner.Value == null ? null : new SecurityIdentifier((nint)owner.Value);
        }
        finally
        {
            PInvoke.LocalFree((HLOCAL)descriptor.Value);
        }
    }

    // 131204 = READ_CONTROL | FILE_READ_ATTRIBUTES | FILE_APPEND_DATA.
    private static SafeFileHandle Open(string path,
        FILE_CREATION_DISPOSITION disposition, FILE_FLAGS_AND_ATTRIBUTES flags, out int error)
    {
        // Sharing is limited to reading, so other opens for writing or deleting fail while the
        // handle is held. The added reparse flag opens a link itself rather than its target.
        SafeFileHandle handle = PInvoke.CreateFile(Extended(path), 131204,
            FILE_SHARE_MODE.FILE_SHARE_READ, null, disposition,
            flags | FILE_FLAGS_AND_ATTRIBUTES.FILE_FLAG_OPEN_REPARSE_POINT, null);
        // The error is read right away, before any other call can overwrite it.
        error = handle.IsInvalid ? Marshal.GetLastPInvokeError() : 0;
        return handle;
    }

    /// <summary>Adds the Win32 extended prefix before MAX_PATH can be crossed.</summary>
    internal static string Extended(string path)
    {
        string full = Path.GetFullPath(path);
        // A path under 260 characters, or one already in device form, is returned fully qualified
        // but otherwise unchanged.
        if (full.Length < 260 || full.StartsWith(@"\\?\", StringComparison.Ordinal) ||
            full.StartsWith(@"\\.\", StringComparison.Ordinal))
        {
            return full;
        }
        // For example, a 300-character C:\logs\… path becomes \\?\C:\logs\…, and a long
        // \\server\share\x becomes \\?\UNC\server\share\x.
        return full.StartsWith(@"\\", StringComparison.Ordinal)
            ? @"\\?\UNC\" + full[2..]
            : @"\\?\" + full;
    }

    private static SecurityIdentifier CurrentUser()
    {
        using var identity = System.Security.Principal.WindowsIdentity.GetCurrent();
        return identity.User ??
            throw new InvalidOperationException("The current Windows account has no user SID.");
    }

    /// <summary>
    /// IsInRole is true only when the token's Administrators group is enabled, so a filtered token
    /// reports false.
    /// </summary>
    internal static bool TokenHasAdministrators()
    {
        using var identity = System.Security.Principal.WindowsIdentity.GetCurrent();
        return new System.Security.Principal.WindowsPrincipal(identity)
            .IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
    }

    /// <summary>
    /// Errors 5, 2 and 3 become UnauthorizedAccessException, FileNotFoundException and
    /// DirectoryNotFoundException. Others become an IOException whose HRESULT is built like
    /// ToHResult, so 80 gives 0x80070050.
    /// </summary>
    private static Exception Failure(int error)
    {
        string message = new System.ComponentModel.Win32Exception(error).Message;
        return error switch
        {
            (int)WIN32_ERROR.ERROR_ACCESS_DENIED => new UnauthorizedAccessException(message),
            (int)WIN32_ERROR.ERROR_FILE_NOT_FOUND => new FileNotFoundException(message),
            (int)WIN32_ERROR.ERROR_PATH_NOT_FOUND => new DirectoryNotFoundException(message),
            _ => new IOException(message, unchecked((int)0x80070000) | (error & 0xFFFF)),
        };
    }
}
