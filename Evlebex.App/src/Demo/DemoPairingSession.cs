/*
 * Simulates the pairing screen without a service, exposing phase, link, hosts, port and expiry as
 * observable properties. A generation counter is raised by MakeCode, Simulate and PrepareAsync.
 * Each delayed continuation acts only if its generation is still current and the phase is the one
 * it expects. That way an old preparation or expiry timer cannot overwrite a newer code or a
 * simulated phase. All waiting goes through the injected IClock.
 */
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Core.Pipeline;
using Evlebex.Protocol;
using Evlebex.Protocol.Pairing;
using Evlebex.Protocol.Receiver;

namespace Evlebex.App.Demo;

/// <summary>A pairing session without the service behind it. Regenerate issues a new
/// secret and link, and stale expiry timers are ignored.</summary>
public sealed class DemoPairingSession : ObservableObject, IPairingSession
{
    private readonly DemoContent _content;
    private readonly IClock _clock;
    private PairingPhase _phase;
    private string? _pairedDeviceName;
    private string? _link;
    private DateTimeOffset? _expiresAt;
    private ushort _port;
    private int _generation;
    private IReadOnlyList<string> _hosts = Array.Empty<string>();

    public DemoPairingSession(DemoContent content, IClock clock, PairingPhase phase, TimeSpan preparing = default)
    {
        ArgumentNullException.ThrowIfNull(content);
        ArgumentNullException.ThrowIfNull(clock);
        _content = content;
        _clock = clock;
        _phase = phase;
        // Any other starting phase is only stored, with no link, hosts or expiry.
        switch (phase)
        {
            case PairingPhase.ShowingCode:
                MakeCode();
                break;
            case PairingPhase.Preparing:
                // Preparation runs in the background; the default delay of zero shows a code
                // almost at once.
                _ = PrepareAsync(preparing);
                break;
        }
    }

    public PairingPhase Phase { get => _phase; private set => Set(ref _phase, value); }
    public string? PairedDeviceName { get => _pairedDeviceName; private set => Set(ref _pairedDeviceName, value); }
    public string? Link { get => _link; private set => Set(ref _link, value); }
    public DateTimeOffset? ExpiresAt { get => _expiresAt; private set => Set(ref _expiresAt, value); }
    public IReadOnlyList<string> Hosts { get => _hosts; private set => Set(ref _hosts, value); }
    public ushort Port { get => _port; private set => Set(ref _port, value); }

    public void Regenerate()
    {
        // Regenerate works only from these four phases; in Preparing, Paired or any other phase it
        // does nothing.
        if (Phase is PairingPhase.ShowingCode or PairingPhase.Declined or PairingPhase.Expired or PairingPhase.SaveFailed) MakeCode();
    }

    public void Simulate(PairingPhase phase, string? pairedDeviceName = null)
    {
        if (phase == PairingPhase.ShowingCode)
        {
            MakeCode();
            return;
        }
        // Raising the generation makes any pending preparation or expiry timer return without
        // effect.
        _generation++;
        // Paired defaults the device name to the Counter name; every other phase clears it. The
        // link is left as it was.
        PairedDeviceName = phase == PairingPhase.Paired ? pairedDeviceName ?? _content.CounterName : null;
        Phase = phase;
    }

    private async Task PrepareAsync(TimeSpan delay)
    {
        int generation = ++_generation;
        await _clock.DelayAsync(delay, CancellationToken.None);
        // Both checks are needed: a newer code or a simulated phase since this wait began must
        // win.
        if (generation == _generation && Phase == PairingPhase.Preparing) MakeCode();
    }

    private void MakeCode()
    {
        int generation = ++_generation;
        // The public key is always derived from the fixed Key(51) bytes, so codes differ only
        // through the secret and its expiry from PairingSecret.
        PairingSecret secret = new(ProtocolInfo.PairingTtl, _clock.UtcNow);
        PairingPayload payload = new(
            X25519PublicKeyDeriver.Instance.DerivePublicKey(DemoContent.Key(51)),
            secret.Secret.Span,
            DemoContent.Addresses,
            ProtocolInfo.DefaultPort,
            _content.ComputerName);
        Link = payload.ToLink();
        Hosts = payload.Hosts;
        Port = payload.Port;
        ExpiresAt = secret.ExpiresAt;
        PairedDeviceName = null;
        Phase = PairingPhase.ShowingCode;
        // The timer carries this code's generation, so regenerating replaces the code without an
        // early expiry from the old timer.
        _ = ExpireAsync(generation, secret.ExpiresAt);
    }

    private async Task ExpireAsync(int generation, DateTimeOffset expiresAt)
    {
        await _clock.DelayAsync(expiresAt - _clock.UtcNow, CancellationToken.None);
        // Expiry clears only the link; Hosts, Port and ExpiresAt keep their values.
        if (generation == _generation && Phase == PairingPhase.ShowingCode)
        {
            Link = null;
            Phase = PairingPhase.Expired;
        }
    }
}
