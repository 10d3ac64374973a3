using System.ComponentModel;
using System.Runtime.InteropServices;
using Evlebex.Windows.Platform.Support;

namespace Evlebex.Windows.Platform.Discovery;
/// <summary>
/// Publishes the listener on the local network and withdraws it when no listener is accepting. Only one
/// instance is needed no matter how many listeners are open, so hosting calls <see cref="Advertise"/> whenever
/// the set of accepting listeners changes and <see cref="Stop"/> when it empties. Repeating the same advertisement
/// is a no-op, so the caller never has to reason about whether a change was real.
/// <para>
/// Windows may answer a probe for a taken name by choosing another one; the name actually published is carried
/// back in the status, because a client that resolves an instance must seek exactly what we announced.
/// </para>
/// </summary>
public sealed class DnsSdAdvertiser : IDisposable
{
	private static readonly TimeSpan DisposeTimeout = TimeSpan.FromSeconds(3);
	private readonly object _gate = new();
	private readonly IDnsSdRegistrar _registrar;
	private readonly EventPump<DnsSdStatus> _events;
	private DnsSdAdvertisement? _requested;
	private DnsSdStatus _status = new(DnsSdState.Stopped);
	private LiveService? _live;
	/// <summary>
	/// Reconcile skips a request equal to this one, so a rejected advertisement is not resubmitted
	/// in a loop; Advertise with the same value clears it to retry.
	/// </summary>
	private DnsSdAdvertisement? _failed;   // the request that last failed, so a rejection is not retried forever
	/// <summary>
	/// True while one native register or deregister is outstanding; only one runs at a time.
	/// </summary>
	private bool _busy;
	private bool _disposed;

	public DnsSdAdvertiser() : this(new DnsApiRegistrar()) { }
	internal DnsSdAdvertiser(IDnsSdRegistrar registrar)
	{
		_registrar = registrar;
		// Status events go through a pump so handlers never run while _gate is held or on a native
		// callback thread.
		_events = new(status => StatusChanged?.Invoke(this, status));
	}

	public event EventHandler<DnsSdStatus>? StatusChanged;
	public DnsSdStatus Status { get { lock (_gate) return _status; } }
	public void Advertise(DnsSdAdvertisement advertisement)
	{
		ArgumentNullException.ThrowIfNull(advertisement);
		advertisement.Validate();
		lock (_gate)
		{
			// Validation runs before the lock, so an invalid advertisement throws even on a
			// disposed advertiser.
			ObjectDisposedException.ThrowIf(_disposed, this);
			// The same request is a no-op unless it failed; asking again
			// after a failure retries it. A different request is a change,
			// and is tried at once.
			if (_requested == advertisement && _failed is null) return;
			_requested = advertisement; _failed = null;
		}
		// Reconcile runs outside the lock because starting work may invoke callbacks that take
		// _gate again.
		Reconcile();
	}

	/// <summary>Withdraws any advertisement, leaving the service resolvable to nobody.</summary>
	public void Stop()
	{
		lock (_gate)
		{
			if (_disposed) return;
			_requested = null; _failed = null;
		}
		Reconcile();
	}
	public void Dispose()
	{
		lock (_gate)
		{
			if (_disposed) return;
			_disposed = true; _requested = null; _failed = null;
		}
		Reconcile();
		// Wait for the worker: native completions can arrive on another thread,
		// so returning first would race final deregistration. The wait is
		// bounded because a lost callback must not hang the caller.
		var deadline = DateTime.UtcNow + DisposeTimeout;
		lock (_gate)
		{
			// OnRegistered and OnWithdrawn pulse _gate, waking this wait; after the deadline it
			// gives up even if a registration stays live.
			while (_busy || _live is not null)
			{
				var remaining = deadline - DateTime.UtcNow;
				if (remaining <= TimeSpan.Zero) break;
				Monitor.Wait(_gate, remaining);
			}
		}
		// The pump completes only after the wait, so the final Stopped or failure status can still
		// be posted.
		_events.Complete();
	}

