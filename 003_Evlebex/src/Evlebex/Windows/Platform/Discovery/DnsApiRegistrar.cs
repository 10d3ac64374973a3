using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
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

		/// <summary>The native API reports synchronous failures as return codes.</summary>
		private void CallWindows(uint result)
		{
			// Any other code means the request never started and no callback will follow, so the
			// result is queued here instead.
			if (result != 9506) Queue((int)result, null);   // DNS_REQUEST_PENDING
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
