namespace Evlebex.AppModel;

using Evlebex.Core.App;
using Evlebex.Core.Collections;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using Evlebex.AppModel.Platform;
using Evlebex.AppModel.Receiver;
using Evlebex.Protocol;
using Evlebex.Protocol.Ledger;
using Evlebex.Protocol.Pairing;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Receiver;
using Evlebex.Protocol.Wire;
using System.Text.Json;

/// <summary>Loading stored data, settings writes, paths, and the outputter; see ReceiverController.cs.</summary>
public sealed partial class ReceiverController
{
    private SettingsDocument LoadSettingsDocument()
    {
        byte[]? content;
        try
        {
            content = _storage.Files.ReadAll(_paths.SettingsFile);
        }
        catch (Exception failure) when (failure is IOException or UnauthorizedAccessException)
        {
            _log.Record(DiagnosticEvent.SettingsUnreadable, ErrorCode(failure));
            return new SettingsDocument();
        }
        // A missing file yields empty settings, so the defaults apply on a first launch.
        if (content is null) return new SettingsDocument();
        try
        {
            return SettingsDocument.Parse(content);
        }
        catch (JsonException failure)
        {
            // Not parseable; set the file aside so this and the next launch start fresh instead
            // of failing to read it again, and the copy survives for support.
            _log.Record(DiagnosticEvent.SettingsUnreadable, ErrorCode(failure));
            try { _storage.Files.MoveAside(_paths.SettingsFile, _clock.UtcNow); }
            catch (Exception moveAsideFailure) when (moveAsideFailure is IOException or UnauthorizedAccessException)
            { _log.Record(DiagnosticEvent.SettingsNotSaved, ErrorCode(moveAsideFailure)); }
            return new SettingsDocument();
        }
    }

    /// <summary>Reads the service name, saving the settings whenever its suffix was created or replaced.</summary>
    private string ServiceName()
    {
        // Compared before and after, because reading the service name may mint or replace the
        // suffix inside the document.
        var previousSuffix = _document.GetString("bonjourServiceSuffix");
        var name = SettingsStore.ServiceName(_document);
        // A suffix minted just now must outlive this session, or the peer's stored pin
        // on our key would reject the next one.
        if (_document.GetString("bonjourServiceSuffix") != previousSuffix) WriteSettingsDocument();
        return name;
    }

    private void SaveSettings(AppSettings settings)
    {
        _settingsStore.Save(settings, _document);
        WriteSettingsDocument();
    }

    private void WriteSettingsDocument()
    {
        try
        {
            // Written atomically so a crash part-way leaves the previous file intact rather than a
            // half-written one that fails to parse on the next launch.
            _storage.Files.WriteAtomically(_paths.SettingsFile, _document.ToUtf8());
        }
        catch (Exception failure) when (failure is IOException or UnauthorizedAccessException)
        {
            // The change survives this session; only the preference stores refused the write.
            _log.Record(DiagnosticEvent.SettingsNotSaved, ErrorCode(failure));
        }
    }

    /// <summary>Turns a known device on or off.</summary>
    public void SetDeviceEnabled(string deviceId, bool enabled)
    {
        try
        {
            _deviceStore.SetEnabled(enabled, deviceId);
            _engine?.BroadcastState();
        }
        catch (Exception failure) when (!IsFatal(failure))
        {
            _log.Record(DiagnosticEvent.DeviceChangeNotSaved, ErrorCode(failure));
            ShowAlert(new AlertRequest(AlertKind.SaveFailed));
        }
    }

    /// <summary>
    /// Removes paired computer from the app; ends its connection and refuses that computer anywhere
    /// it appears until paired again.
    /// </summary>
    public void RemoveDevice(string deviceId)
    {
        var device = _deviceStore.DeviceWithId(deviceId);
        // Unknown or already removed devices are ignored, so a repeated remove neither
        // re-tombstones the device nor disconnects it again.
        if (device is null || device.IsRemoved) return;
        try
        {
            // A fresh tombstone has delivered nothing, so any right-to-forget already applied
            // to this identity is undone before the device store could prune it; the disclosure
            // then reports the removal again once it has been delivered.
            SetRemovalDelivered(false, deviceId);
            _deviceStore.MarkRemoved(deviceId, _clock.UtcNow);
            // Disconnecting with the Removed reason lets the phone learn of its removal; that
            // disconnect later marks the removal delivered.
            _engine?.Disconnect(device.PublicKey, reason: ByeReason.Removed);
        }
        catch (Exception failure) when (!IsFatal(failure))
        {
            _log.Record(DiagnosticEvent.DeviceChangeNotSaved, ErrorCode(failure));
            ShowAlert(new AlertRequest(AlertKind.SaveFailed));
        }
    }

