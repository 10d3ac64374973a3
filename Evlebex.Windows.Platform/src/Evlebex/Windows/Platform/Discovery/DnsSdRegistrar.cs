/*
 * Register advertises a DNS-SD service and returns a disposable handle; Deregister withdraws it,
 * and each reports completion through a callback that receives the handle.
 */
using System.Runtime.CompilerServices;

namespace Evlebex.Windows.Platform.Discovery;

internal interface IDnsSdRegistration : IDisposable
{
    void Deregister(Action<IDnsSdRegistration, DnsSdCompletion> completed);
}

internal interface IDnsSdRegistrar
{
    IDnsSdRegistration Register(
        DnsSdAdvertisement advertisement,
        Action<IDnsSdRegistration, DnsSdCompletion> completed);
}
