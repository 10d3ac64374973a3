using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Evlebex.Protocol;
using Evlebex.Protocol.Discovery;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.NetworkManagement.Dns;

namespace Evlebex.Windows.Platform.Discovery;

/// <summary>A registrar that publishes with the native <c>DnsServiceRegister</c> API.</summary>
internal sealed partial class DnsApiRegistrar(string? hostName = null) : IDnsSdRegistrar
{
	private const uint RequestVersion1 = 1;
	private const int InvalidParameter = 87;   // ERROR_INVALID_PARAMETER
	/// <summary>
	/// The published host is always the short machine name with ".local" appended, e.g.
	/// "RECEPTION1" becomes "RECEPTION1.local".
	/// </summary>
	private readonly string _hostName = $"{hostName ?? Dns.GetHostName()}.local";

	public IDnsSdRegistration Register(DnsSdAdvertisement advertisement,
		Action<IDnsSdRegistration, DnsSdCompletion> completed)
	{
		var registration = new Registration(advertisement, _hostName);
		registration.Start(completed);
		return registration;
	}

	/// <summary>One registration. The API calls us back on its own thread; we queue the result.</summary>
	private sealed partial class Registration : IDnsSdRegistration
	{
		private readonly unsafe DNS_SERVICE_REGISTER_REQUEST* _request;
		private readonly unsafe DNS_SERVICE_CANCEL* _cancel;
		/// <summary>
		/// The handle pins this object's identity for the native context pointer; the callback
		/// resolves it with FromIntPtr, so it must stay allocated until no callback can arrive.
		/// </summary>
		private GCHandle _self;   // kept alive so the native callback can find us
		private volatile Phase _phase = Phase.Cleaning;
		private volatile bool _cancelable;
		private Action<IDnsSdRegistration, DnsSdCompletion>? _completed;
		private unsafe DNS_SERVICE_INSTANCE* _instance;
		private readonly DnsSdAdvertisement _advertisement;
		private readonly string _hostName;

		/// <summary>The request and cancel handle live in native memory, since Windows uses them after the call returns.</summary>
		public unsafe Registration(DnsSdAdvertisement advertisement, string hostName)
		{
			_advertisement = advertisement;
			_hostName = hostName;
			_request = (DNS_SERVICE_REGISTER_REQUEST*)NativeMemory.AllocZeroed((nuint)sizeof(DNS_SERVICE_REGISTER_REQUEST));
			_cancel = (DNS_SERVICE_CANCEL*)NativeMemory.AllocZeroed((nuint)sizeof(DNS_SERVICE_CANCEL));
			_self = GCHandle.Alloc(this);
		}

		/// <summary>Builds the service instance and asks Windows to register it; the outcome arrives through <paramref name="completed"/>.</summary>
		public unsafe void Start(Action<IDnsSdRegistration, DnsSdCompletion> completed)
		{
			_completed = completed;
			_phase = Phase.Registering;
			var service = $"{_advertisement.InstanceName}.{ProtocolInfo.ServiceType}.local";
			var txt = ServiceAdvertisement.TxtEntries(_advertisement.ComputerId);
			// The strings are pinned only for the call: DnsServiceConstructInstance copies them.
			var pins = new List<GCHandle>();
			try
			{
				PCWSTR Pin(string text)
				{
					var pin = GCHandle.Alloc(text, GCHandleType.Pinned);
					pins.Add(pin);
					return (char*)pin.AddrOfPinnedObject();
				}
				var keys = stackalloc PCWSTR[txt.Count];
				var values = stackalloc PCWSTR[txt.Count];
				for (var index = 0; index < txt.Count; index++)
				{
					keys[index] = Pin(txt[index].Key);
					values[index] = Pin(txt[index].Value);
				}
				_instance = PInvoke.DnsServiceConstructInstance(Pin(service), Pin(_hostName), null, null,
					_advertisement.Port, 0, 0, (uint)txt.Count, keys, values);
			}
			finally
			{
				foreach (var pin in pins) pin.Free();
			}
			if (_instance is null)
			{
				Queue(InvalidParameter, null);
				return;
			}
			_request->Version = RequestVersion1;
			_request->pServiceInstance = _instance;
			_request->pRegisterCompletionCallback = &OnCompleted;
			_request->pQueryContext = (void*)GCHandle.ToIntPtr(_self);
			QueueUnlessPending(PInvoke.DnsServiceRegister(_request, _cancel));
		}

