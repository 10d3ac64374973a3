using System.Runtime.InteropServices;
using System.Runtime.Versioning;

using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Gdi;
using Windows.Win32.NetworkManagement.Dns;
using Windows.Win32.NetworkManagement.IpHelper;
using Windows.Win32.Networking.WinSock;
using Windows.Win32.Security;
using Windows.Win32.Security.Authorization;
using Windows.Win32.Security.Cryptography;
using Windows.Win32.Media.Audio;
using Windows.Win32.Storage.FileSystem;
using Windows.Win32.System.Power;
using Windows.Win32.System.RemoteDesktop;
using Windows.Win32.System.SystemInformation;
using Windows.Win32.UI.Input.KeyboardAndMouse;
using Windows.Win32.System.Threading;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Windows.Win32;

/// <summary>
/// P/Invoke methods implemented by CsWin32 for the subset of Windows APIs used by the Evlebex Windows provider.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal static partial class PInvoke
{
    /// <summary>
    /// Flag for CryptProtectData and CryptUnprotectData. It makes the call fail instead of showing
    /// a prompt, so protecting or unprotecting data never blocks on a dialog from a background
    /// thread.
    /// </summary>
    internal const uint CRYPTPROTECT_UI_FORBIDDEN = 1;
    /// <summary>
    /// Status that DnsServiceRegister, DnsServiceDeRegister, DnsServiceBrowse and DnsServiceResolve
    /// return when they have started and the result will arrive later through the request's
    /// completion callback. Treat it as success at call time, not as an error code.
    /// DnsServiceRegisterCancel also reports a successful cancel with this value.
    /// </summary>
    internal const int DNS_REQUEST_PENDING = 9506;
    /// <summary>
    /// The system is resuming automatically from a low-power state. This event is broadcast to applications as
    /// <c>PBT_APMRESUMEAUTOMATIC</c>.
    /// </summary>
    internal const uint PBT_APMRESUMEAUTOMATIC = 0x12;

    /// <summary>
    /// The system is resuming operation. See <c>PBT_APMRESUMESUSPEND</c>.
    /// </summary>
    internal const uint PBT_APMRESUMESUSPEND = 0x7;
    /// <summary>
    /// Value for the Version field of PROCESS_POWER_THROTTLING_STATE. SetProcessInformation rejects
    /// the structure when the field holds any other value.
    /// </summary>
    internal const uint PROCESS_POWER_THROTTLING_CURRENT_VERSION = 1;
    /// <summary>
    /// Bit used in ControlMask and StateMask. With the bit set in ControlMask and clear in
    /// StateMask, the process opts out of execution-speed throttling. With the bit set in both
    /// masks, the process opts in. With the bit clear in ControlMask, the system decides.
    /// </summary>
    internal const uint PROCESS_POWER_THROTTLING_EXECUTION_SPEED = 1;

    /// <summary>
    /// Message id that represents an application-private message id.
    /// </summary>
    internal const uint WM_APP = 0x8000;

    /// <summary>
    /// Closes the window.
    /// </summary>
    internal const uint WM_CLOSE = 0x0010;

    /// <summary>
    /// Sent when a window is being destroyed.
    /// </summary>
    internal const uint WM_DESTROY = 0x0002;

    /// <summary>
    /// Posted when the user presses a hot key that has previously been registered by the RegisterHotKey function.
    /// </summary>
    internal const uint WM_HOTKEY = 0x0312;

    /// <summary>
    /// Notifies applications of a change in the session state.
    /// </summary>
    internal const uint WM_WTSSESSION_CHANGE = 0x02B1;
    /// <summary>
    /// Bit in the file system flags from GetVolumeInformationByHandle. It says the volume keeps
    /// ACLs, so security data read through GetSecurityInfo on a file there is meaningful. On
    /// volumes without the bit, such as FAT, the descriptor reflects no stored ACL.
    /// </summary>
    internal const uint FILE_PERSISTENT_ACLS = 0x00000008;

    /// <summary>
    /// Retrieves a copy of the security descriptor for an object specified by a handle.
    /// </summary>
    /// <remarks>
    /// <para>
    /// To get extended error information, call <c>GetLastError</c>.
    /// </para>
    /// <para>
    /// <c>GetSecurityInfo</c> retrieves some or all of the security information associated with a named
    /// service, file, event, or other type of object. If the object has a DACL that has been described in Windows Server
    /// 2003 or earlier format, <c>GetSecurityInfo</c> converts it to Windows Vista format before returning it to the
    /// caller. If the process has the SeSecurityPrivilege enabled, you can request the SACL security information even if
    /// you do not have <c>ACCESS_SYSTEM_SECURITY</c> access to the object.
    /// </para>
    /// <para>If you request the owner, primary group, or DACL, the returned security descriptor is in self-relative</para>
    /// <para>format. If you request the SACL, the returned security descriptor is in absolute format.</para>
    /// </remarks>
    /// <param name="handle">
    /// <para>
    /// A handle to the object. If the <i>ObjectType</i> parameter is SE_FILE_OBJECT, this handle must be one of the
    /// following types.
    /// </para>
    /// <para>FILE_READ_CONTROL or FILE_READ_ATTRIBUTES access right to the file or directory.</para>
    /// <para>
    /// If the <i>ObjectType</i> parameter is SE_UNKNOWN_OBJECT_TYPE and bit seven (0x40) of the <i>SecurityInfo</i>
    /// parameter is set, <i>hObject</i> must be a valid handle to an NTPSS report object (obtained from the NtPssCaptureSnapshot NTDLL export with the PSS_CAPTURE_RESERVED_00000040
    /// flag), that has PSS_OBJECT_TYPE_PROCESS_REFLECTION object type.
    /// </para>
    /// <para>
    /// If the <i>ObjectType</i> parameter indicates a directory service object or a property set or property of a
    /// directory service object, the handle can be either an LDAP handle or a handle returned by a call to
    /// DsBind, DsBindEx, DsBindWithCred, or
    /// DsBindWithSpn.
    /// </para>
    /// <para>
    /// Because DsBind, DsBindEx, DsBindWithCred,
    /// DsBindWithSpn, and DsBindByInstance return void pointers, you need to cast the returned
    /// handle to an LDAP *.
    /// </para>
    /// </param>
    /// <param name="ObjectType">
    /// <para>
    /// The type of object specified by the <i>hObject</i> parameter. This parameter can be one of the following
    /// values.
    /// </para>
    /// <para>Value Meaning</para>
    /// <para>SE_FILE_OBJECT</para>
    /// <para>Indicates a file or directory</para>
    /// <para>
    ///     SE_SERVICE
    ///     Indicates a service
    ///     SE_PRINTER
    ///     Indicates a printer
    ///     SE_REGISTRY_KEY
    ///     Indicates a registry key
    ///     SE_LMSHARE
    ///     Indicates a network share
    ///     SE_KERNEL_OBJECT
    ///     <para>
    ///     Indicates a local kernel object, such as a file-mapping object, event, mutex, named pipe, semaphore, or
    ///     waitable timer
    ///     </para>
    ///     SE_WINDOW_OBJECT
    ///     Indicates a window station or desktop object on the local computer
    /// </para>
    /// <para>
    ///     SE_DS_OBJECT
    ///     Indicates a directory service object or a property set or property of a directory service object. The
    ///     <i>pObjectName</i> string (for example, the value assigned to lpFileName) specifies the LDAP path for the
    ///     object.
    /// </para>
    /// <para>
    ///     SE_DS_OBJECT_ALL
    ///     Indicates that the <i>pObjectName</i> string specifies the LDAP path for a directory service object. The
    ///     replication system or directory services grants or denies authority to control access to the whole object.
    /// </para>
    /// <para>
    ///     SE_PROVIDER_DEFINED_OBJECT
    ///     Indicates an object defined by a provider. When this value is set, the function supports both file and
    ///     registry key objects, as well as all directory service object types. SE_PROVIDER_DEFINED_OBJECT is the value
    ///     used to support the manipulation of objects that are not mentioned, or predefined, by the system. Explicit
    ///     support is provided for file and registry key objects and directory service objects.
    /// </para>
    /// <para>SE_WMIGUID_OBJECT</para>
    /// <para>Indicates a Windows Management Instrumentation object.</para>
    /// <para>
    ///     SE_REGISTRY_WOW64_32KEY
    ///     <para>
    ///     Indicates a registry object accessed by a 64 bit application, but reflected in the 32 bit portion of the
    ///     registry.
    ///     </para>
    ///     All handles provided to this function must be opened with KEY_WOW64_64KEY due to the nature of the reflection
    ///     mechanism.
    /// </para>
    /// <para>SE_REGISTRY_WOW64_64KEY</para>
    /// <para>
    /// Indicates a registry object accessed by a 32 bit application, but reflected in the 64 bit portion of the
    /// registry. All handles provided to this function must be opened with KEY_WOW64_32KEY due to the nature of the
    /// reflection mechanism.
    /// </para>
    /// </param>
    /// <param name="SecurityInfo">
    /// <para>
    /// The type of security information to retrieve. For a list of the access types that are required to retrieve
    /// each type of security information, see the Remarks section. This parameter can be a combination of the following
    /// values.
    /// </para>
    /// <para>OWNER_SECURITY_INFORMATION</para>
    /// <para>Retrieves a copy of the owner identifier of the object's security descriptor.</para>
    /// <para>GROUP_SECURITY_INFORMATION</para>
    /// <para>Retrieves a copy of the primary group identifier of the object's security descriptor.</para>
    /// <para>DACL_SECURITY_INFORMATION</para>
    /// <para>
    /// Retrieves a pointer to the DACL in the object's security descriptor. If the object does not have a DACL, the
    /// function sets *<i>ppDacl</i> to <c>NULL</c>.
    /// </para>
    /// <para>SACL_SECURITY_INFORMATION</para>
    /// <para>
    /// Retrieves a pointer to the SACL in the object's security descriptor. If the object does not have a SACL, the
    /// function sets *<i>ppSacl</i> to <c>NULL</c>. To retrieve the SACL, the calling process must have been granted
    /// the access right.
    /// </para>
    /// <para>If SE_SECURITY_NAME privilege is not enabled, the function fails and returns ERROR_PRIVILEGE_NOT_HELD.</para>
    /// <para>
    /// If the calling process has ACCESS_SYSTEM_SECURITY access, the background function enables SE_SECURITY_NAME
    /// privilege. However, if a thread token is present during the validation, the process token is not be used. Because
    /// the thread token has precedence over the process token, prudent use of the presence of ACCESS_SYSTEM_SECURITY for
    /// the background function is recommended.
    /// </para>
    /// <para>LABEL_SECURITY_INFORMATION</para>
    /// <para>Windows Server 2008, Windows Vista and Windows XP: This value is not supported.</para>
    /// <para>
    /// <c>ATTRIBUTE_SECURITY_INFORMATION</c>
    /// </para>
    /// <para>Windows Server 2008, Windows Vista and Windows XP: This value is not supported.</para>
    /// <para>SCOPE_SECURITY_INFORMATION</para>
    /// <para>Reserved for future use.</para>
    /// <para>PROCESS_TRUST_LABEL_SECURITY_INFORMATION</para>
    /// <para>Windows Server 2008, Windows Vista and Windows XP: This value is not supported.</para>
    /// <para>
    /// <c>BACKUP_SECURITY_INFORMATION</c>
    /// </para>
    /// <para>
    /// Set this flag when trying to get SACL or label if the caller is performing a backup operation. This is similar
    /// to how a caller uses the FILE_FLAG_BACKUP_SEMANTICS
    /// </para>
    /// <para>value set in a call to CreateFile. Typically if this flag is set in a get SACL or label call, the
    /// targeted object of audit or label is not checked by the system as long as the process is granted either
    /// SeBackupPrivilege and/or SeSecurityPrivilege.</para>
    /// <para>
    /// The SeBackupPrivilege is needed because GetSecurityInfo needs to open the object with
    /// FILE_FLAG_BACKUP_SEMANTICS and SeSecurityPrivilege since a caller typically wants to get to the object's SACL or
    /// label. So if either one of the privileges is enabled and the caller sets this flag, GetSecurityInfo will try to
    /// get the SACL or label without doing the normal system check for SeSecurityPrivilege. So the caller must make sure
    /// if it calls GetSecurityInfo once with this flag, but is not granted the required
    /// privilege(SeBackupPrivielge/SeSecurityPrivilege), the caller will need to call GetSecurityInfo again without
    /// BACKUP_SECURITY_INFORMATION flag to bypass the check. Otherwise the system will raise an error of
    /// ERROR_PRIVILEGE_NOT_HELD.
    /// </para>
    /// <para>If the handle for the object is currently opened for AccessSystemSecurity access, this flag has no affect.</para>
    /// </param>
    /// <param name="ppsidOwner">
    /// The security identifier (SID) of the owner of the object. The returned pointer points into the security
    /// descriptor retrieved by this function. Therefore, do not free the security descriptor. The calling process must
    /// have the READ_CONTROL access right for the object. If you do not want to retrieve the owner SID, set this
    /// parameter to NULL.
    /// </param>
    /// <param name="ppsidGroup">
    /// The primary group SID of the object. The returned pointer points into the security descriptor retrieved by
    /// this function. Therefore, do not free the security descriptor. The calling process must have the READ_CONTROL
    /// access right for the object. If you do not want to retrieve the primary group SID, set this parameter to NULL.
    /// </param>
    /// <param name="ppDacl">
    /// The DACL of the object. This function retrieves a pointer into the security descriptor. Therefore, do not
    /// free the returned ACL. The calling process must have the READ_CONTROL access right for the object. If you do not
    /// want to retrieve the DACL, set this parameter to NULL. If the object does not have a DACL, the function sets
    /// <i>*ppDacl</i> to NULL.
    /// </param>
    /// <param name="ppSacl">
    /// A pointer to the SACL of the object. This function retrieves a pointer into the security descriptor.
    /// Therefore, do not free the returned ACL. The calling process must have the ACCESS_SYSTEM_SECURITY access right
    /// for the object. If you do not want to retrieve the SACL, set this parameter to NULL. If the object does not have
    /// a SACL, the function sets *<i>ppSacl</i> to NULL.
    /// </param>
    /// <param name="ppSecurityDescriptor">
    /// A pointer to a variable that receives a pointer to the security descriptor of the object. To free the
    /// returned security descriptor, call the LocalFree
    /// function.
    /// </param>
    /// <returns>
    /// <para>
    /// If the function succeeds, the return value is ERROR_SUCCESS.If the function fails, the return value is a
    /// system error code. Some of the possible error codes include the following.
    /// </para>
    /// <para>Return code Description</para>
    /// <para>
    /// ERROR_ACCESS_DENIED The caller does not have sufficient access rights to perform the operation. See the
    /// Remarks section.
    /// </para>
    /// <para>
    /// ERROR_BAD_DESCRIPTOR_FORMAT The SACL returned from a directory service object has an unknown revision. The
    /// revision known to this version of Windows is ACL_REVISION_DS.
    /// </para>
    /// <para>
    /// ERROR_INVALID_SECURITY_DESCR The SACL or DACL returned from the file system does not have a recognized
    /// format.
    /// </para>
    /// <para>ERROR_NO_SECURITY_ON_OBJECT The object does not have the requested security information.</para>
    /// <para>
    /// ERROR_CANT_ACCESS_FILE The file specified by the <i>lpFileName</i> parameter is compressed using an unknown
    /// algorithm. If the calling application copies the file without decompressing it, the file retains its security
    /// information.
    /// </para>
    /// <para>For more information, see System Error Codes.</para>
    /// </returns>
    [DllImport("ADVAPI32.dll", ExactSpelling = true, EntryPoint = "GetSecurityInfo")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.1.2600")]
    internal static extern unsafe WIN32_ERROR GetSecurityInfo(HANDLE handle, SE_OBJECT_TYPE ObjectType, OBJECT_SECURITY_INFORMATION SecurityInfo, [Optional] PSID* ppsidOwner, [Optional] PSID* ppsidGroup, [Optional] ACL** ppDacl, [Optional] ACL** ppSacl, [Optional] PSECURITY_DESCRIPTOR* ppSecurityDescriptor);

    /// <summary>Cancels a pending service registration request.</summary>
    /// <param name="pCancelHandle">
    /// Cancellation handle. This is the handle pointed to in the
    /// <c>pCancel</c> parameter of the DnsServiceRegister function. If the cancellation is successful, the memory
    /// associated with the cancellation request will be freed by Dnsapi.dll.
    /// </param>
    /// <returns>
    /// Returns <c>DNS_REQUEST_PENDING</c> if the cancellation was successful. Otherwise, it returns an error code.
    /// This function can return the following common return values.
    /// </returns>
    /// <remarks>
    /// <para>
    /// When you provide a DNS_SERVICE_CANCEL structure to the DnsServiceRegister
    /// function, the caller must not free the structure until it receives a response to the request. They can do this by
    /// using the DnsServiceRegisterCancel function to cancel this request by handle.
    /// </para>
    /// <para>This function is available in Windows 10 and Windows Server 2016.</para>
    /// </remarks>
    [DllImport("DNSAPI.dll", ExactSpelling = true, EntryPoint = "DnsServiceRegisterCancel")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows10.0.10240")]
    internal static extern unsafe uint DnsServiceRegisterCancel(DNS_SERVICE_CANCEL* pCancelHandle);

    /// <summary>
    /// <para>Constructs an instance of a DNS service given its service name, host name, IP address, port and properties.</para>
    /// </summary>
    /// <param name="pServiceName">
    /// <para>Service name.</para>
    /// </param>
    /// <param name="pHostName">
    /// <para>Host name.</para>
    /// </param>
    /// <param name="pIp4">
    /// <para>Pointer to the IPv4 address.</para>
    /// </param>
    /// <param name="pIp6">
    /// <para>Pointer to the IPv6 address.</para>
    /// </param>
    /// <param name="wPort">
    /// <para>Port number.</para>
    /// </param>
    /// <param name="wPriority">
    /// <para>Priority</para>
    /// </param>
    /// <param name="wWeight">
    /// <para>Weight</para>
    /// </param>
    /// <param name="dwPropertiesCount">
    /// <para>Number of properties specified in <c>keys</c> and <c>values</c>.</para>
    /// </param>
    /// <param name="keys">
    /// <para>Service instance property keys.</para>
    /// </param>
    /// <param name="values">
    /// <para>Service instance property values.</para>
    /// </param>
    /// <returns>
    /// <para>Pointer to the constructed service instance. <c>NULL</c> if unsuccessful.</para>
    /// </returns>
    /// <remarks>
    /// <para>
    /// The DNS_SERVICE_INSTANCE structures created by this function are freed using the
    /// DnsServiceFreeInstance function.
    /// </para>
    /// <para>This function is available in Windows 10 and Windows Server 2016.</para>
    /// </remarks>
    [DllImport("DNSAPI.dll", ExactSpelling = true, EntryPoint = "DnsServiceConstructInstance")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows10.0.10240")]
    internal static extern unsafe DNS_SERVICE_INSTANCE* DnsServiceConstructInstance(PCWSTR pServiceName, PCWSTR pHostName, [Optional] uint* pIp4, [Optional] IP6_ADDRESS* pIp6, ushort wPort, ushort wPriority, ushort wWeight, uint dwPropertiesCount, PCWSTR* keys, PCWSTR* values);

    /// <summary>
    /// <para>Frees a DNS_SERVICE_INSTANCE structure.</para>
    /// </summary>
    /// <param name="pInstance">
    /// <para>Pointer to a DNS_SERVICE_INSTANCE structure.</para>
    /// </param>
    /// <returns>
    /// <para>This function does not return a value.</para>
    /// </returns>
    /// <remarks>
    /// <para>This function frees a DNS_SERVICE_INSTANCE structure and its string data.</para>
    /// <para>This function is available in Windows 10 and Windows Server 2016.</para>
    /// </remarks>
    [DllImport("DNSAPI.dll", ExactSpelling = true, EntryPoint = "DnsServiceFreeInstance")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows10.0.10240")]
    internal static extern unsafe void DnsServiceFreeInstance(DNS_SERVICE_INSTANCE* pInstance);

    /// <summary>
    /// <para>
    /// Frees memory allocated for DNS records that was obtained using the <c>DnsQuery</c> function.
    /// </para>
    /// </summary>
    /// <param name="pData">
    /// <para>Data to free.</para>
    /// </param>
    /// <param name="FreeType">
    /// <para>Indicates how data should be freed.</para>
    /// </param>
    /// <remarks>
    /// <para>When you are finished with a buffer allocated by the DnsQuery function, use the <c>DnsFree</c> function to free it.</para>
    /// </remarks>
    [DllImport("DNSAPI.dll", ExactSpelling = true, EntryPoint = "DnsFree")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.1.2600")]
    internal static extern unsafe void DnsFree([Optional] void* pData, DNS_FREE_TYPE FreeType);

    /// <summary>Deletes a logical pen, brush, font, bitmap, region, or palette, freeing all system resources associated with the object.</summary>
    /// <param name="ho">
    /// A handle to a logical pen, brush, font, bitmap, region, or palette. Do not delete a drawing object (pen
    /// or brush) while it is still selected into a DC.When a pattern brush is deleted, the bitmap associated with the
    /// brush is not deleted. The bitmap must be deleted independently.
    /// </param>
    /// <returns>
    /// <para>If the function succeeds, the return value is nonzero.</para>
    /// <para>If the specified handle is not valid or is currently selected into a DC, the return value is zero.</para>
    /// </returns>
    [DllImport("GDI32.dll", ExactSpelling = true, EntryPoint = "DeleteObject")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern BOOL DeleteObject(HGDIOBJ ho);

    /// <summary>
    /// <para>Retrieves the addresses associated with the adapters on the local computer.</para>
    /// </summary>
    /// <param name="Family">The address family for which to retrieve adapter addresses.</param>
    /// <param name="Flags">A set of flags that specify the information to retrieve for each adapter.</param>
    /// <param name="Reserved">This parameter is reserved for future use. Must be NULL.</param>
    /// <param name="AdapterAddresses">A pointer to a buffer to receive a linked list of IP_ADAPTER_ADDRESSES structures.</param>
    /// <param name="SizePointer">
    /// On input, the size of the buffer pointed to by the <c>AdapterAddresses</c> parameter, in bytes.
    /// On output, if the buffer pointed to by the <c>AdapterAddresses</c> parameter is too small to hold the
    /// complete list of IP_ADAPTER_ADDRESSES structures, the function returns <c>ERROR_BUFFER_OVERFLOW</c>
    /// and sets this parameter equal to the required buffer size, in bytes.
    /// </param>
    /// <returns>
    /// <para>
    /// If the function succeeds, the return value is <c>NO_ERROR</c>. If the function
    /// fails, the return value is a system error code.
    /// </para>
    /// </returns>
    /// <remarks>
    /// <para>
    /// If the buffer pointed to by the <c>AdapterAddresses</c> parameter is too small, the function returns
    /// <c>ERROR_BUFFER_OVERFLOW</c> and writes the required size to the <c>SizePointer</c> parameter. An
    /// application should check for this error, allocate a larger buffer, and call the function again.
    /// </para>
    /// <para>
    /// To correctly size the structures, applications should use the <c>Length</c> member of the
    /// IP_ADAPTER_ADDRESSES structure, not the <c>sizeof(IP_ADAPTER_ADDRESSES)</c> expression.
    /// </para>
    /// </remarks>
    [DllImport("IPHLPAPI.dll", ExactSpelling = true, EntryPoint = "GetAdaptersAddresses")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.1.2600")]
    internal static extern unsafe uint GetAdaptersAddresses(uint Family, GET_ADAPTERS_ADDRESSES_FLAGS Flags, [Optional] void* Reserved, [Optional] IP_ADAPTER_ADDRESSES_LH* AdapterAddresses, uint* SizePointer);

    /// <summary>Retrieves information about an interface on the local computer.</summary>
    /// <param name="Row">
    /// <para>
    /// A pointer to a MIB_IF_ROW2 structure that, on successful return, receives information about the given
    /// interface.
    /// </para>
    /// <para>
    /// To retrieve information about the interface, you must fill in the InterfaceLuid or the InterfaceIndex field in
    /// this structure.The InterfaceLuid field contains the LUID of the interface for which information is to be
    /// retrieved.
    /// </para>
    /// <para>The InterfaceIndex field contains the index of the interface for which information is to be retrieved.</para>
    /// </param>
    /// <returns>
    /// <para>If the function succeeds, it returns <c>NO_ERROR</c>. Otherwise, it returns an error code.</para>
    /// </returns>
    /// <remarks>
    /// <para>This function is supported on Windows Vista and later.</para>
    /// </remarks>
    [DllImport("IPHLPAPI.dll", ExactSpelling = true, EntryPoint = "GetIfEntry2")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    internal static extern unsafe WIN32_ERROR GetIfEntry2(MIB_IF_ROW2* Row);

    /// <summary>Registers for notifications when there is a change in the IP interface entry (MIB_IPINTERFACE_ROW) for an IP address family at the IP layer.</summary>
    /// <param name="Family">An ADDRESS_FAMILY-type that specifies the address family. Specify AF_INET to register for notifications of changes to IPv4 IP interfaces, AF_INET6 to register for notifications of changes to IPv6 IP interfaces, or AF_UNSPEC to register for notifications of changes to both IPv4 and IPv6 IP interfaces.</param>
    /// <param name="Callback">A pointer to a caller-supplied callback function that is called when an interface is added, deleted, or changed in the IP interface table. The callback is called on an unspecified thread of the OS control.For more information, see PMIB_IPINTERFACE_CHANGE_CALLBACK.</param>
    /// <param name="CallerContext">An optional parameter to pass contextual information to the callback function when the IP interface change notification occurs. This parameter is optional, and can be set to NULL.</param>
    /// <param name="InitialNotification">
    /// <para>A BOOLEAN value that specifies whether an initial notification will be generated for each matching IP interface change event. If this parameter is TRUE, an initial interface table change notification will be generated for each matching interface entry. If this parameter is FALSE, interface change notifications will be generated only for subsequent matching changes to the interface table entries.</para>
    /// </param>
    /// <param name="NotificationHandle">A pointer to a HANDLE type that on return identifies the change notification that has been registered. A HANDLE type is also called a notification handle.Passing this HANDLE in a call to the CancelMibChangeNotify2 function will cancel the registration for this particular notification.</param>
    /// <returns>If the operation succeeds, NotifyIpInterfaceChange returns NO_ERROR. Otherwise, it returns a different error code.</returns>
    /// <remarks>
    /// <para>This function is supported on Windows Vista and later.</para>
    /// <para>The notification context is opaque to the IP Helper APIs and the handle cannot be duplicated or inherited. A HANDLE type returned by NotifyIpInterfaceChange can be used in the call to CancelMibChangeNotify2.</para>
    /// <para>Do not use the memory location of the returned HANDLE to store notification status or other internal state. Instead, use the CallerContext parameter to store such data.</para>
    /// </remarks>
    [DllImport("IPHLPAPI.dll", ExactSpelling = true, EntryPoint = "NotifyIpInterfaceChange")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    internal static extern unsafe WIN32_ERROR NotifyIpInterfaceChange(ADDRESS_FAMILY Family, delegate* unmanaged[Stdcall]<void*, MIB_IPINTERFACE_ROW*, MIB_NOTIFICATION_TYPE, void> Callback, [Optional] void* CallerContext, BOOLEAN InitialNotification, HANDLE* NotificationHandle);

    /// <summary>
    /// <para>
    /// Registers for notifications when there is a change in the MIB_UNICASTIPADDRESS_ROW entry for an IP address family
    /// at the IP layer.
    /// </para>
    /// </summary>
    /// <param name="Family">
    /// An ADDRESS_FAMILY type that specifies the address family. Specify AF_INET to register for notifications of changes to an IPv4
    /// interface address, AF_INET6 to register for notifications of changes to an IPv6 interface address, or AF_UNSPEC to
    /// register for notifications of changes to an IPv4 or IPv6 interface address.
    /// </param>
    /// <param name="Callback">
    /// A pointer to a caller-supplied callback function that is called when an interface address is added, deleted, or changed
    /// in the unicast IP address table on a local computer. The callback is called on an unspecified thread of the OS
    /// control.
    /// </param>
    /// <param name="CallerContext">
    /// An optional parameter to pass contextual information to the callback function when the interface address change
    /// notification occurs. This parameter is optional and can be set to NULL.
    /// </param>
    /// <param name="InitialNotification">
    /// <para>
    /// A BOOLEAN value that specifies whether an initial notification will be generated for each matching interface address
    /// change event. If this parameter is TRUE, an initial interface address table change notification will be generated
    /// for each matching interface address entry. If this parameter is FALSE, interface address change notifications will
    /// be generated only for subsequent matching changes to the interface address table.
    /// </para>
    /// </param>
    /// <param name="NotificationHandle">
    /// <para>
    /// A pointer to a HANDLE type that on return, identifies the change notification that has been registered. A HANDLE
    /// type is also called a notification handle.
    /// </para>
    /// <para>
    /// This value is opaque to the IP Helper APIs and the handle cannot be duplicated or inherited. Do not use the
    /// memory location of the returned HANDLE to store notification status or other internal state. Instead, use the
    /// CallerContext parameter to store such data.
    /// </para>
    /// <para>Passing this HANDLE in a call to the CancelMibChangeNotify2 function will cancel the registration for this particular notification.</para>
    /// </param>
    /// <returns>
    /// <para>If the operation succeeds, this function returns NO_ERROR. Otherwise, it returns a different error code.</para>
    /// </returns>
    /// <remarks>
    /// <para>This function is supported on Windows Vista and later.</para>
    /// <para>
    /// A HANDLE type returned by NotifyUnicastIpAddressChange can be used in the call to CancelMibChangeNotify2.
    /// </para>
    /// </remarks>
    [DllImport("IPHLPAPI.dll", ExactSpelling = true, EntryPoint = "NotifyUnicastIpAddressChange")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    internal static extern unsafe WIN32_ERROR NotifyUnicastIpAddressChange(ADDRESS_FAMILY Family, delegate* unmanaged[Stdcall]<void*, MIB_UNICASTIPADDRESS_ROW*, MIB_NOTIFICATION_TYPE, void> Callback, [Optional] void* CallerContext, BOOLEAN InitialNotification, HANDLE* NotificationHandle);

    /// <summary>Cancels change notification.</summary>
    /// <param name="NotificationHandle">
    /// A HANDLE type returned by NotifyIpInterfaceChange or NotifyUnicastIpAddressChange. The NotificationHandle value
    /// identifies the change notification that is cancelled.
    /// </param>
    /// <returns>
    /// <para>If the operation succeeds, this function returns NO_ERROR. Otherwise, it returns a different error code.</para>
    /// </returns>
    /// <remarks>This function is supported on Windows Vista and later.</remarks>
    [DllImport("IPHLPAPI.dll", ExactSpelling = true, EntryPoint = "CancelMibChangeNotify2")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    internal static extern WIN32_ERROR CancelMibChangeNotify2(HANDLE NotificationHandle);

    /// <summary>
    /// Frees buffers that WTSQuerySessionInformation returns through ppBuffer. Those buffers must
    /// go back through this function and not through LocalFree or Marshal.FreeHGlobal, because the
    /// session API owns their allocator. Passing the same pointer twice, or a pointer that did not
    /// come from a WTS call, corrupts the heap. This import has no last-error wrapper.
    /// </summary>
    [DllImport("WTSAPI32.dll", ExactSpelling = true, EntryPoint = "WTSFreeMemory")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows6.0.6000")]
    internal static extern unsafe void WTSFreeMemory(void* pMemory);

    /// <summary>
    /// Raw import without SetLastError. Call the CryptProtectData wrapper so that
    /// Marshal.GetLastPInvokeError sees this call's error rather than a stale one. The output
    /// blob's pbData is allocated by the system and must be released with LocalFree.
    /// </summary>
    [DllImport("CRYPT32.dll", ExactSpelling = true, EntryPoint = "CryptProtectData")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL CryptProtectDataNative(CRYPT_INTEGER_BLOB* pDataIn, [Optional] PCWSTR szDataDescr, [Optional] CRYPT_INTEGER_BLOB* pOptionalEntropy, [Optional] void* pvReserved, [Optional] CRYPTPROTECT_PROMPTSTRUCT* pPromptStruct, uint dwFlags, CRYPT_INTEGER_BLOB* pDataOut);

    /// <summary>
    /// Raw import. Use the CryptUnprotectData wrapper for last-error. pDataOut.pbData, and
    /// ppszDataDescr when it is requested, are LocalAlloc memory that the caller frees with
    /// LocalFree. The plaintext should be zeroed before it is freed.
    /// </summary>
    [DllImport("CRYPT32.dll", ExactSpelling = true, EntryPoint = "CryptUnprotectData")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL CryptUnprotectDataNative(CRYPT_INTEGER_BLOB* pDataIn, [Optional] PWSTR* ppszDataDescr, [Optional] CRYPT_INTEGER_BLOB* pOptionalEntropy, [Optional] void* pvReserved, [Optional] CRYPTPROTECT_PROMPTSTRUCT* pPromptStruct, uint dwFlags, CRYPT_INTEGER_BLOB* pDataOut);

    /// <summary>
    /// The request's callback and context, and any buffers it points to, must stay valid until the
    /// callback runs, because the call usually returns DNS_REQUEST_PENDING and finishes later on
    /// another thread.
    /// </summary>
    [DllImport("DNSAPI.dll", ExactSpelling = true, EntryPoint = "DnsServiceRegister")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe uint DnsServiceRegisterNative(DNS_SERVICE_REGISTER_REQUEST* pRequest, [Optional] DNS_SERVICE_CANCEL* pCancel);

    /// <summary>
    /// Same lifetime rule as registration: the request passed here must stay valid until its
    /// completion callback runs. A pending deregistration can still be cancelled with
    /// DnsServiceRegisterCancel through pCancel.
    /// </summary>
    [DllImport("DNSAPI.dll", ExactSpelling = true, EntryPoint = "DnsServiceDeRegister")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe uint DnsServiceDeRegisterNative(DNS_SERVICE_REGISTER_REQUEST* pRequest, [Optional] DNS_SERVICE_CANCEL* pCancel);

    /// <summary>
    /// Browse results arrive repeatedly through the request's callback until the cancel handle
    /// written to pCancel is passed to DnsServiceBrowseCancel. That DNS_SERVICE_CANCEL must
    /// therefore live at a fixed address for the whole browse.
    /// </summary>
    [DllImport("DNSAPI.dll", ExactSpelling = true, EntryPoint = "DnsServiceBrowse")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe int DnsServiceBrowseNative(DNS_SERVICE_BROWSE_REQUEST* pRequest, DNS_SERVICE_CANCEL* pCancel);

    /// <summary>
    /// Stops a browse started with DnsServiceBrowse. The argument must be the same
    /// DNS_SERVICE_CANCEL that the browse filled in, not a copy taken before the browse started.
    /// </summary>
    [DllImport("DNSAPI.dll", ExactSpelling = true, EntryPoint = "DnsServiceBrowseCancel")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe int DnsServiceBrowseCancelNative(DNS_SERVICE_CANCEL* pCancelHandle);

    /// <summary>
    /// The resolve result is delivered once through the callback as a DNS_SERVICE_INSTANCE. The
    /// callback owns that instance and frees it with DnsServiceFreeInstance.
    /// </summary>
    [DllImport("DNSAPI.dll", ExactSpelling = true, EntryPoint = "DnsServiceResolve")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe int DnsServiceResolveNative(DNS_SERVICE_RESOLVE_REQUEST* pRequest, DNS_SERVICE_CANCEL* pCancel);

    /// <summary>
    /// Cancels a resolve by the handle written to pCancel during DnsServiceResolve. After a
    /// successful cancel no further callback should be expected for that request.
    /// </summary>
    [DllImport("DNSAPI.dll", ExactSpelling = true, EntryPoint = "DnsServiceResolveCancel")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe int DnsServiceResolveCancelNative(DNS_SERVICE_CANCEL* pCancelHandle);

    /// <summary>
    /// Raw import. It must not be given pseudo handles such as GetCurrentProcess's value, and must
    /// not be given handles already owned by a SafeHandle, which would close them a second time.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "CloseHandle")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL CloseHandleNative(HANDLE hObject);

    /// <summary>
    /// Raw import. On success LocalFree returns NULL; on failure it returns the handle that was
    /// passed in.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "LocalFree")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HLOCAL LocalFreeNative([Optional] HLOCAL hMem);

    /// <summary>
    /// With a NULL buffer or too small an nSize, the call fails with ERROR_MORE_DATA and writes the
    /// needed size in characters, including the terminator, to nSize. Callers size the buffer from
    /// that value and call again.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "GetComputerNameExW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL GetComputerNameExNative(COMPUTER_NAME_FORMAT NameType, [Optional] PWSTR lpBuffer, uint* nSize);

    /// <summary>
    /// ProcessInformationSize must equal the size of the structure that matches
    /// ProcessInformationClass. For power throttling that is
    /// sizeof(PROCESS_POWER_THROTTLING_STATE), and Version must be
    /// PROCESS_POWER_THROTTLING_CURRENT_VERSION.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "SetProcessInformation")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL SetProcessInformationNative(HANDLE hProcess, PROCESS_INFORMATION_CLASS ProcessInformationClass, void* ProcessInformation, uint ProcessInformationSize);

    /// <summary>
    /// Reads into a caller buffer whose size must match ProcessInformationClass, just as
    /// SetProcessInformation requires.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "GetProcessInformation")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL GetProcessInformationNative(HANDLE hProcess, PROCESS_INFORMATION_CLASS ProcessInformationClass, void* ProcessInformation, uint ProcessInformationSize);

    /// <summary>
    /// Only for module handles whose reference count this process raised, such as those from
    /// LoadLibrary. Handles from GetModuleHandle carry no reference and must not be freed here.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "FreeLibrary")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL FreeLibraryNative(HMODULE hLibModule);

    /// <summary>
    /// A NULL name returns the handle of the process's executable. No reference is added, so the
    /// returned module can be unloaded by other code that owns it.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "GetModuleHandleW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern HMODULE GetModuleHandleNative([Optional] PCWSTR lpModuleName);

    /// <summary>
    /// On failure this returns INVALID_HANDLE_VALUE, not NULL, so a zero check does not detect
    /// failure. A returned handle must be closed exactly once.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "CreateFileW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe HANDLE CreateFileNative(PCWSTR lpFileName, uint dwDesiredAccess, FILE_SHARE_MODE dwShareMode, [Optional] SECURITY_ATTRIBUTES* lpSecurityAttributes, FILE_CREATION_DISPOSITION dwCreationDisposition, FILE_FLAGS_AND_ATTRIBUTES dwFlagsAndAttributes, [Optional] HANDLE hTemplateFile);

    /// <summary>
    /// dwBufferSize is in bytes and must be at least the size of the fixed structure for
    /// FileInformationClass. Variable-length classes need room for their trailing name data.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "GetFileInformationByHandleEx")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL GetFileInformationByHandleExNative(HANDLE hFile, FILE_INFO_BY_HANDLE_CLASS FileInformationClass, void* lpFileInformation, uint dwBufferSize);

    /// <summary>
    /// FILE_TYPE_UNKNOWN is also the failure value. Only the last error tells the two cases apart,
    /// which is why the wrapper clears the error before the call.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "GetFileType")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern FILE_TYPE GetFileTypeNative(HANDLE hFile);

    /// <summary>
    /// Name buffer sizes are in characters, including the terminator. Too small a buffer makes the
    /// whole call fail, not truncate.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "GetVolumeInformationByHandleW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL GetVolumeInformationByHandleNative(HANDLE hFile, [Optional] PWSTR lpVolumeNameBuffer, uint nVolumeNameSize, [Optional] uint* lpVolumeSerialNumber, [Optional] uint* lpMaximumComponentLength, [Optional] uint* lpFileSystemFlags, [Optional] PWSTR lpFileSystemNameBuffer, uint nFileSystemNameSize);

    /// <summary>
    /// Takes the handle returned by RegisterPowerSettingNotification. It is a different
    /// registration from PowerRegisterSuspendResumeNotification and is not interchangeable with it.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "UnregisterPowerSettingNotification")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL UnregisterPowerSettingNotificationNative(HPOWERNOTIFY Handle);

    /// <summary>
    /// Only for icons the process created or loaded as non-shared. Destroying a shared icon from
    /// LoadIcon, or one still shown in a notification area entry, leaves a dangling handle.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DestroyIcon")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL DestroyIconNative(HICON hIcon);

    /// <summary>
    /// Same rule as DestroyIcon: shared cursors must not be destroyed.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DestroyCursor")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL DestroyCursorNative(HCURSOR hCursor);

    /// <summary>
    /// Returns the class atom, or 0 on failure. Registering a class name that this module already
    /// registered fails with ERROR_CLASS_ALREADY_EXISTS.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "RegisterClassExW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe ushort RegisterClassExNative(WNDCLASSEXW* param0);

    /// <summary>
    /// Fails while any window of the class still exists, so every window must be destroyed first.
    /// hInstance must match the value used at registration.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "UnregisterClassW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL UnregisterClassNative(PCWSTR lpClassName, [Optional] HINSTANCE hInstance);

    /// <summary>
    /// Menus attached to a window are destroyed with it. Call this only for menus that are not
    /// attached, such as a popup built on demand, or the menu leaks.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DestroyMenu")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL DestroyMenuNative(HMENU hMenu);

    /// <summary>
    /// Returns NULL on failure. WM_CREATE runs inside this call on the calling thread, so the
    /// window procedure can run before the handle is returned here.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "CreateWindowExW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe HWND CreateWindowExNative(WINDOW_EX_STYLE dwExStyle, [Optional] PCWSTR lpClassName, [Optional] PCWSTR lpWindowName, WINDOW_STYLE dwStyle, int X, int Y, int nWidth, int nHeight, [Optional] HWND hWndParent, [Optional] HMENU hMenu, [Optional] HINSTANCE hInstance, [Optional] void* lpParam);

    /// <summary>
    /// BOOL here can be -1 on error as well as 0 for WM_QUIT. A loop written as "while
    /// (GetMessage(...))" spins forever on -1; compare against 0 and -1 explicitly. The thread that
    /// calls this owns the windows it pumps.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "GetMessageW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL GetMessageNative(MSG* lpMsg, [Optional] HWND hWnd, uint wMsgFilterMin, uint wMsgFilterMax);

    /// <summary>
    /// With a NULL hWnd the message goes to the calling thread's queue and is seen only by
    /// GetMessage, not by a window procedure. The call fails when the queue is full.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "PostMessageW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL PostMessageNative([Optional] HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);

    /// <summary>
    /// Fails with ERROR_HOTKEY_ALREADY_REGISTERED when any application already holds the same
    /// modifier and key. Application ids must fall in 0x0000 to 0xBFFF. WM_HOTKEY is posted to the
    /// thread that registered the key.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "RegisterHotKey")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL RegisterHotKeyNative([Optional] HWND hWnd, int id, HOT_KEY_MODIFIERS fsModifiers, uint vk);

    /// <summary>
    /// Must be called on the thread that registered the key and before the window is destroyed.
    /// Otherwise the key stays reserved.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "UnregisterHotKey")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL UnregisterHotKeyNative([Optional] HWND hWnd, int id);

    /// <summary>
    /// cbSize must be sizeof(INPUT). The return is the number of events inserted. 0 means UIPI
    /// blocked them, for example when the target runs at a higher integrity level, so compare the
    /// result with the count sent.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "SendInput")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe uint SendInputNative(uint cInputs, INPUT* pInputs, int cbSize);

    /// <summary>
    /// nMaxCount is in characters and includes the terminator. The return is the length copied
    /// without the terminator, or 0 on failure, so names longer than the buffer come back
    /// truncated.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "GetClassNameW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern int GetClassNameNative(HWND hWnd, PWSTR lpClassName, int nMaxCount);

    /// <summary>
    /// After this call the window gets WM_WTSSESSION_CHANGE. It must be paired with
    /// WTSUnRegisterSessionNotification before the window is destroyed.
    /// </summary>
    [DllImport("WTSAPI32.dll", ExactSpelling = true, EntryPoint = "WTSRegisterSessionNotification")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL WTSRegisterSessionNotificationNative(HWND hWnd, uint dwFlags);

    /// <summary>
    /// Call this while the window still exists, typically in WM_DESTROY.
    /// </summary>
    [DllImport("WTSAPI32.dll", ExactSpelling = true, EntryPoint = "WTSUnRegisterSessionNotification")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL WTSUnRegisterSessionNotificationNative(HWND hWnd);

    /// <summary>
    /// On success *ppBuffer holds memory that must be freed with WTSFreeMemory. pBytesReturned is
    /// in bytes and counts the terminator for string classes.
    /// </summary>
    [DllImport("WTSAPI32.dll", ExactSpelling = true, EntryPoint = "WTSQuerySessionInformationW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe BOOL WTSQuerySessionInformationNative([Optional] HANDLE hServer, uint SessionId, WTS_INFO_CLASS WTSInfoClass, PWSTR* ppBuffer, uint* pBytesReturned);

    /// <summary>
    /// Recipient is interpreted according to Flags. With DEVICE_NOTIFY_CALLBACK it points to a
    /// DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS structure that must stay valid until the registration is
    /// removed. The handle written out is released with PowerUnregisterSuspendResumeNotification.
    /// </summary>
    [DllImport("POWRPROF.dll", ExactSpelling = true, EntryPoint = "PowerRegisterSuspendResumeNotification")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows8.0")]
    internal static extern unsafe WIN32_ERROR PowerRegisterSuspendResumeNotification(REGISTER_NOTIFICATION_FLAGS Flags, HANDLE Recipient, void** RegistrationHandle);

    /// <summary>
    /// Removes a registration made by PowerRegisterSuspendResumeNotification. No callbacks should
    /// be expected after it returns.
    /// </summary>
    [DllImport("POWRPROF.dll", ExactSpelling = true, EntryPoint = "PowerUnregisterSuspendResumeNotification")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows8.0")]
    internal static extern WIN32_ERROR PowerUnregisterSuspendResumeNotification(HPOWERNOTIFY RegistrationHandle);

    /// <summary>
    /// Settings belong to the calling thread. With ES_CONTINUOUS they persist until the same thread
    /// calls again with plain ES_CONTINUOUS, or until the thread exits. The return is the previous
    /// state, or 0 on failure.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "SetThreadExecutionState")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.1.2600")]
    internal static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);

    /// <summary>
    /// Returns a pseudo handle, the constant -1, that means the current process in any context. It
    /// never needs closing, and passing it to CloseHandle has no use.
    /// </summary>
    [DllImport("KERNEL32.dll", ExactSpelling = true, EntryPoint = "GetCurrentProcess")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.1.2600")]
    internal static extern HANDLE GetCurrentProcess();

    /// <summary>
    /// Messages a window procedure does not handle must come here. Skipping it for WM_CLOSE or
    /// WM_DESTROY changes the default shutdown of the window.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DefWindowProcW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern LRESULT DefWindowProc(HWND hWnd, uint Msg, WPARAM wParam, LPARAM lParam);

    /// <summary>
    /// Calls the window procedure synchronously on this thread. The return is that procedure's
    /// result.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "DispatchMessageW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern unsafe LRESULT DispatchMessage(MSG* lpMsg);

    /// <summary>
    /// Posts WM_QUIT to the calling thread's queue, so GetMessage then returns 0. It affects only
    /// the thread that calls it.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "PostQuitMessage")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern void PostQuitMessage(int nExitCode);

    /// <summary>
    /// A handle number can be reused by a new window after the old one is destroyed, so TRUE does
    /// not prove it is still the same window.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "IsWindow")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern BOOL IsWindow([Optional] HWND hWnd);

    /// <summary>
    /// Reports the WS_VISIBLE style of the window and its ancestors. A window that is covered or
    /// off-screen still counts as visible.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "IsWindowVisible")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern BOOL IsWindowVisible(HWND hWnd);

    /// <summary>
    /// Returns NULL for the desktop window or for a handle that is not valid.
    /// </summary>
    [DllImport("USER32.dll", ExactSpelling = true, EntryPoint = "GetAncestor")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    [SupportedOSPlatform("windows5.0")]
    internal static extern HWND GetAncestor(HWND hwnd, GET_ANCESTOR_FLAGS gaFlags);

    /// <summary>
    /// A NULL pszSound stops any sound this process is playing. With SND_ASYNC the call returns at
    /// once, and starting a new sound cuts off the previous one.
    /// </summary>
    [DllImport("WINMM.dll", ExactSpelling = true, EntryPoint = "PlaySoundW")]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern BOOL PlaySound([Optional] PCWSTR pszSound, [Optional] HMODULE hmod, SND_FLAGS fdwSound);
}
