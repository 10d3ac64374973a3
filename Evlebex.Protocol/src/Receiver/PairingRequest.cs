using System.Globalization;
using System.Text;

namespace Evlebex.Protocol.Receiver;

/// <param name="NameAlreadyPaired">
/// Whether a device with this name has already been paired. The name is the only thing a person reads, and a
/// different device can show the same one.
/// </param>
public sealed record PairingRequest(
    string DeviceName,
    byte[] DevicePublicKey,
    string DeviceId,
    string ShortId,
    string VerificationCode,
    string Host,
    string Platform,
    string AppVersion,
    bool NameAlreadyPaired)
{
    /// <summary>
    /// Replaces the generated ToString members so logs show only the device id and the flag,
    /// leaving out the key, the code and the device name.
    /// </summary>
    private bool PrintMembers(StringBuilder builder)
    {
        builder.Append(CultureInfo.InvariantCulture, $"DeviceId = {DeviceId}, NameAlreadyPaired = {NameAlreadyPaired}");
        return true;
    }
}
