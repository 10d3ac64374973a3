/*
 * Wraps Win32 calls in overloads that are easier to call from managed code, and feeds them into
 * the extern declarations of the same partial PInvoke class. Overloads that take SafeHandle, span,
 * string, in, ref or out arguments pin those values with fixed and borrow raw handles through
 * DangerousAddRef, then forward to a pointer-based overload. Pointer-based overloads clear the OS
 * last-error value, call the matching *Native extern, and copy the resulting error to where
 * Marshal.GetLastPInvokeError reads it, because those DllImport declarations do not set
 * SetLastError. Every pin and borrowed handle reference ends when the call returns.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

using Microsoft.Win32.SafeHandles;

using Windows.Win32.Foundation;
using Windows.Win32.Media.Audio;
using Windows.Win32.NetworkManagement.Dns;
using Windows.Win32.Networking.WinSock;
using Windows.Win32.Security;
using Windows.Win32.Security.Authorization;
using Windows.Win32.Security.Cryptography;
using Windows.Win32.NetworkManagement.IpHelper;
using Windows.Win32.Storage.FileSystem;
using Windows.Win32.System.Power;
using Windows.Win32.System.RemoteDesktop;
using Windows.Win32.System.SystemInformation;
using Windows.Win32.System.Threading;
using Windows.Win32.UI.Input.KeyboardAndMouse;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32;

/// <summary>
/// Overloads that wrap the native methods.
/// </summary>
internal static partial class PInvoke
{
    /// <inheritdoc cref="GetSecurityInfo(HANDLE, SE_OBJECT_TYPE, OBJECT_SECURITY_INFORMATION, PSID*, PSID*, ACL**, ACL**, PSECURITY_DESCRIPTOR*)" />
    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static unsafe WIN32_ERROR GetSecurityInfo(SafeHandle handle, SE_OBJECT_TYPE ObjectType, OBJECT_SECURITY_INFORMATION SecurityInfo, out PSID ppsidOwner, out PSID ppsidGroup, out ACL* ppDacl, out ACL* ppSacl, out PSECURITY_DESCRIPTOR ppSecurityDescriptor)
    {
        // Tracks whether DangerousAddRef actually incremented the handle's reference count, so the
        // finally block releases exactly the references that were taken and never one that was
        // not.
        bool hasRef = false;
        try
        {
            // Pins the caller's out variables so the native function writes its results straight
            // into them. The addresses stay valid only inside this block, which is why the native
            // call happens here rather than after it.
            fixed (PSECURITY_DESCRIPTOR* pppSecurityDescriptor = &ppSecurityDescriptor)
            fixed (ACL** pppSacl = &ppSacl)
            fixed (ACL** pppDacl = &ppDacl)
            fixed (PSID* pppsidGroup = &ppsidGroup)
            fixed (PSID* pppsidOwner = &ppsidOwner)
            {
                HANDLE handle_;
                if (handle is not null)
                {
                    // Holding a reference keeps the SafeHandle from being closed by another thread
                    // while its raw value is in native use; a closed and reused handle value would
                    // otherwise point the call at an unrelated object.
                    handle.DangerousAddRef(ref hasRef);
                    handle_ = (HANDLE)handle.DangerousGetHandle();
                }
                else
                {
                    // The throw happens before any reference is taken, so hasRef stays false and
                    // the finally block does nothing for a null handle.
                    throw new global::System.ArgumentNullException(nameof(handle));
                }

                // The result comes back as the WIN32_ERROR return value rather than through the
                // last-error slot, so no last-error copy is needed here. The owner, group and ACL
                // pointers point into the returned security descriptor, so they become invalid
                // once that descriptor is freed with LocalFree.
                return GetSecurityInfo(handle_, ObjectType, SecurityInfo, pppsidOwner, pppsidGroup, pppDacl, pppSacl, pppSecurityDescriptor);
            }
        }
        finally
        {
            // Runs whether the native call returned normally or threw, balancing the earlier
            // DangerousAddRef only when it succeeded.
            if (hasRef)
            {
                handle.DangerousRelease();
            }
        }
    }

    /// <inheritdoc cref="GetSecurityInfo(HANDLE, SE_OBJECT_TYPE, OBJECT_SECURITY_INFORMATION, PSID*, PSID*, ACL**, ACL**, PSECURITY_DESCRIPTOR*)" />
    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe WIN32_ERROR GetSecurityInfo(SafeHandle handle, SE_OBJECT_TYPE ObjectType, OBJECT_SECURITY_INFORMATION SecurityInfo)
    {
        bool hasRef = false;
        try
        {
            HANDLE handle_;
            if (handle is not null)
            {
                handle.DangerousAddRef(ref hasRef);
                handle_ = (HANDLE)handle.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(handle));
            }

            // Passes null for all five output pointers, so the call yields only a status code,
            // such as whether the handle can be queried for the requested SecurityInfo, and
            // allocates no descriptor that would need freeing.
            return GetSecurityInfo(handle_, ObjectType, SecurityInfo, null, null, null, null, null);
        }
        finally
        {
            if (hasRef)
            {
                handle.DangerousRelease();
            }
        }
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL CryptProtectData(CRYPT_INTEGER_BLOB* pDataIn, [Optional] PCWSTR szDataDescr, [Optional] CRYPT_INTEGER_BLOB* pOptionalEntropy, [Optional] void* pvReserved, [Optional] CRYPTPROTECT_PROMPTSTRUCT* pPromptStruct, uint dwFlags, CRYPT_INTEGER_BLOB* pDataOut)
    {
        // Resets the thread's OS last error to zero first, so a native call that succeeds without
        // touching the error leaves zero rather than a stale code from an earlier call.
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        BOOL __result = CryptProtectDataNative(pDataIn, szDataDescr, pOptionalEntropy, pvReserved, pPromptStruct, dwFlags, pDataOut);
        // Copies the OS error into the runtime's P/Invoke error slot, where
        // Marshal.GetLastPInvokeError or GetLastWin32Error will find it even if runtime work in
        // between overwrites the OS value.
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe BOOL CryptUnprotectData(CRYPT_INTEGER_BLOB* pDataIn, [Optional] PWSTR* ppszDataDescr, [Optional] CRYPT_INTEGER_BLOB* pOptionalEntropy, [Optional] void* pvReserved, [Optional] CRYPTPROTECT_PROMPTSTRUCT* pPromptStruct, uint dwFlags, CRYPT_INTEGER_BLOB* pDataOut)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // On success the decrypted bytes in pDataOut, and a description written through
        // ppszDataDescr when one is requested, are allocated by the system and must be released
        // with LocalFree after use.
        BOOL __result = CryptUnprotectDataNative(pDataIn, ppszDataDescr, pOptionalEntropy, pvReserved, pPromptStruct, dwFlags, pDataOut);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="DnsServiceRegister(DNS_SERVICE_REGISTER_REQUEST*, DNS_SERVICE_CANCEL*)" />
    [SupportedOSPlatform("windows10.0.10240")]
    [OverloadResolutionPriority(1)]
    internal static unsafe uint DnsServiceRegister(in DNS_SERVICE_REGISTER_REQUEST pRequest, ref DNS_SERVICE_CANCEL pCancel)
    {
        // The cancel structure is pinned only for the duration of this call, yet a pending
        // registration can still refer to it after return, so pCancel must refer to storage that
        // keeps its address until the request completes or is cancelled.
        fixed (DNS_SERVICE_CANCEL* __ppCancel = &pCancel)
        fixed (DNS_SERVICE_REGISTER_REQUEST* __ppRequest = &pRequest)
        {
            // An asynchronous start reports DNS_REQUEST_PENDING (the constant declared alongside
            // the externs) instead of zero, so callers compare against that value to detect
            // success.
            return DnsServiceRegister(__ppRequest, __ppCancel);
        }
    }

    /// <inheritdoc cref="DnsServiceRegister(DNS_SERVICE_REGISTER_REQUEST*, DNS_SERVICE_CANCEL*)" />
    [SupportedOSPlatform("windows10.0.10240")]
    internal static unsafe uint DnsServiceRegister(in DNS_SERVICE_REGISTER_REQUEST pRequest)
    {
        fixed (DNS_SERVICE_REGISTER_REQUEST* __ppRequest = &pRequest)
        {
            // Passing null for the cancel pointer registers without any way to cancel the request
            // later through DnsServiceRegisterCancel.
            return DnsServiceRegister(__ppRequest, null);
        }
    }

    [SupportedOSPlatform("windows10.0.10240")]
    internal static unsafe uint DnsServiceRegister(DNS_SERVICE_REGISTER_REQUEST* pRequest, [Optional] DNS_SERVICE_CANCEL* pCancel)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // Returns a uint status like the in/ref overloads, and also leaves the same value
        // available through the P/Invoke last-error slot.
        uint __result = DnsServiceRegisterNative(pRequest, pCancel);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="DnsServiceRegisterCancel(DNS_SERVICE_CANCEL*)" />
    [SupportedOSPlatform("windows10.0.10240")]
    [OverloadResolutionPriority(1)]
    internal static unsafe uint DnsServiceRegisterCancel(in DNS_SERVICE_CANCEL pCancelHandle)
    {
        // On successful cancellation the DNS library frees the memory it tied to that cancel
        // handle, so the same handle is not meant to be cancelled twice.
        fixed (DNS_SERVICE_CANCEL* __ppCancelHandle = &pCancelHandle)
        {
            return DnsServiceRegisterCancel(__ppCancelHandle);
        }
    }

    /// <inheritdoc cref="DnsServiceDeRegister(DNS_SERVICE_REGISTER_REQUEST*, DNS_SERVICE_CANCEL*)" />
    [SupportedOSPlatform("windows10.0.10240")]
    [OverloadResolutionPriority(1)]
    internal static unsafe uint DnsServiceDeRegister(in DNS_SERVICE_REGISTER_REQUEST pRequest, ref DNS_SERVICE_CANCEL pCancel)
    {
        fixed (DNS_SERVICE_CANCEL* __ppCancel = &pCancel)
        fixed (DNS_SERVICE_REGISTER_REQUEST* __ppRequest = &pRequest)
        {
            // Mirrors the register path: the same request shape and an optional cancel structure,
            // with the same rule that a pending request may outlive the pin on pCancel.
            return DnsServiceDeRegister(__ppRequest, __ppCancel);
        }
    }

    /// <inheritdoc cref="DnsServiceDeRegister(DNS_SERVICE_REGISTER_REQUEST*, DNS_SERVICE_CANCEL*)" />
    [SupportedOSPlatform("windows10.0.10240")]
    internal static unsafe uint DnsServiceDeRegister(in DNS_SERVICE_REGISTER_REQUEST pRequest)
    {
        fixed (DNS_SERVICE_REGISTER_REQUEST* __ppRequest = &pRequest)
        {
            // Deregisters without a cancel structure, so the pending operation cannot be aborted
            // afterward.
            return DnsServiceDeRegister(__ppRequest, null);
        }
    }

    [SupportedOSPlatform("windows10.0.10240")]
    internal static unsafe uint DnsServiceDeRegister(DNS_SERVICE_REGISTER_REQUEST* pRequest, [Optional] DNS_SERVICE_CANCEL* pCancel)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        uint __result = DnsServiceDeRegisterNative(pRequest, pCancel);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="DnsServiceFreeInstance(DNS_SERVICE_INSTANCE*)" />
    [SupportedOSPlatform("windows10.0.10240")]
    [OverloadResolutionPriority(1)]
    internal static unsafe void DnsServiceFreeInstance(in DNS_SERVICE_INSTANCE pInstance)
    {
        // Only the outer structure is pinned; the native free releases the instance together with
        // its strings, so the instance must come from the DNS library (for example
        // DnsServiceConstructInstance) rather than from managed memory.
        fixed (DNS_SERVICE_INSTANCE* __ppInstance = &pInstance)
        {
            DnsServiceFreeInstance(__ppInstance);
        }
    }

    /// <inheritdoc cref="DnsServiceBrowse(DNS_SERVICE_BROWSE_REQUEST*, DNS_SERVICE_CANCEL*)" />
    [SupportedOSPlatform("windows10.0.10240")]
    [OverloadResolutionPriority(1)]
    internal static unsafe int DnsServiceBrowse(in DNS_SERVICE_BROWSE_REQUEST pRequest, ref DNS_SERVICE_CANCEL pCancel)
    {
        fixed (DNS_SERVICE_CANCEL* __ppCancel = &pCancel)
        fixed (DNS_SERVICE_BROWSE_REQUEST* __ppRequest = &pRequest)
        {
            // Browse, resolve and their cancel calls return int while register and deregister
            // return uint, so comparisons with DNS_REQUEST_PENDING must match the signed or
            // unsigned type of each overload.
            return DnsServiceBrowse(__ppRequest, __ppCancel);
        }
    }

    [SupportedOSPlatform("windows10.0.10240")]
    internal static unsafe int DnsServiceBrowse(DNS_SERVICE_BROWSE_REQUEST* pRequest, DNS_SERVICE_CANCEL* pCancel)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        int __result = DnsServiceBrowseNative(pRequest, pCancel);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="DnsServiceBrowseCancel(DNS_SERVICE_CANCEL*)" />
    [SupportedOSPlatform("windows10.0.10240")]
    [OverloadResolutionPriority(1)]
    internal static unsafe int DnsServiceBrowseCancel(in DNS_SERVICE_CANCEL pCancelHandle)
    {
        fixed (DNS_SERVICE_CANCEL* __ppCancelHandle = &pCancelHandle)
        {
            // Pins the same DNS_SERVICE_CANCEL that was passed to DnsServiceBrowse; a copy at a
            // different address would not identify the pending browse.
            return DnsServiceBrowseCancel(__ppCancelHandle);
        }
    }

    [SupportedOSPlatform("windows10.0.10240")]
    internal static unsafe int DnsServiceBrowseCancel(DNS_SERVICE_CANCEL* pCancelHandle)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        int __result = DnsServiceBrowseCancelNative(pCancelHandle);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="DnsServiceResolve(DNS_SERVICE_RESOLVE_REQUEST*, DNS_SERVICE_CANCEL*)" />
    [SupportedOSPlatform("windows10.0.10240")]
    [OverloadResolutionPriority(1)]
    internal static unsafe int DnsServiceResolve(in DNS_SERVICE_RESOLVE_REQUEST pRequest, ref DNS_SERVICE_CANCEL pCancel)
    {
        fixed (DNS_SERVICE_CANCEL* __ppCancel = &pCancel)
        fixed (DNS_SERVICE_RESOLVE_REQUEST* __ppRequest = &pRequest)
        {
            // As with browse, pCancel must keep its address while the resolve is pending, because
            // cancellation later passes that same structure.
            return DnsServiceResolve(__ppRequest, __ppCancel);
        }
    }

    [SupportedOSPlatform("windows10.0.10240")]
    internal static unsafe int DnsServiceResolve(DNS_SERVICE_RESOLVE_REQUEST* pRequest, DNS_SERVICE_CANCEL* pCancel)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        int __result = DnsServiceResolveNative(pRequest, pCancel);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="DnsServiceResolveCancel(DNS_SERVICE_CANCEL*)" />
    [SupportedOSPlatform("windows10.0.10240")]
    [OverloadResolutionPriority(1)]
    internal static unsafe int DnsServiceResolveCancel(in DNS_SERVICE_CANCEL pCancelHandle)
    {
        fixed (DNS_SERVICE_CANCEL* __ppCancelHandle = &pCancelHandle)
        {
            // Cancels a pending resolve identified by the cancel structure filled in by
            // DnsServiceResolve.
            return DnsServiceResolveCancel(__ppCancelHandle);
        }
    }

    [SupportedOSPlatform("windows10.0.10240")]
    internal static unsafe int DnsServiceResolveCancel(DNS_SERVICE_CANCEL* pCancelHandle)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        int __result = DnsServiceResolveCancelNative(pCancelHandle);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="GetAdaptersAddresses(uint, GET_ADAPTERS_ADDRESSES_FLAGS, void*, IP_ADAPTER_ADDRESSES_LH*, uint*)" />
    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe uint GetAdaptersAddresses(uint Family, GET_ADAPTERS_ADDRESSES_FLAGS Flags, [Optional] IP_ADAPTER_ADDRESSES_LH* AdapterAddresses, ref uint SizePointer)
    {
        fixed (uint* __pSizePointer = &SizePointer)
        {
            // Supplies null for the reserved argument. The usual sizing flow: with
            // AdapterAddresses null and SizePointer 0, the call returns ERROR_BUFFER_OVERFLOW and
            // writes the needed byte count, say 15000, into SizePointer; the caller then allocates
            // 15000 bytes and calls again with that buffer and size.
            return GetAdaptersAddresses(Family, Flags, null, AdapterAddresses, __pSizePointer);
        }
    }

    /// <inheritdoc cref="GetIfEntry2(MIB_IF_ROW2*)" />
    [SupportedOSPlatform("windows6.0.6000")]
    [OverloadResolutionPriority(1)]
    internal static unsafe WIN32_ERROR GetIfEntry2(ref MIB_IF_ROW2 Row)
    {
        // Because Row is passed by ref, the same structure carries the interface key in and the
        // filled-in row out, and the pointer exists only for the duration of the call.
        fixed (MIB_IF_ROW2* __pRow = &Row)
        {
            return GetIfEntry2(__pRow);
        }
    }

    /// <inheritdoc cref="NotifyIpInterfaceChange(ADDRESS_FAMILY, delegate* unmanaged[Stdcall]&lt;void*, MIB_IPINTERFACE_ROW*, MIB_NOTIFICATION_TYPE, void&gt;, void*, BOOLEAN, HANDLE*)" />
    [SupportedOSPlatform("windows6.0.6000")]
    [OverloadResolutionPriority(1)]
    internal static unsafe WIN32_ERROR NotifyIpInterfaceChange(ADDRESS_FAMILY Family, delegate* unmanaged[Stdcall]<void*, MIB_IPINTERFACE_ROW*, MIB_NOTIFICATION_TYPE, void> Callback, [Optional] void* CallerContext, BOOLEAN InitialNotification, ref HANDLE NotificationHandle)
    {
        fixed (HANDLE* __pNotificationHandle = &NotificationHandle)
        {
            // The callback is an unmanaged stdcall function pointer invoked on an OS thread, so it
            // must be a static method marked for unmanaged callers, and CallerContext must stay
            // valid until the registration is cancelled through CancelMibChangeNotify2.
            return NotifyIpInterfaceChange(Family, Callback, CallerContext, InitialNotification, __pNotificationHandle);
        }
    }

    /// <inheritdoc cref="NotifyUnicastIpAddressChange(ADDRESS_FAMILY, delegate* unmanaged[Stdcall]&lt;void*, MIB_UNICASTIPADDRESS_ROW*, MIB_NOTIFICATION_TYPE, void&gt;, void*, BOOLEAN, HANDLE*)" />
    [SupportedOSPlatform("windows6.0.6000")]
    [OverloadResolutionPriority(1)]
    internal static unsafe WIN32_ERROR NotifyUnicastIpAddressChange(ADDRESS_FAMILY Family, delegate* unmanaged[Stdcall]<void*, MIB_UNICASTIPADDRESS_ROW*, MIB_NOTIFICATION_TYPE, void> Callback, [Optional] void* CallerContext, BOOLEAN InitialNotification, ref HANDLE NotificationHandle)
    {
        fixed (HANDLE* __pNotificationHandle = &NotificationHandle)
        {
            // Writes the new registration into NotificationHandle only during this call; that
            // handle value is what CancelMibChangeNotify2 later needs to stop the callbacks.
            return NotifyUnicastIpAddressChange(Family, Callback, CallerContext, InitialNotification, __pNotificationHandle);
        }
    }

    /// <inheritdoc cref="CancelMibChangeNotify2(HANDLE)" />
    [SupportedOSPlatform("windows6.0.6000")]
    [OverloadResolutionPriority(1)]
    internal static WIN32_ERROR CancelMibChangeNotify2(SafeHandle NotificationHandle)
    {
        bool hasRef = false;
        try
        {
            HANDLE NotificationHandle_;
            if (NotificationHandle is not null)
            {
                // The SafeHandle is kept alive across the cancel call so its raw notification
                // value cannot be released concurrently while the cancellation is in progress.
                NotificationHandle.DangerousAddRef(ref hasRef);
                NotificationHandle_ = (HANDLE)NotificationHandle.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(NotificationHandle));
            }

            return CancelMibChangeNotify2(NotificationHandle_);
        }
        finally
        {
            if (hasRef)
            {
                NotificationHandle.DangerousRelease();
            }
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL CloseHandle(HANDLE hObject)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // Closes the raw handle directly; passing a value that a SafeHandle still owns would let
        // that SafeHandle close it a second time later.
        BOOL __result = CloseHandleNative(hObject);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="LocalFree" />
    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static unsafe LocalFreeSafeHandle LocalFree_SafeHandle([Optional] HLOCAL hMem)
    {
        // The wrapper starts with a zero handle and receives its value from Marshal.InitHandle
        // only after the native call, so no window exists in which it wraps an uninitialized
        // value.
        var managedResult = new LocalFreeSafeHandle(global::System.IntPtr.Zero, true);
        // LocalFree returns null on success and returns hMem on failure, so the wrapper holds zero
        // after a successful free and the original handle, still allocated, when the free failed.
        global::System.Runtime.InteropServices.Marshal.InitHandle(managedResult, (nint)LocalFree(hMem).Value);
        return managedResult;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static HLOCAL LocalFree([Optional] HLOCAL hMem)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // The error copied afterward explains a failure, which LocalFree signals by returning the
        // non-null handle it was given.
        HLOCAL __result = LocalFreeNative(hMem);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="GetComputerNameEx(COMPUTER_NAME_FORMAT, PWSTR, uint*)" />
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetComputerNameEx(COMPUTER_NAME_FORMAT NameType, [Optional] Span<char> lpBuffer, ref uint nSize)
    {
        fixed (uint* __pnSize = &nSize)
        fixed (char* __plpBuffer = &lpBuffer.GetPinnableReference())
        {
            // nSize counts characters, not bytes, and on input should match the span length. With
            // an empty span the pinned pointer is null, which lets a first call with nSize 0 fail
            // and report the required length in nSize before a second call with a large enough
            // buffer.
            return GetComputerNameEx(NameType, __plpBuffer, __pnSize);
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe BOOL GetComputerNameEx(COMPUTER_NAME_FORMAT NameType, [Optional] PWSTR lpBuffer, uint* nSize)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        BOOL __result = GetComputerNameExNative(NameType, lpBuffer, nSize);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="GetCurrentProcess" />
    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static unsafe Microsoft.Win32.SafeHandles.SafeFileHandle GetCurrentProcess_SafeHandle()
    {
        // GetCurrentProcess returns a pseudo-handle that needs no closing, so the SafeFileHandle
        // is created with ownsHandle false and disposing it never closes anything.
        var managedResult = new Microsoft.Win32.SafeHandles.SafeFileHandle(global::System.IntPtr.Zero, false);
        global::System.Runtime.InteropServices.Marshal.InitHandle(managedResult, (nint)GetCurrentProcess().Value);
        return managedResult;
    }

    /// <inheritdoc cref="SetProcessInformation(HANDLE, PROCESS_INFORMATION_CLASS, void*, uint)" />
    [SupportedOSPlatform("windows8.0")]
    internal static unsafe BOOL SetProcessInformation(SafeHandle hProcess, PROCESS_INFORMATION_CLASS ProcessInformationClass, ReadOnlySpan<byte> ProcessInformation)
    {
        bool hasRef = false;
        try
        {
            // Pinning an empty span yields a null pointer, so an empty ProcessInformation passes
            // null with size 0.
            fixed (byte* __pProcessInformation = &ProcessInformation.GetPinnableReference())
            {
                HANDLE hProcess_;
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref hasRef);
                    hProcess_ = (HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hProcess));
                }

                // The size is the span length in bytes; a 12-byte span passes
                // ProcessInformationSize 12, which must equal the size of the structure expected
                // for ProcessInformationClass.
                return SetProcessInformation(hProcess_, ProcessInformationClass, __pProcessInformation, (uint)ProcessInformation.Length);
            }
        }
        finally
        {
            if (hasRef)
            {
                hProcess.DangerousRelease();
            }
        }
    }

    [SupportedOSPlatform("windows8.0")]
    internal static unsafe BOOL SetProcessInformation(HANDLE hProcess, PROCESS_INFORMATION_CLASS ProcessInformationClass, void* ProcessInformation, uint ProcessInformationSize)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        BOOL __result = SetProcessInformationNative(hProcess, ProcessInformationClass, ProcessInformation, ProcessInformationSize);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="GetProcessInformation(HANDLE, PROCESS_INFORMATION_CLASS, void*, uint)" />
    [SupportedOSPlatform("windows8.0")]
    internal static unsafe BOOL GetProcessInformation(SafeHandle hProcess, PROCESS_INFORMATION_CLASS ProcessInformationClass, Span<byte> ProcessInformation)
    {
        bool hasRef = false;
        try
        {
            // Uses a writable Span because the native call fills the buffer; the same
            // null-for-empty rule applies as in SetProcessInformation.
            fixed (byte* __pProcessInformation = &ProcessInformation.GetPinnableReference())
            {
                HANDLE hProcess_;
                if (hProcess is not null)
                {
                    hProcess.DangerousAddRef(ref hasRef);
                    hProcess_ = (HANDLE)hProcess.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hProcess));
                }

                // The byte count tells the native code how much it may write; it fails rather than
                // overrun when the span is smaller than the requested class needs.
                return GetProcessInformation(hProcess_, ProcessInformationClass, __pProcessInformation, (uint)ProcessInformation.Length);
            }
        }
        finally
        {
            if (hasRef)
            {
                hProcess.DangerousRelease();
            }
        }
    }

    [SupportedOSPlatform("windows8.0")]
    internal static unsafe BOOL GetProcessInformation(HANDLE hProcess, PROCESS_INFORMATION_CLASS ProcessInformationClass, void* ProcessInformation, uint ProcessInformationSize)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        BOOL __result = GetProcessInformationNative(hProcess, ProcessInformationClass, ProcessInformation, ProcessInformationSize);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static BOOL FreeLibrary(HMODULE hLibModule)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // Each successful FreeLibrary drops one load reference on the module, so calls must match
        // earlier loads one for one.
        BOOL __result = FreeLibraryNative(hLibModule);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="GetModuleHandle(PCWSTR)" />
    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static unsafe FreeLibrarySafeHandle GetModuleHandle([Optional] string? lpModuleName)
    {
        // Fixing a null string yields a null pointer, and GetModuleHandle with a null name returns
        // the handle of the executable that created the process.
        fixed (char* __lplpModuleName = lpModuleName)
        {
            var managedResult = new FreeLibrarySafeHandle(global::System.IntPtr.Zero, false);
            // GetModuleHandle does not add a load reference, so the wrapper is created with false
            // as its second argument; a wrapper that called FreeLibrary on release would unbalance
            // the module's load count.
            global::System.Runtime.InteropServices.Marshal.InitHandle(managedResult, (nint)GetModuleHandle(__lplpModuleName).Value);
            return managedResult;
        }
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static HMODULE GetModuleHandle([Optional] PCWSTR lpModuleName)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        HMODULE __result = GetModuleHandleNative(lpModuleName);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static unsafe HANDLE CreateFile(PCWSTR lpFileName, uint dwDesiredAccess, FILE_SHARE_MODE dwShareMode, [Optional] SECURITY_ATTRIBUTES* lpSecurityAttributes, FILE_CREATION_DISPOSITION dwCreationDisposition, FILE_FLAGS_AND_ATTRIBUTES dwFlagsAndAttributes, [Optional] HANDLE hTemplateFile)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // On failure CreateFile returns INVALID_HANDLE_VALUE rather than a null handle, so callers
        // test for that value and then read the captured error.
        HANDLE __result = CreateFileNative(lpFileName, dwDesiredAccess, dwShareMode, lpSecurityAttributes, dwCreationDisposition, dwFlagsAndAttributes, hTemplateFile);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="GetFileInformationByHandleEx(HANDLE, FILE_INFO_BY_HANDLE_CLASS, void*, uint)" />
    [SupportedOSPlatform("windows6.0.6000")]
    internal static unsafe BOOL GetFileInformationByHandleEx(SafeHandle hFile, FILE_INFO_BY_HANDLE_CLASS FileInformationClass, Span<byte> lpFileInformation)
    {
        bool hasRef = false;
        try
        {
            // The pinned buffer receives a structure whose layout depends on FileInformationClass;
            // an empty span becomes a null pointer with size 0.
            fixed (byte* __plpFileInformation = &lpFileInformation.GetPinnableReference())
            {
                HANDLE hFile_;
                if (hFile is not null)
                {
                    hFile.DangerousAddRef(ref hasRef);
                    hFile_ = (HANDLE)hFile.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hFile));
                }

                // dwBufferSize is the span length in bytes, so variable-length results such as
                // names need a span larger than the fixed part of the structure.
                return GetFileInformationByHandleEx(hFile_, FileInformationClass, __plpFileInformation, (uint)lpFileInformation.Length);
            }
        }
        finally
        {
            if (hasRef)
            {
                hFile.DangerousRelease();
            }
        }
    }

    [SupportedOSPlatform("windows6.0.6000")]
    internal static unsafe BOOL GetFileInformationByHandleEx(HANDLE hFile, FILE_INFO_BY_HANDLE_CLASS FileInformationClass, void* lpFileInformation, uint dwBufferSize)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        BOOL __result = GetFileInformationByHandleExNative(hFile, FileInformationClass, lpFileInformation, dwBufferSize);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="GetFileType(HANDLE)" />
    [SupportedOSPlatform("windows5.1.2600")]
    [OverloadResolutionPriority(1)]
    internal static FILE_TYPE GetFileType(SafeHandle hFile)
    {
        bool hasRef = false;
        try
        {
            HANDLE hFile_;
            if (hFile is not null)
            {
                hFile.DangerousAddRef(ref hasRef);
                hFile_ = (HANDLE)hFile.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(hFile));
            }

            // Unlike most wrappers here, the SafeHandle overload does no last-error work itself;
            // that happens in the HANDLE overload it forwards to.
            return GetFileType(hFile_);
        }
        finally
        {
            if (hasRef)
            {
                hFile.DangerousRelease();
            }
        }
    }

    [SupportedOSPlatform("windows5.1.2600")]
    internal static FILE_TYPE GetFileType(HANDLE hFile)
    {
        // Clearing the error matters here: GetFileType returns FILE_TYPE_UNKNOWN both for a real
        // unknown type and on failure, and only a non-zero last error afterward marks the failure.
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        FILE_TYPE __result = GetFileTypeNative(hFile);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="GetVolumeInformationByHandle(HANDLE, PWSTR, uint, uint*, uint*, uint*, PWSTR, uint)" />
    [SupportedOSPlatform("windows6.0.6000")]
    internal static unsafe BOOL GetVolumeInformationByHandle(SafeHandle hFile, [Optional] Span<char> lpVolumeNameBuffer, out uint lpVolumeSerialNumber, out uint lpMaximumComponentLength, out uint lpFileSystemFlags, [Optional] Span<char> lpFileSystemNameBuffer)
    {
        bool hasRef = false;
        try
        {
            // Pins two character buffers and three out values together; an empty span for either
            // buffer is passed as a null pointer with a size of 0.
            fixed (char* __plpFileSystemNameBuffer = &lpFileSystemNameBuffer.GetPinnableReference())
            fixed (uint* __plpFileSystemFlags = &lpFileSystemFlags)
            fixed (uint* __plpMaximumComponentLength = &lpMaximumComponentLength)
            fixed (uint* __plpVolumeSerialNumber = &lpVolumeSerialNumber)
            fixed (char* __plpVolumeNameBuffer = &lpVolumeNameBuffer.GetPinnableReference())
            {
                HANDLE hFile_;
                if (hFile is not null)
                {
                    hFile.DangerousAddRef(ref hasRef);
                    hFile_ = (HANDLE)hFile.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hFile));
                }

                // Buffer sizes are span lengths in characters, so a 261-char span passes 261, and
                // the serial number, maximum component length and flags are written straight into
                // the caller's out variables.
                return GetVolumeInformationByHandle(hFile_, __plpVolumeNameBuffer, (uint)lpVolumeNameBuffer.Length, __plpVolumeSerialNumber, __plpMaximumComponentLength, __plpFileSystemFlags, __plpFileSystemNameBuffer, (uint)lpFileSystemNameBuffer.Length);
            }
        }
        finally
        {
            if (hasRef)
            {
                hFile.DangerousRelease();
            }
        }
    }

    /// <inheritdoc cref="GetVolumeInformationByHandle(HANDLE, PWSTR, uint, uint*, uint*, uint*, PWSTR, uint)" />
    [SupportedOSPlatform("windows6.0.6000")]
    internal static unsafe BOOL GetVolumeInformationByHandle(SafeHandle hFile, [Optional] Span<char> lpVolumeNameBuffer, [Optional] Span<char> lpFileSystemNameBuffer)
    {
        bool hasRef = false;
        try
        {
            fixed (char* __plpFileSystemNameBuffer = &lpFileSystemNameBuffer.GetPinnableReference())
            fixed (char* __plpVolumeNameBuffer = &lpVolumeNameBuffer.GetPinnableReference())
            {
                HANDLE hFile_;
                if (hFile is not null)
                {
                    hFile.DangerousAddRef(ref hasRef);
                    hFile_ = (HANDLE)hFile.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(hFile));
                }

                // Passes null for the serial number, maximum component length and flags, so only
                // the names are fetched.
                return GetVolumeInformationByHandle(hFile_, __plpVolumeNameBuffer, (uint)lpVolumeNameBuffer.Length, null, null, null, __plpFileSystemNameBuffer, (uint)lpFileSystemNameBuffer.Length);
            }
        }
        finally
        {
            if (hasRef)
            {
                hFile.DangerousRelease();
            }
        }
    }

    [SupportedOSPlatform("windows6.0.6000")]
    internal static unsafe BOOL GetVolumeInformationByHandle(HANDLE hFile, [Optional] PWSTR lpVolumeNameBuffer, uint nVolumeNameSize, [Optional] uint* lpVolumeSerialNumber, [Optional] uint* lpMaximumComponentLength, [Optional] uint* lpFileSystemFlags, [Optional] PWSTR lpFileSystemNameBuffer, uint nFileSystemNameSize)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // Failure is reported through the BOOL result, with the reason left in the copied last
        // error.
        BOOL __result = GetVolumeInformationByHandleNative(hFile, lpVolumeNameBuffer, nVolumeNameSize, lpVolumeSerialNumber, lpMaximumComponentLength, lpFileSystemFlags, lpFileSystemNameBuffer, nFileSystemNameSize);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="PowerRegisterSuspendResumeNotification(REGISTER_NOTIFICATION_FLAGS, HANDLE, void**)" />
    [SupportedOSPlatform("windows8.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe WIN32_ERROR PowerRegisterSuspendResumeNotification(REGISTER_NOTIFICATION_FLAGS Flags, SafeHandle Recipient, out void* RegistrationHandle)
    {
        bool hasRef = false;
        try
        {
            // Pins the out variable so the native call can store the new registration handle in
            // it; that value is what PowerUnregisterSuspendResumeNotification later takes.
            fixed (void** __pRegistrationHandle = &RegistrationHandle)
            {
                HANDLE Recipient_;
                if (Recipient is not null)
                {
                    Recipient.DangerousAddRef(ref hasRef);
                    Recipient_ = (HANDLE)Recipient.DangerousGetHandle();
                }
                else
                {
                    throw new global::System.ArgumentNullException(nameof(Recipient));
                }

                // Like GetSecurityInfo, this reports failure through its WIN32_ERROR return value
                // rather than the last-error slot.
                return PowerRegisterSuspendResumeNotification(Flags, Recipient_, __pRegistrationHandle);
            }
        }
        finally
        {
            if (hasRef)
            {
                Recipient.DangerousRelease();
            }
        }
    }

    /// <inheritdoc cref="PowerUnregisterSuspendResumeNotification(HPOWERNOTIFY)" />
    [SupportedOSPlatform("windows8.0")]
    [OverloadResolutionPriority(1)]
    internal static WIN32_ERROR PowerUnregisterSuspendResumeNotification(SafeHandle RegistrationHandle)
    {
        bool hasRef = false;
        try
        {
            HPOWERNOTIFY RegistrationHandle_;
            if (RegistrationHandle is not null)
            {
                RegistrationHandle.DangerousAddRef(ref hasRef);
                // Casts the SafeHandle's raw value to HPOWERNOTIFY, so the SafeHandle must hold
                // the value stored by PowerRegisterSuspendResumeNotification.
                RegistrationHandle_ = (HPOWERNOTIFY)RegistrationHandle.DangerousGetHandle();
            }
            else
            {
                throw new global::System.ArgumentNullException(nameof(RegistrationHandle));
            }

            return PowerUnregisterSuspendResumeNotification(RegistrationHandle_);
        }
        finally
        {
            if (hasRef)
            {
                RegistrationHandle.DangerousRelease();
            }
        }
    }

    [SupportedOSPlatform("windows6.0.6000")]
    internal static BOOL UnregisterPowerSettingNotification(HPOWERNOTIFY Handle)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // Takes an HPOWERNOTIFY as well, but accepts only handles from power-setting
        // registrations, not those from the suspend-resume registration above.
        BOOL __result = UnregisterPowerSettingNotificationNative(Handle);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL DestroyIcon(HICON hIcon)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // Destroys the icon handle directly; it must not be used after this call, and a handle
        // still owned by a wrapper would be destroyed a second time.
        BOOL __result = DestroyIconNative(hIcon);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL DestroyCursor(HCURSOR hCursor)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        BOOL __result = DestroyCursorNative(hCursor);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="RegisterClassEx(WNDCLASSEXW*)" />
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe ushort RegisterClassEx(in WNDCLASSEXW param0)
    {
        // Pins the class description only for the call; the system copies what it needs, and a
        // zero atom marks failure, with the reason in the captured last error.
        fixed (WNDCLASSEXW* __pparam0 = &param0)
        {
            return RegisterClassEx(__pparam0);
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe ushort RegisterClassEx(WNDCLASSEXW* param0)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        ushort __result = RegisterClassExNative(param0);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="UnregisterClass(PCWSTR, HINSTANCE)" />
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL UnregisterClass(string lpClassName, [Optional] SafeHandle hInstance)
    {
        bool hasRef = false;
        try
        {
            // Fixing the string pins its characters and passes them as a null-terminated wide
            // string.
            fixed (char* __plpClassName = lpClassName)
            {
                HINSTANCE hInstance_;
                if (hInstance is not null)
                {
                    hInstance.DangerousAddRef(ref hasRef);
                    hInstance_ = (HINSTANCE)hInstance.DangerousGetHandle();
                }
                else
                {
                    // A null hInstance becomes a zero HINSTANCE instead of an exception, because
                    // the parameter is optional.
                    hInstance_ = (HINSTANCE)global::System.IntPtr.Zero;
                }

                return UnregisterClass(__plpClassName, hInstance_);
            }
        }
        finally
        {
            if (hasRef)
            {
                hInstance.DangerousRelease();
            }
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL UnregisterClass(PCWSTR lpClassName, [Optional] HINSTANCE hInstance)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        BOOL __result = UnregisterClassNative(lpClassName, hInstance);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL DestroyMenu(HMENU hMenu)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        BOOL __result = DestroyMenuNative(hMenu);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="CreateWindowEx(WINDOW_EX_STYLE, PCWSTR, PCWSTR, WINDOW_STYLE, int, int, int, int, HWND, HMENU, HINSTANCE, void*)" />
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe HWND CreateWindowEx(WINDOW_EX_STYLE dwExStyle, [Optional] string lpClassName, [Optional] string? lpWindowName, WINDOW_STYLE dwStyle, int X, int Y, int nWidth, int nHeight, [Optional] HWND hWndParent, [Optional] SafeHandle hMenu, [Optional] SafeHandle hInstance, [Optional] void* lpParam)
    {
        bool hasRef = false;
        // Uses a separate flag for each handle so that, if the second DangerousAddRef throws, the
        // finally block still releases the first.
        bool hasRef2 = false;
        try
        {
            fixed (char* __lplpWindowName = lpWindowName)
            fixed (char* __lplpClassName = lpClassName)
            {
                HMENU hMenu_;
                if (hMenu is not null)
                {
                    hMenu.DangerousAddRef(ref hasRef);
                    hMenu_ = (HMENU)hMenu.DangerousGetHandle();
                }
                else
                {
                    // A missing menu maps to a zero HMENU, so the window is created without a menu
                    // or child identifier.
                    hMenu_ = (HMENU)global::System.IntPtr.Zero;
                }

                HINSTANCE hInstance_;
                if (hInstance is not null)
                {
                    hInstance.DangerousAddRef(ref hasRef2);
                    hInstance_ = (HINSTANCE)hInstance.DangerousGetHandle();
                }
                else
                {
                    hInstance_ = (HINSTANCE)global::System.IntPtr.Zero;
                }

                // Both strings and both borrowed handles stay valid only for this call; the window
                // keeps none of these pointers after CreateWindowEx returns.
                return CreateWindowEx(dwExStyle, __lplpClassName, __lplpWindowName, dwStyle, X, Y, nWidth, nHeight, hWndParent, hMenu_, hInstance_, lpParam);
            }
        }
        finally
        {
            if (hasRef)
            {
                hMenu.DangerousRelease();
            }

            // Released independently of the menu, matching the separate flag taken for each
            // handle.
            if (hasRef2)
            {
                hInstance.DangerousRelease();
            }
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe HWND CreateWindowEx(WINDOW_EX_STYLE dwExStyle, [Optional] PCWSTR lpClassName, [Optional] PCWSTR lpWindowName, WINDOW_STYLE dwStyle, int X, int Y, int nWidth, int nHeight, [Optional] HWND hWndParent, [Optional] HMENU hMenu, [Optional] HINSTANCE hInstance, [Optional] void* lpParam)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        HWND __result = CreateWindowExNative(dwExStyle, lpClassName, lpWindowName, dwStyle, X, Y, nWidth, nHeight, hWndParent, hMenu, hInstance, lpParam);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="GetMessage(MSG*, HWND, uint, uint)" />
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL GetMessage(out MSG lpMsg, [Optional] HWND hWnd, uint wMsgFilterMin, uint wMsgFilterMax)
    {
        // Pins the caller's out MSG so GetMessage fills it in place while the thread waits for a
        // message.
        fixed (MSG* __plpMsg = &lpMsg)
        {
            return GetMessage(__plpMsg, hWnd, wMsgFilterMin, wMsgFilterMax);
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe BOOL GetMessage(MSG* lpMsg, [Optional] HWND hWnd, uint wMsgFilterMin, uint wMsgFilterMax)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // The BOOL is not a plain true or false: zero means WM_QUIT was retrieved and -1 means an
        // error, so message loops should stop on anything other than a positive value.
        BOOL __result = GetMessageNative(lpMsg, hWnd, wMsgFilterMin, wMsgFilterMax);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="DispatchMessage(MSG*)" />
    [SupportedOSPlatform("windows5.0")]
    [OverloadResolutionPriority(1)]
    internal static unsafe LRESULT DispatchMessage(in MSG lpMsg)
    {
        fixed (MSG* __plpMsg = &lpMsg)
        {
            // Forwards to the DispatchMessage extern without last-error handling, because that
            // extern has no *Native counterpart and no wrapper in this class.
            return DispatchMessage(__plpMsg);
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL PostMessage([Optional] HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // PostMessage queues the message and returns without waiting for it to be processed, so
        // the return value says only whether queueing succeeded.
        BOOL __result = PostMessageNative(hWnd, Msg, wParam, lParam);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows6.0.6000")]
    internal static BOOL RegisterHotKey([Optional] HWND hWnd, int id, HOT_KEY_MODIFIERS fsModifiers, uint vk)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // The id must be unique per window; a combination already registered makes the call fail
        // with the reason in the captured last error.
        BOOL __result = RegisterHotKeyNative(hWnd, id, fsModifiers, vk);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows5.0")]
    internal static BOOL UnregisterHotKey([Optional] HWND hWnd, int id)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // Uses the same hWnd and id pair given to RegisterHotKey; a different pair unregisters
        // nothing.
        BOOL __result = UnregisterHotKeyNative(hWnd, id);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="SendInput(uint, INPUT*, int)" />
    [SupportedOSPlatform("windows5.0")]
    internal static unsafe uint SendInput(ReadOnlySpan<INPUT> pInputs, int cbSize)
    {
        // Pins the whole INPUT array at once, so the native call reads consecutive elements
        // starting at the first one.
        fixed (INPUT* __ppInputs = &pInputs.GetPinnableReference())
        {
            // The element count comes from the span length, while cbSize must be the size of a
            // single INPUT; a return value lower than the count means some events were not
            // inserted.
            return SendInput((uint)pInputs.Length, __ppInputs, cbSize);
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static unsafe uint SendInput(uint cInputs, INPUT* pInputs, int cbSize)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        uint __result = SendInputNative(cInputs, pInputs, cbSize);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="GetClassName(HWND, PWSTR, int)" />
    [SupportedOSPlatform("windows5.0")]
    internal static unsafe int GetClassName(HWND hWnd, Span<char> lpClassName)
    {
        // Pins the span, which receives the class name as wide characters.
        fixed (char* __plpClassName = &lpClassName.GetPinnableReference())
        {
            // nMaxCount is the span length in characters, including room for the terminator; for a
            // 256-char span the name is cut at 255 characters, and the result is the count copied,
            // excluding the terminator, or zero on failure.
            return GetClassName(hWnd, __plpClassName, lpClassName.Length);
        }
    }

    [SupportedOSPlatform("windows5.0")]
    internal static int GetClassName(HWND hWnd, PWSTR lpClassName, int nMaxCount)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        int __result = GetClassNameNative(hWnd, lpClassName, nMaxCount);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="PlaySound(PCWSTR, HMODULE, SND_FLAGS)" />
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL PlaySound([Optional] string? pszSound, [Optional] SafeHandle hmod, SND_FLAGS fdwSound)
    {
        bool hasRef = false;
        try
        {
            // A null sound string pins to a null pointer, a form PlaySound uses to stop sounds
            // that are playing.
            fixed (char* __lppszSound = pszSound)
            {
                HMODULE hmod_;
                if (hmod is not null)
                {
                    hmod.DangerousAddRef(ref hasRef);
                    hmod_ = (HMODULE)hmod.DangerousGetHandle();
                }
                else
                {
                    // A missing module maps to a zero HMODULE, which is the usual value when the
                    // sound is not taken from a module resource.
                    hmod_ = (HMODULE)global::System.IntPtr.Zero;
                }

                // Calls the PlaySound extern directly, so no last error is captured for this call.
                return PlaySound(__lppszSound, hmod_, fdwSound);
            }
        }
        finally
        {
            if (hasRef)
            {
                hmod.DangerousRelease();
            }
        }
    }

    [SupportedOSPlatform("windows6.0.6000")]
    internal static BOOL WTSRegisterSessionNotification(HWND hWnd, uint dwFlags)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // Registers hWnd to receive WM_WTSSESSION_CHANGE messages; dwFlags chooses whether only
        // the current session or all sessions are reported.
        BOOL __result = WTSRegisterSessionNotificationNative(hWnd, dwFlags);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    [SupportedOSPlatform("windows6.0.6000")]
    internal static BOOL WTSUnRegisterSessionNotification(HWND hWnd)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // Should be called for a registered window before it is destroyed, mirroring
        // WTSRegisterSessionNotification.
        BOOL __result = WTSUnRegisterSessionNotificationNative(hWnd);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }

    /// <inheritdoc cref="WTSQuerySessionInformation(HANDLE, uint, WTS_INFO_CLASS, PWSTR*, uint*)" />
    [SupportedOSPlatform("windows6.0.6000")]
    [OverloadResolutionPriority(1)]
    internal static unsafe BOOL WTSQuerySessionInformation([Optional] HANDLE hServer, uint SessionId, WTS_INFO_CLASS WTSInfoClass, out PWSTR ppBuffer, out uint pBytesReturned)
    {
        // Pins both out variables so the native call can store the buffer pointer and its byte
        // length directly in them.
        fixed (uint* __ppBytesReturned = &pBytesReturned)
        fixed (PWSTR* __pppBuffer = &ppBuffer)
        {
            // pBytesReturned is in bytes, not characters, and the returned buffer is allocated by
            // the system, so it is released with WTSFreeMemory once read.
            return WTSQuerySessionInformation(hServer, SessionId, WTSInfoClass, __pppBuffer, __ppBytesReturned);
        }
    }

    [SupportedOSPlatform("windows6.0.6000")]
    internal static unsafe BOOL WTSQuerySessionInformation([Optional] HANDLE hServer, uint SessionId, WTS_INFO_CLASS WTSInfoClass, PWSTR* ppBuffer, uint* pBytesReturned)
    {
        global::System.Runtime.InteropServices.Marshal.SetLastSystemError(default);
        // A FALSE result means ppBuffer holds no usable data, and the reason for the failure is in
        // the captured last error.
        BOOL __result = WTSQuerySessionInformationNative(hServer, SessionId, WTSInfoClass, ppBuffer, pBytesReturned);
        global::System.Runtime.InteropServices.Marshal.SetLastPInvokeError(global::System.Runtime.InteropServices.Marshal.GetLastSystemError());
        return __result;
    }
}
