/*
 * Reads a firewall policy snapshot on a pool thread and evaluates it for one executable and an
 * optional listening port. COM, cast, binder and access errors become a CannotTell status carrying
 * the exception's HResult instead of being thrown.
 */
using System.Runtime.InteropServices;

namespace Evlebex.Windows.Platform.Firewall;
/// <summary>Reads whether Windows Firewall would allow a process to accept connections.</summary>
public sealed class FirewallStatusReader
{
    /// <summary>
    /// Reported as the error code when a caught exception has an HResult of zero, so a CannotTell
    /// result never carries 0.
    /// </summary>
    private const int Failure = unchecked((int)0x80004005);
    private readonly string _executablePath;
    private readonly Func<FirewallPolicySnapshot> _readPolicy;

    /// <summary>Creates a reader that reads the current Windows policy.</summary>
    public FirewallStatusReader(string executablePath) : this(executablePath, FirewallPolicyReader.Read) { }
    internal FirewallStatusReader(string executablePath, Func<FirewallPolicySnapshot> readPolicy)
    {
        ArgumentException.ThrowIfNullOrEmpty(executablePath);
        _executablePath = executablePath; _readPolicy = readPolicy;
    }

    /// <summary>
    /// Any exception outside the filter in Read faults the returned task rather than throwing here.
    /// </summary>
    public Task<FirewallStatus> ReadAsync(ushort? listeningPort = null) =>
        Task.Run(() => Read(listeningPort));
    private FirewallStatus Read(ushort? listeningPort)
    {
        try
        {
            var snapshot = _readPolicy();
            return FirewallPolicyEvaluator.Evaluate(snapshot, _executablePath, listeningPort);
        }
        catch (Exception exception) when (exception is COMException or InvalidCastException
            or Microsoft.CSharp.RuntimeBinder.RuntimeBinderException or UnauthorizedAccessException)
        { return new(FirewallVerdict.CannotTell, FirewallProfiles.None, false, false, false,
            exception.HResult == 0 ? Failure : exception.HResult); }
    }
}
