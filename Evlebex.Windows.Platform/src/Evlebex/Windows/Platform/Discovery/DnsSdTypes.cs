using System.Text;
using Evlebex.Protocol.Discovery;

namespace Evlebex.Windows.Platform.Discovery;

/// <summary>
/// One mDNS service that a computer offers on the local network.
/// </summary>
/// <param name="InstanceName">The name shown by discovery browsers, such as "Scanner on RECEPTION 1".</param>
/// <param name="Port">The TCP port the listener is bound to.</param>
/// <param name="ComputerId">Sixteen lower-case hexadecimal characters that identify this computer.</param>
public sealed record DnsSdAdvertisement(string InstanceName, ushort Port, string ComputerId)
{
	/// <summary>Checks the protocol contract before a native registration is attempted.</summary>
	internal void Validate()
	{
		// DNS-SD separates instance names with dots and forbids control characters.
		if (string.IsNullOrWhiteSpace(InstanceName) ||
			InstanceName.Contains('.', StringComparison.Ordinal) || InstanceName.Any(char.IsControl))
			throw new ArgumentException("An instance name is a non-empty label without dots or control characters.",
				nameof(InstanceName));
		// One UTF-8 label is at most 63 bytes.
		if (Encoding.UTF8.GetByteCount(InstanceName) > 63)
			throw new ArgumentException($"An instance name is at most {63} UTF-8 bytes.", nameof(InstanceName));
		// Zero is rejected because a published port of zero could not be connected to.
		if (Port is 0) throw new ArgumentException("The port must be the one the listener is bound to.", nameof(Port));
		// The computer id format is checked by the shared protocol rule, so the advertiser and
		// clients agree on it.
		if (!ServiceAdvertisement.IsComputerId(ComputerId))
			throw new ArgumentException("A computer id is 16 lower-case hexadecimal characters.", nameof(ComputerId));
	}
}
/// <summary>
/// Pending covers both a registration in flight and a withdrawal that must finish before the next
/// request.
/// </summary>
public enum DnsSdState
{
    Stopped,
    Pending,
    Advertising,
    Failed
}

/// <summary>
/// Tells a completion which request finished, since register and deregister report through the same
/// callback shape.
/// </summary>
public enum DnsSdOperation
{
    Register,
    Deregister
}

/// <summary>
/// ErrorCode is nonzero only alongside FailedOperation; PublishedName is set only while
/// Advertising.
/// </summary>
public sealed record DnsSdStatus(
    DnsSdState State,
    DnsSdAdvertisement? Advertisement = null,
    string? PublishedName = null,
    DnsSdOperation? FailedOperation = null,
    int ErrorCode = 0);
/// <summary>The result Windows reports when it has finished dealing with a request.</summary>
readonly record struct DnsSdCompletion(int ErrorCode, string? InstanceName);
