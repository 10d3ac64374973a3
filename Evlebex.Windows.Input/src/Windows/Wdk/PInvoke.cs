/*
 * Exposes ntdll's NtQueryInformationProcess to managed code as a raw pointer import and as an
 * overload taking a SafeHandle and a ref length. The overload pins the length, adds a reference to
 * the handle, calls the raw import, and then releases that reference.
 */
using System;
using System.Runtime.InteropServices;
using Windows.Wdk.System.Threading;
using Windows.Win32.Foundation;

namespace Windows.Wdk;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal static class PInvoke
{
    /// <include file='NtQueryInformationProcess.cs.doc.xml' path='doc/member[@name="PInvoke.Windows_Wdk_System_Threading_NtQueryInformationProcess(Windows.Win32.Foundation.HANDLE, Windows.Wdk.System.Threading.PROCESSINFOCLASS, System.Void*, System.UInt32, System.UInt32*)"]/*' />
    [DllImport("ntdll.dll", EntryPoint = "NtQueryInformationProcess", ExactSpelling = true)]
    [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
    internal static extern unsafe NTSTATUS NtQueryInformationProcess(
        HANDLE ProcessHandle,
        PROCESSINFOCLASS ProcessInformationClass,
        void* ProcessInformation,
        uint ProcessInformationLength,
        uint* ReturnLength);

    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    internal static unsafe NTSTATUS NtQueryInformationProcess(SafeHandle ProcessHandle, PROCESSINFOCLASS ProcessInformationClass, void* ProcessInformation, uint ProcessInformationLength, ref uint ReturnLength)
    {
        // Records whether DangerousAddRef succeeded, so the finally block releases only a
        // reference that was actually taken.
        bool processHandle_gen_addRef = false;
        try
        {
            // Pinning keeps ReturnLength's address fixed while native code writes the returned
            // size through it.
            fixed (uint* returnLength_gen_pinned = &ReturnLength)
            {
                HANDLE processHandle_gen_local;
                if (ProcessHandle != null)
                {
                    ProcessHandle.DangerousAddRef(ref processHandle_gen_addRef);
                    processHandle_gen_local = (HANDLE)ProcessHandle.DangerousGetHandle();
                }
                else
                {
                    // Throwing here leaves the add-ref flag false, so the finally block releases
                    // nothing.
                    throw new ArgumentNullException("ProcessHandle");
                }

                return NtQueryInformationProcess(processHandle_gen_local, ProcessInformationClass, ProcessInformation, ProcessInformationLength, returnLength_gen_pinned);
            }
        }
        finally
        {
            // Runs whether the native call returns or throws, balancing the earlier add-ref.
            if (processHandle_gen_addRef)
            {
                ProcessHandle.DangerousRelease();
            }
        }
    }
}
