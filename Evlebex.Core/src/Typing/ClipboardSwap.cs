using Evlebex.Core.Pipeline;

namespace Evlebex.Core.Typing;

/// <summary>
/// Saves the clipboard, places the text there, pastes, and puts the original back.
///
/// <para>The snapshot is taken before Evlebex writes anything, which is what makes it
/// recoverable, and it is taken again only if someone else changed the clipboard in between. The
/// original is put back after a delay by <see cref="ScheduleRestore"/>, or at once by
/// <see cref="RestoreNow"/>; neither touches the clipboard if it has been written since Evlebex
/// placed its text.</para>
///
/// <para>Without a brief delay between the paste and restoring the user's content it is an
/// unsolved race: the target application may still be reading the clipboard when Evlebex
/// overwrites it.</para>
/// </summary>
public sealed class ClipboardSwap : IClipboardPaste
{
	private readonly IClipboard _clipboard;
	private readonly IClock _clock;
	private readonly TimeSpan _restoreDelay;

	private readonly object _lock = new();
	private ClipboardSnapshot? _snapshot;
	private long? _ourSequence;
	private CancellationTokenSource? _pendingRestore;

	public ClipboardSwap(IClipboard clipboard, IClock clock, TimeSpan? restoreDelay = null)
	{
		_clipboard = clipboard;
		_clock = clock;
		_restoreDelay = restoreDelay ?? DefaultRestoreDelay;
	}

	/// <summary>How long we wait between pasting and putting the original content back.</summary>
	public static readonly TimeSpan DefaultRestoreDelay = TimeSpan.FromSeconds(1);

	public bool IsSwapped { get { lock (_lock) { return _snapshot != null; } } }

	public bool Place(string text)
	{
		lock (_lock)
		{
			// The user may have copied something while the input was being decoded. If the
			// clipboard has changed since we placed ours, the new content is theirs, so it is
			// captured again and comes back after the paste.
			CancelPendingRestore();
			// A null snapshot means no swap is in progress, so the user's clipboard is captured.
			// While a swap is in progress the capture is skipped when our own text is still there,
			// because capturing then would save Evlebex's text as the user's.
			if (_snapshot == null || _clipboard.SequenceNumber != _ourSequence)
				_snapshot = _clipboard.Capture();

			_clipboard.WritePrivateText(text);
			_ourSequence = _clipboard.SequenceNumber;
			return !_snapshot.IsIncomplete;
		}
	}

	public void ScheduleRestore()
	{
		CancellationTokenSource source;
		lock (_lock)
		{
			CancelPendingRestore();
			// The source is created under the lock, but the delay runs outside it, so a later
			// Place or RestoreNow can cancel this restore before it fires.
			source = _pendingRestore = new CancellationTokenSource();
		}

		_ = RestoreAfterDelayAsync(source);
	}

	public void RestoreNow()
	{
		lock (_lock)
		{
			CancelPendingRestore();
			try
			{
				var snapshot = _snapshot;
				// A changed sequence number means another program wrote the clipboard after us.
				// That content is left alone, and the snapshot is still dropped in the finally
				// block.
				if (snapshot == null || _clipboard.SequenceNumber != _ourSequence)
					return;

				// Empty first, then set, so that nothing Evlebex wrote can survive alongside it.
				_clipboard.Clear();
				if (!snapshot.IsConcealed)
					_clipboard.Restore(snapshot);
			}
			finally
			{
				// The snapshot is cleared even when restoring throws, so the next Place captures
				// afresh and does not bring back stale content.
				_snapshot = null;
				_ourSequence = null;
			}
		}
	}

	private async Task RestoreAfterDelayAsync(CancellationTokenSource source)
	{
		try
		{
			await _clock.DelayAsync(_restoreDelay, source.Token).ConfigureAwait(false);
		}
		catch (OperationCanceledException)
		{
			// A cancelled delay means a newer Place or restore has taken over, so this one must
			// not restore.
			return;
		}

		lock (_lock)
		{
			// A newer Place or restore may have taken over after the delay ended.
			if (_pendingRestore != source)
				return;
			RestoreNow();
		}
	}

	private void CancelPendingRestore()
	{
		_pendingRestore?.Cancel();
		_pendingRestore = null;
	}
}