	/// <summary>
	/// Brings Windows into agreement with the goal: withdraws what was published for an earlier request, then
	/// publishes the current goal. A request arriving while a registration is pending simply waits its turn, and
	/// the outcome is checked again when it completes.
	/// </summary>
	private void Reconcile()
	{
		Action? work = null;
		lock (_gate)
		{
			if (!_busy)
			{
				// A live service that no longer matches the goal is withdrawn first; the new goal
				// is published by the Reconcile that follows completion.
				if (_live is { } live && live.Advertisement != _requested)
				{
					_busy = true; work = () => Withdraw(live);
				}
				else if (_live is null && _requested is { } goal && goal != _failed)
				{
					_busy = true; work = () => Publish(goal);
				}
				// Pending is reported only when work is started; with nothing to do and nothing
				// live, Stopped is reported once.
				if (work is not null) Report(new(DnsSdState.Pending, _requested));
				else if (_live is null && _requested is null && _status.State != DnsSdState.Stopped)
					Report(new(DnsSdState.Stopped));
			}
		}
		// Work starts after releasing the lock, since a synchronous failure calls back into
		// OnRegistered, which locks and reconciles again.
		work?.Invoke();
	}
	private void Publish(DnsSdAdvertisement advertisement)
	{
		try { _registrar.Register(advertisement, (registration, completion)
			=> OnRegistered(registration, advertisement, completion)); }
		// A failure to even start the request arrives the same way a
		// rejection of it does, except that there is no callback.
		catch (Exception exception) when (exception is Win32Exception or ExternalException or DllNotFoundException or EntryPointNotFoundException)
			{ OnRegistered(null, advertisement, new(exception.HResult, null)); }
	}
	private void Withdraw(LiveService live)
	{
		try { live.Registration.Deregister(OnWithdrawn); }
		catch (Exception exception) when (exception is Win32Exception or ExternalException or DllNotFoundException or EntryPointNotFoundException)
			{ OnWithdrawn(live.Registration, new(exception.HResult, null)); }
	}
	private void OnRegistered(IDnsSdRegistration? registration, DnsSdAdvertisement advertisement, DnsSdCompletion completion)
	{
		lock (_gate)
		{
			_busy = false;
			if (completion.ErrorCode == 0 && registration is not null)
			{
				// Windows may publish a different name than asked, so the reported name is
				// preferred over the requested one.
				_live = new(registration, advertisement, completion.InstanceName ?? advertisement.InstanceName);
				Report(new(DnsSdState.Advertising, advertisement, _live.Name));
			}
			else
			{
				registration?.Dispose();
				// The advertisement that failed is recorded, not the current goal, so a goal
				// changed meanwhile is still tried.
				_failed = advertisement;
				Report(new(DnsSdState.Failed, _requested, FailedOperation: DnsSdOperation.Register,
					ErrorCode: completion.ErrorCode));
			}
			Monitor.PulseAll(_gate);
		}
		// Reconcile is called again because the goal may have changed while the registration was
		// pending.
		Reconcile();
	}
	private void OnWithdrawn(IDnsSdRegistration registration, DnsSdCompletion completion)
	{
		lock (_gate)
		{
			// The service counts as withdrawn even when deregistration fails, so a new goal can
			// still be published.
			_busy = false; _live = null; registration.Dispose();
			if (completion.ErrorCode != 0)
				Report(new(_requested is null ? DnsSdState.Stopped : DnsSdState.Pending, _requested,
					FailedOperation: DnsSdOperation.Deregister, ErrorCode: completion.ErrorCode));
			else if (_requested is null) Report(new(DnsSdState.Stopped));
			Monitor.PulseAll(_gate);
		}
		Reconcile();
	}
	private void Report(DnsSdStatus status) { _status = status; _events.Post(status); }

	private sealed record LiveService(IDnsSdRegistration Registration, DnsSdAdvertisement Advertisement, string Name);
}
