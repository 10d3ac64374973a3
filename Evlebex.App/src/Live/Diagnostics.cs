using Evlebex.AppModel;

namespace Evlebex.App.Live;

/// <summary>The keys the live app writes into <see cref="ReceiverController"/>'s state bag.</summary>
internal static class Diagnostics
{
    /// <summary>How many steps of the live app's disposal failed, at most 255.</summary>
    internal const string DisposalFailureTally = "app.disposal-failures";
}