    private void DevicesChanged()
    {
        // Ordered by pairing time so the device list keeps a stable order across updates.
        var active = _deviceStore.Active
            .OrderBy(device => device.PairedAt)
            .Select(DeviceSnapshot.From)
            .ToList();
        // Identity tokens are stable across every device record, tombstones included, so
        // "known" means this computer has identified that exact key somewhere -- silence
        // about a brand-new stranger stays ambiguous.
        var known = _deviceStore.All.Select(device => device.Id).ToHashSet(StringComparer.Ordinal);
        Mutate(s => s with
        {
            Devices = new EquatableArray<DeviceSnapshot>(active),
            ConnectedHosts = new EquatableArray<ConnectedHost>(
                s.ConnectedHosts.Where(host => known.Contains(host.DeviceId))),
        });
        EvaluateReceiver();
    }

    private void RemovalDelivered(TrustedDevice device)
    {
        // Another live tombstone publishes the same snapshot; deliver once.
        if (!device.IsRemoved || _recorder is null || _recorder.State.IsRemovalDelivered(device.Id)) return;
        SetRemovalDelivered(true, device.Id);
        EvaluateReceiver();
    }

    /// <summary>Sets one protocol identity's delivered-to-the-user flag, saving only a change.</summary>
    /// <remarks><para>The store is this instance's read of whatever the last save left on disk;
    /// the alternate app can append to the file between saves, and the file is the authority,
    /// so a tombstone with no persisted flag must leave no in-flight memory behind. Without a
    /// recorder yet, undelivered is already the meaning it would be given and is left alone. Never
    /// raises: the caller has a device to record and a receiver to evaluate.</para></remarks>
    private void SetRemovalDelivered(bool delivered, string deviceId)
    {
        if (_recorder is { } recorder && recorder.State.IsRemovalDelivered(deviceId) != delivered)
            recorder.Update(state => state.WithRemovalDelivered(delivered, deviceId));
    }

    /// <summary>
    /// Forgets tombstones past their retention; those computers are refused anywhere they
    /// appear afterwards as unknown.
    /// </summary>
    /// <remarks>
    /// <para>Must never propagate: its call sites have a store to load and a window to show.
    /// A prune or cleanup failure affects rows no one is looking at and retries next time.</para>
    /// </remarks>
    private void PruneTombstones()
    {
        IReadOnlyList<string> pruned;
        // A failed prune returns before the loop, so no nonce or flag is cleared for tombstones
        // that are still stored.
        try { pruned = _deviceStore.PruneTombstones(_clock.UtcNow); }
        catch (Exception failure) when (!IsFatal(failure))
        { _log.Record(DiagnosticEvent.TombstonePruneFailed, ErrorCode(failure)); return; }
        foreach (var id in pruned)
        {
            try
            {
                // The retention promise covers the ledger's nonces too, on this instance's
                // in-memory set; the alternate app prunes its own, keyed by its own clock.
                SetRemovalDelivered(false, id);
                _ledger?.RemoveDevice(id);
            }
            catch (Exception failure) when (!IsFatal(failure))
            { _log.Record(DiagnosticEvent.TombstonePruneFailed, ErrorCode(failure)); }
        }
    }

    /// <summary>Re-reads the firewall findings off the dispatcher and, if still current, publishes them.</summary>
    public async Task RefreshFirewallAsync()
    {
        // Checked again when applying: a later refresh that finished first makes this one
        // stale, so an older answer never replaces or reverts a newer one.
        var query = Interlocked.Increment(ref _firewallQuery);
        FirewallState state;
        try
        {
            state = await _platform.Firewall.QueryAsync(_lifetime.Token).ConfigureAwait(false);
        }
        catch (OperationCanceledException) { return; }
        catch (Exception failure) when (!IsFatal(failure))
        {
            // Unreadable is neither a finding: nothing is shown and nothing is reported healthy.
            _log.Record(DiagnosticEvent.FirewallQueryFailed, ErrorCode(failure));
            state = FirewallState.Unknown;
        }
        _dispatcher.Post(() =>
        {
            // Volatile read because the counter is incremented off the dispatcher; only the newest
            // query's answer is applied.
            if (query == Volatile.Read(ref _firewallQuery))
                Mutate(s => s with { Firewall = state });
        });
    }

    private void RefreshFirewall() => RunDetached(RefreshFirewallAsync);

