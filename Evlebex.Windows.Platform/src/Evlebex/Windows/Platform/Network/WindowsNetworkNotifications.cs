/*
 * Implements network change notification by giving each Subscribe call its own Subscription. A
 * subscription registers two native notifications, one for interface changes and one for unicast
 * address changes, each covering both IPv4 and IPv6. Both pass a GCHandle to the subscription as
 * their context. Either static callback resolves that handle and calls the same Action directly on
 * the thread the native callback arrives on.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.NetworkManagement.IpHelper;
using Windows.Win32.Networking.WinSock;

namespace Evlebex.Windows.Platform.Network;

internal sealed unsafe partial class WindowsNetworkNotifications : INetworkNotifications {
    private readonly bool _initialNotification;

    /// <summary>
    /// When true, Windows also calls back right after each registration, so a subscriber gets an
    /// immediate notification.
    /// </summary>
    public WindowsNetworkNotifications(bool initialNotification = false) {
        _initialNotification = initialNotification;
    }

    public IDisposable Subscribe(Action changed) {
        return new Subscription(changed, _initialNotification);
    }

    private sealed unsafe partial class Subscription : IDisposable {
        private readonly Action _changed;
        private GCHandle _self;
        private HANDLE _interfaces;
        private HANDLE _addresses;

        /// <summary>Registers for interface and unicast address changes of both families.</summary>
        public Subscription(Action changed, bool initialNotification) {
            _changed = changed;
            // The handle keeps the subscription reachable while native code holds its address, and
            // lets the static callbacks find it.
            _self = GCHandle.Alloc(this);
            try {
                var context = (void*)GCHandle.ToIntPtr(_self);
                Check(PInvoke.NotifyIpInterfaceChange(ADDRESS_FAMILY.AF_UNSPEC, &OnInterfaceChange, context,
                    initialNotification, ref _interfaces));
                Check(PInvoke.NotifyUnicastIpAddressChange(ADDRESS_FAMILY.AF_UNSPEC, &OnAddressChange, context,
                    initialNotification, ref _addresses));
            } catch {
                // Dispose never runs for a constructor that throws, so the half-made subscription is undone here.
                Dispose();
                throw;
            }
        }

        public void Dispose() {
            // Free clears IsAllocated, so a second Dispose returns here.
            if (!_self.IsAllocated) {
                return;
            }
            // Each registration is cancelled only if it was made, which matters when the
            // constructor failed after the first one.
            if (_interfaces != HANDLE.Null) {
                PInvoke.CancelMibChangeNotify2(_interfaces);
            }
            if (_addresses != HANDLE.Null) {
                PInvoke.CancelMibChangeNotify2(_addresses);
            }
            _self.Free();
        }

        private static void Check(WIN32_ERROR error) {
            if (error != WIN32_ERROR.NO_ERROR) {
                throw new Win32Exception((int)error);
            }
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
        private static void OnInterfaceChange(void* context, MIB_IPINTERFACE_ROW* row,
            MIB_NOTIFICATION_TYPE type) {
            ((Subscription)GCHandle.FromIntPtr((nint)context).Target!).Notify();
        }

        [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
        private static void OnAddressChange(void* context, MIB_UNICASTIPADDRESS_ROW* row,
            MIB_NOTIFICATION_TYPE type) {
            ((Subscription)GCHandle.FromIntPtr((nint)context).Target!).Notify();
        }

        private void Notify() {
            _changed();
        }
    }
}