		/// <inheritdoc />
		public unsafe void Deregister(Action<IDnsSdRegistration, DnsSdCompletion> completed)
		{
			_completed = completed;
			_phase = Phase.Withdrawing;
			QueueUnlessPending(PInvoke.DnsServiceDeRegister(_request, null));
		}

		/// <summary>
		/// Reports a completion on the pool. A registration stays in the registering phase while
		/// published, since Windows reports again when a new network card joins; a failure or a
		/// finished withdrawal leaves it idle.
		/// </summary>
		private void Finish(int errorCode, string? instanceName)
		{
			if (_phase is Phase.Cleaning or Phase.Idle) return;
			if (_phase == Phase.Withdrawing || errorCode != 0) _phase = Phase.Idle;
			_completed?.Invoke(this, new DnsSdCompletion(errorCode, instanceName));
		}

		/// <summary>
		/// Frees the native request without blocking. Memory Windows may still call back with is
		/// kept, since freeing it would leave the callback a dangling context.
		/// </summary>
		public unsafe void Dispose()
		{
			if (_phase is Phase.Registering or Phase.Withdrawing || !_self.IsAllocated) return;
			_phase = Phase.Cleaning;
			_completed = null;
			if (_instance is not null) PInvoke.DnsServiceFreeInstance(_instance);
			_instance = null;
			NativeMemory.Free(_request);
			NativeMemory.Free(_cancel);
			_self.Free();
		}

		/// <summary>The native API reports synchronous failures as return codes.</summary>
		private void QueueUnlessPending(uint result)
		{
			// Any other code means the request never started and no callback will follow, so the
			// result is queued here instead.
			if (result != PInvoke.DNS_REQUEST_PENDING) Queue((int)result, null);
		}

		/// <summary>The API may call back on its own thread; report on the pool.</summary>
		private void Queue(int errorCode, string? instanceName) => ThreadPool.UnsafeQueueUserWorkItem(
			state => state.Item1.Finish(state.Item2, state.Item3),
			(this, errorCode, instanceName), preferLocal: false);

		/// <summary>
		/// The native API calls this through a raw function pointer with the stdcall convention; it
		/// must not throw, since no managed frame sits above it.
		/// </summary>
		[UnmanagedCallersOnly(CallConvs = [typeof(CallConvStdcall)])]
		private static unsafe void OnCompleted(uint status, void* context, DNS_SERVICE_INSTANCE* instance)
		{
			// The context is the GCHandle passed at registration, so the handle must still be
			// allocated here.
			var registration = (Registration)GCHandle.FromIntPtr((nint)context).Target!;
			string? name = null;
			if (instance is not null)
			{
				name = instance->pszInstanceName.ToString();
				// A card that joins the network while Windows is already advertising
				// makes the service report a new instance of the same name. Windows
				// registers records onto every address present when the request was
				// made; without the fresh instance the new card stays unannounced
				// until the next restart.
				if (status == 0 && registration._phase == Phase.Registering)
				{
					// The new instance replaces the old one, which is freed first so only one
					// native instance is held; the request points at it so later calls use the
					// fresh instance.
					PInvoke.DnsServiceFreeInstance(registration._instance);
					registration._instance = instance;
					registration._request->pServiceInstance = instance;
				}
				else PInvoke.DnsServiceFreeInstance(instance);
			}

			// Finish runs on the pool instead of the native thread, so managed handlers never
			// block Windows' callback thread.
			registration.Queue((int)status, name);
		}
	}

	private enum Phase { Cleaning, Registering, Idle, Withdrawing }
}
