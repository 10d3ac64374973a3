/*
 * Subscribes to Windows suspend and resume notifications through a native callback and raises
 * Resumed after a resume. The callback context is an integer id that the static Live map resolves
 * to the monitor, so no managed reference is handed to Windows. Each resume event signals a
 * debouncer with a 500 ms quiet period. The debouncer's Post callback queues onto an event pump
 * that raises Resumed.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Evlebex.Windows.Platform.Support;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Power;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Evlebex.Windows.Platform.Network;

/// <summary>Raises after Windows resumes from suspend or hibernate.</summary>
public sealed unsafe class PowerResumeMonitor : IDisposable {
    private static readonly TimeSpan QuietPeriod = TimeSpan.FromMilliseconds(500);
    private static readonly ConcurrentDictionary<nint, PowerResumeMonitor> Live = new();
    private static long s_lastId;

    private readonly EventPump<bool> _events;
    private readonly Debouncer _debouncer;
    private readonly DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS* _parameters;
    private readonly nint _id;
    private void* _registration;

    /// <summary>Registers for suspend and resume notifications.</summary>
    public PowerResumeMonitor() {
        _events = new EventPump<bool>(OnResumed);
        _debouncer = new Debouncer(QuietPeriod, Post);
        // Ids start at 1 and are unique within the process, so a stale context from a disposed
        // monitor cannot reach a newer one.
        _id = (nint)Interlocked.Increment(ref s_lastId);
        // The parameters stay in native memory, since Windows reads them for as long as the
        // registration lasts.
        _parameters = (DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS*)NativeMemory.AllocZeroed((nuint)sizeof(DEVICE_NOTIFY_SUBSCRIBE_PARAMETERS));
        _parameters->Callback = &OnPowerEvent;
        _parameters->Context = (void*)_id;
        // The monitor is entered in Live before registering, so a callback fired during
        // registration already finds it.
        Live[_id] = this;
        void* registration;
        var result = PInvoke.PowerRegisterSuspendResumeNotification(REGISTER_NOTIFICATION_FLAGS.DEVICE_NOTIFY_CALLBACK,
            (HANDLE)(nint)_parameters, &registration);
        if (result != WIN32_ERROR.NO_ERROR) {
            // Dispose does nothing without a registration, so a failed start cleans up here.
            Live.TryRemove(_id, out _);
            NativeMemory.Free(_parameters);
            _debouncer.Dispose();
            _events.Complete();
            throw new Win32Exception((int)result);
        }
        _registration = registration;
    }

    public event EventHandler? Resumed;

    public void Dispose() {
        // The null check makes a second Dispose, or one after a failed constructor, do nothing.
        if (_registration is not null) {
            // Removing the entry from Live first means a callback still in flight finds no monitor
            // and is ignored.
            Live.TryRemove(_id, out _);
            PInvoke.PowerUnregisterSuspendResumeNotification(new HPOWERNOTIFY((nint)_registration));
            _registration = null;
            NativeMemory.Free(_parameters);
            _debouncer.Dispose();
            _events.Complete();
        }
    }

    internal void Handle(uint eventType) {
        // Suspend and every other power event type are ignored.
        if (eventType is PInvoke.PBT_APMRESUMESUSPEND or PInvoke.PBT_APMRESUMEAUTOMATIC) {
            _debouncer.Signal();
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
    private static uint OnPowerEvent(void* context, uint eventType, void* setting) {
        // An unknown context is ignored, and every event is answered with 0.
        if (Live.TryGetValue((nint)context, out var monitor)) {
            monitor.Handle(eventType);
        }
        return 0;
    }

    private void OnResumed(bool _) {
        Resumed?.Invoke(this, EventArgs.Empty);
    }

    private void Post() {
        _events.Post(true);
    }
}