    /// <summary>Reads the addresses, keeps the ones a phone can reach, and publishes them.</summary>
    private IReadOnlyList<string> RefreshNetworkAddresses()
    {
        var addresses = _platform.Network.GetAddresses();
        var hosts = QrHostSelector.Select(addresses);
        // Distinguishes "no address at all" from "addresses exist but none is on the local
        // network", which the shells present differently.
        var noLocalAddress = hosts.Count == 0 && QrHostSelector.HasOnlyNonLocalAddresses(addresses);
        Mutate(s => s with
        {
            NetworkAddresses = new EquatableArray<string>(hosts),
            NetworkHasNoLocalAddress = noLocalAddress,
        });
        return hosts;
    }

    private void OnNetworkChanged() => _dispatcher.Post(NetworkChanged);

    private void NetworkChanged()
    {
        var hosts = RefreshNetworkAddresses();
        // A code offers the evidence available when it was shown. If a better route appears during its lifetime it
        // gets a new one, and no badge outlives the address it described.
        if (_snapshot.Pairing is { Phase: PairingPhase.ShowingCode } pairing &&
            pairing.Hosts != new EquatableArray<string>(hosts))
            RegeneratePairingCode();
        // The receiver might already be running but failed when the network disappeared.
        if (_engine is not null && _snapshot.Receiver.State == ReceiverState.Failed && ShouldReceiverRun())
            RunDetached(RestartReceiverAsync);
    }

    /// <summary>Prepares a pairing passphrase and every network path this installation can advertise.</summary>
    /// <remarks>
    /// <para>The receiver starts first because its port is the answer. Cancelling it while it starts is not new session
    /// state: <see cref="EnsureReceiverRunningAsync"/> serializes that operation with the later attempt.</para>
    /// </remarks>
    public async Task StartPairingAsync()
    {
        var current = _snapshot.Pairing;
        // A code already shown or awaiting approval is kept; pressing start again must not discard
        // it.
        if (current is { Phase: PairingPhase.ShowingCode or PairingPhase.WaitingForApproval }) return;
        var session = new PairingSession(Guid.NewGuid(), PairingPhase.Preparing, null, null, default, 0, null);
        Mutate(s => s with { Pairing = session });
        await EnsureReceiverRunningAsync();
        // The session may have ended or been replaced while the receiver started; only the same
        // session gets a code.
        if (_snapshot.Pairing?.Id != session.Id) return;
        if (_engine is not { IsRunning: true })
        {
            UpdatePairing(session.Id, value => value with { Phase = PairingPhase.Failed });
            return;
        }
        MakeCode(session.Id);
    }

    /// <summary>Rejects the visible passphrase and offers a new one only when the phase still owns the listener.</summary>
    /// <remarks>
    /// <para>The first branch allows the sheet's initial task to create the passphrase without the foreground alert that
    /// starting the listener may face. The second branch is the explicit regenerate button. Rejecting the visible passphrase
    /// on the failure branch costs nothing and prevents an old passphrase from surviving beyond its promised expiry.</para>
    /// </remarks>
    public void RegeneratePairingCode()
    {
        var session = _snapshot.Pairing;
        if (session is null) return;
        // Without a running listener there is no port to offer, so the session goes back to
        // Preparing and the restart makes the code when it comes up.
        if (_engine is not { IsRunning: true })
        {
            UpdatePairing(session.Id, value => value with { Phase = PairingPhase.Preparing });
            RunDetached(RestartReceiverAsync);
            return;
        }
        MakeCode(session.Id);
    }

    /// <summary>Closes the visible passphrase and clears its network path and clipboard use on the same thread.</summary>
    /// <remarks>
    /// <para>This is called for expiry, sheet dismissal and failed preparation. The pairing map is cleared synchronously
    /// before snapshot publication so a phone request already queued behind this method cannot negotiate an abandoned
    /// session. The listener survives only while trusted-device or pairing-link state still requires it.</para>
    /// </remarks>
    public void EndPairing()
    {
        Disarm(ref _expiryTimer);
        // Cancelled before the snapshot changes, so the engine stops accepting the old code before
        // any shell sees the pairing end.
        _engine?.CancelPairing();
        ClearPairingLink();
        Mutate(s => s with { Pairing = null });
        EvaluateReceiver();
    }

