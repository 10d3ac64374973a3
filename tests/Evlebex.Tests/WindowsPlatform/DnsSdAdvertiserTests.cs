using System.ComponentModel;
using Evlebex.Windows.Platform.Discovery;

namespace Evlebex.Tests.WindowsPlatform;

public sealed class DnsSdAdvertiserTests
{
    private static readonly DnsSdAdvertisement Office = new("Evlebex-a4c0", 52801, "0123456789abcdef");
    private static readonly DnsSdAdvertisement Moved = Office with { Port = 52802 };

    // The advertisers are not disposed: disposal waits for Windows to withdraw what is still published.

    /// <summary>Stands in for DnsServiceRegister: each request waits until the test completes it.</summary>
    private sealed class Registrar : IDnsSdRegistrar
    {
        public List<Registration> Requests { get; } = [];
        public Exception? Refusal { get; set; }

        public IDnsSdRegistration Register(DnsSdAdvertisement advertisement, Action<IDnsSdRegistration, DnsSdCompletion> completed)
        {
            if (Refusal is not null) throw Refusal;
            var registration = new Registration(advertisement, completed);
            Requests.Add(registration);
            return registration;
        }
    }

    /// <summary>
    /// Deregister swaps the callback, so the next Complete reports the withdrawal rather than the
    /// registration.
    /// </summary>
    private sealed class Registration(DnsSdAdvertisement advertisement, Action<IDnsSdRegistration, DnsSdCompletion> completed)
        : IDnsSdRegistration
    {
        private Action<IDnsSdRegistration, DnsSdCompletion> _completed = completed;
        public DnsSdAdvertisement Advertisement { get; } = advertisement;
        public bool Withdrawing { get; private set; }
        public bool Disposed { get; private set; }

        public void Complete(int errorCode = 0, string? name = null) => _completed(this, new DnsSdCompletion(errorCode, name));

        public void Deregister(Action<IDnsSdRegistration, DnsSdCompletion> completed)
        {
            Withdrawing = true;
            _completed = completed;
        }

        public void Dispose() => Disposed = true;
    }

    [Fact]
    public void PublishesOnceAndReportsTheNameWindowsChose()
    {
        var registrar = new Registrar();
        var advertiser = new DnsSdAdvertiser(registrar);

        advertiser.Advertise(Office);
        Assert.Equal(new DnsSdStatus(DnsSdState.Pending, Office), advertiser.Status);
        // An equal copy sent while the first request is pending must not start a second request.
        advertiser.Advertise(Office with { });
        registrar.Requests[0].Complete(name: "Evlebex-a4c0 (2)");
        // Repeating it once the service is advertised must not start one either.
        advertiser.Advertise(Office);

        Assert.Single(registrar.Requests);
        // The status carries the name Windows reported, not the name that was requested.
        Assert.Equal(new DnsSdStatus(DnsSdState.Advertising, Office, "Evlebex-a4c0 (2)"), advertiser.Status);
    }

    [Fact]
    public void ARejectedRequestIsNotRetriedUntilAskedAgain()
    {
        var registrar = new Registrar();
        var advertiser = new DnsSdAdvertiser(registrar);

        advertiser.Advertise(Office);
        // A nonzero code rejects the registration: it is released, and the advertiser stays
        // Failed.
        registrar.Requests[0].Complete(87);

        Assert.True(registrar.Requests[0].Disposed);
        Assert.Equal(new DnsSdStatus(DnsSdState.Failed, Office, FailedOperation: DnsSdOperation.Register, ErrorCode: 87),
            advertiser.Status);
        // Only an explicit new request registers again.
        advertiser.Advertise(Office);
        Assert.Equal(2, registrar.Requests.Count);
    }

    [Fact]
    public void AFailureToStartIsReportedLikeARejection()
    {
        // Register throws instead of calling back, so no request is ever recorded.
        var registrar = new Registrar { Refusal = new Win32Exception(5) };
        var advertiser = new DnsSdAdvertiser(registrar);

        advertiser.Advertise(Office);

        Assert.Equal((DnsSdState.Failed, DnsSdOperation.Register), (advertiser.Status.State, advertiser.Status.FailedOperation));
        Assert.NotEqual(0, advertiser.Status.ErrorCode);
    }

    [Fact]
    public void AChangeWithdrawsTheOldServiceBeforePublishingTheNew()
    {
        var registrar = new Registrar();
        var advertiser = new DnsSdAdvertiser(registrar);
        advertiser.Advertise(Office);
        var first = registrar.Requests[0];
        first.Complete();

        advertiser.Advertise(Moved);
        // No new request is made while the old service is still being withdrawn.
        Assert.True(first.Withdrawing);
        Assert.Single(registrar.Requests);
        Assert.Equal(DnsSdState.Pending, advertiser.Status.State);

        // Completing the withdrawal releases the old registration, and only then is the new one
        // registered.
        first.Complete();
        Assert.True(first.Disposed);
        Assert.Equal(Moved, registrar.Requests[1].Advertisement);
        registrar.Requests[1].Complete();
        // With no name from Windows, the status falls back to the requested instance name.
        Assert.Equal(new DnsSdStatus(DnsSdState.Advertising, Moved, Moved.InstanceName), advertiser.Status);
    }

    [Theory]
    [InlineData(0, DnsSdState.Stopped, null)]
    [InlineData(1168, DnsSdState.Stopped, DnsSdOperation.Deregister)]
    public void StopWithdrawsEvenWhenWindowsFailsTo(int errorCode, DnsSdState state, DnsSdOperation? failed)
    {
        var registrar = new Registrar();
        var advertiser = new DnsSdAdvertiser(registrar);
        advertiser.Advertise(Office);
        registrar.Requests[0].Complete();

        advertiser.Stop();
        // This completes the withdrawal, not the original registration.
        registrar.Requests[0].Complete(errorCode);

        Assert.True(registrar.Requests[0].Disposed);
        // A failed withdrawal still ends Stopped, but it keeps the failed operation and the error
        // code.
        Assert.Equal((state, failed, errorCode), (advertiser.Status.State, advertiser.Status.FailedOperation, advertiser.Status.ErrorCode));
        // After Stop, the same advertisement is registered anew.
        advertiser.Advertise(Office);
        Assert.Equal(2, registrar.Requests.Count);
    }

    [Theory]
    [InlineData("Evlebex.a4c0", 52801, "0123456789abcdef")]
    [InlineData(" ", 52801, "0123456789abcdef")]
    [InlineData("Evlebex-a4c0", 0, "0123456789abcdef")]
    [InlineData("Evlebex-a4c0", 52801, "0123456789ABCDEF")]
    [InlineData("éééééééééééééééééééééééééééééééé", 52801, "0123456789abcdef")]
    public void AnInvalidAdvertisementNeverReachesWindows(string name, int port, string computerId)
    {
        var registrar = new Registrar();
        var advertiser = new DnsSdAdvertiser(registrar);

        // The cases are a dot in the name, a blank name, port 0, an uppercase computer id, and 32
        // characters that take 64 bytes in UTF-8.
        Assert.Throws<ArgumentException>(() => advertiser.Advertise(new DnsSdAdvertisement(name, (ushort)port, computerId)));
        Assert.Empty(registrar.Requests);
    }
}
