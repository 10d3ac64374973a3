using System;
using Evlebex.Protocol.Receiver;

namespace Evlebex.App.ViewModels;

/// <summary>
/// What the approval UI shows of a pairing request: six fields, compared as a whole value.
/// </summary>
/// <remarks>
/// The verification code is not part of it.
/// </remarks>
public sealed record ApprovalSubject(
    string DeviceName,
    string ShortId,
    string DeviceId,
    string Host,
    string Platform,
    string AppVersion)
{
    /// <summary>The UI snapshot of a request.</summary>
    public static ApprovalSubject Of(PairingRequest request)
    {
        // Copies the six fields now, so the value stays fixed even if the request changes later.
        ArgumentNullException.ThrowIfNull(request);
        return new ApprovalSubject(
            request.DeviceName, request.ShortId, request.DeviceId,
            request.Host, request.Platform, request.AppVersion);
    }
}