    /// <summary>
    /// Writes the visible setup link to the pasteboard, marking both the payload and the real app as program-generated.
    /// Returns false rather than reporting success against a cleared or changed passphrase.
    /// </summary>
    public bool CopyPairingLink()
    {
        var session = _snapshot.Pairing;
        // Only a session that allows copying and has a link is copied; false tells the caller
        // nothing went to the clipboard.
        if (session is not { CanCopyLink: true, Link: { } link }) return false;
        try
        {
            _pairingClipboard.Copy(link);
            return true;
        }
        catch (Exception failure) when (!IsFatal(failure))
        {
            _log.Record(DiagnosticEvent.UnexpectedFailure, ErrorCode(failure));
            return false;
        }
    }

    /// <summary>Stores the code the person typed for a pending approval.</summary>
    public void SetApprovalCode(Guid approvalId, string text) => _approvals.SetTypedCode(approvalId, text);

    /// <summary>Allows a pending approval.</summary>
    public void AllowApproval(Guid approvalId) => _approvals.Allow(approvalId);

    /// <summary>Denies a pending approval.</summary>
    public void DenyApproval(Guid approvalId) => _approvals.Deny(approvalId);

    private void MakeCode(Guid sessionId)
    {
        if (_engine is not { } engine) return;
        // The previous link is cleared first so a replaced passphrase never lingers on the
        // clipboard.
        ClearPairingLink();
        var hosts = RefreshNetworkAddresses();
        // One offer: the same passphrase and address list carry the QR code and the bookmark.
        var offer = engine.BeginPairing(hosts);
        var link = offer.Payload.ToLink();
        UpdatePairing(sessionId, session => session with
        {
            Link = link,
            ExpiresAt = offer.ExpiresAt,
            Hosts = new EquatableArray<string>(offer.Payload.Hosts),
            Port = offer.Payload.Port,
            Phase = PairingPhase.ShowingCode,
        });
        var delay = offer.ExpiresAt - _clock.UtcNow;
        // A code already past its expiry fires at once rather than being given a negative delay.
        Arm(ref _expiryTimer, delay > TimeSpan.Zero ? delay : TimeSpan.Zero, () => CodeExpired(sessionId));
    }

    private void CodeExpired(Guid sessionId)
    {
        var session = _snapshot.Pairing;
        // Stale timers for a replaced or advanced session do nothing, since the session id and
        // phase must both still match.
        if (session is not { Phase: PairingPhase.ShowingCode } || session.Id != sessionId) return;
        UpdatePairing(sessionId, current => current with { Phase = PairingPhase.Expired });
        // No device can be left negotiating a code that is gone.
        _engine?.CancelPairing();
        ClearPairingLink();
        EvaluateReceiver();
    }

    /// <summary>
    /// Empties the pasteboard only where this instance's copy is still there; isolated because
    /// clearing stops and removes things, and the sibling writes here.
    /// </summary>
    private void ClearPairingLink()
    {
        Isolate(_pairingClipboard.Clear);
    }

    private void PairingCouldNotBeSaved()
    {
        _log.Record(DiagnosticEvent.PairingNotSaved, 0);
        // Only a pairing still showing or awaiting approval is marked failed; a finished or
        // cancelled one keeps its phase.
        if (_snapshot.Pairing is { Phase: PairingPhase.ShowingCode or PairingPhase.WaitingForApproval } pairing)
        {
            Disarm(ref _expiryTimer);
            UpdatePairing(pairing.Id, session => session with { Phase = PairingPhase.SaveFailed });
            EvaluateReceiver();
        }
    }

    internal Task<bool> ApproveAsync(PairingRequest request, CancellationToken cancellationToken)
    {
        // Marks a name clash either with another stored key or as reported by the request, so the
        // approval sheet can warn about it.
        var nameInUse = _deviceStore.IsNameTaken(request.DeviceName, request.DevicePublicKey) ||
                        request.NameAlreadyPaired;
        // Queued now; becomes visible and claimed exactly when it reaches the front, which
        // happens only after an earlier request, with its timeout, has finished.
        _dispatcher.Post(PrepareApproval);
        return _approvals.DecideAsync(request, nameInUse, cancellationToken);
    }

    private void PrepareApproval()
    {
        // The sender may have vanished between arrival and reaching the front: the view
        // must not be claimed for a sheet that will show nothing.
        if (_snapshot.Pairing is { Phase: PairingPhase.ShowingCode } pairing)
            UpdatePairing(pairing.Id, session => session with { Phase = PairingPhase.WaitingForApproval });
    }

    private void PublishApproval() => Mutate(s => s with
    {
        Approval = _approvals.Current,
        QueuedApprovals = _approvals.Queued,
    });

    private void UpdatePairing(Guid sessionId, Func<PairingSession, PairingSession> change) =>
        Mutate(s => s.Pairing is { } session && session.Id == sessionId
            ? s with { Pairing = change(session) }
            : s);
}
