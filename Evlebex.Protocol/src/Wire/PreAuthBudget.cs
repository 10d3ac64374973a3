namespace Evlebex.Protocol.Wire;

/// <summary>
/// The byte budgets that let an initial handshake response and welcome message be encoded before their peer is
/// authenticated.
/// </summary>
public static class PreAuthBudget
{
    /// <summary>Largest UTF-8 handshake response body.</summary>
    public const int MaxHandshakeResponseJson = 2000;

    /// <summary>Largest UTF-8 handshake request body.</summary>
    public const int MaxHandshakeRequestJson = 1952;

    /// <summary>Largest UTF-8 welcome body.</summary>
    public const int MaxTransportJson = 2032;

    /// <summary>
    /// Keeps the longest grapheme prefix whose generated handshake response and welcome still fit their budgets.
    /// </summary>
    public static string FitComputerName(string sanitizedName, string computerId, string appVersion, ComputerState state)
    {
        ArgumentNullException.ThrowIfNull(sanitizedName);
        ArgumentNullException.ThrowIfNull(state);

        // Cutting on cluster boundaries keeps combining marks and surrogate pairs whole.
        var clusters = Graphemes.Clusters(sanitizedName);
        // Tries the full name first and drops one cluster each pass, so the first fit is the
        // longest prefix.
        for (var count = clusters.Count; ; count--)
        {
            // Trailing whitespace is trimmed so a cut never leaves the name ending in spaces.
            var candidate = count == 0
                ? ""
                : sanitizedName[..(clusters[count - 1].Offset + clusters[count - 1].Length)].TrimEnd();
            // Both encodings carry the name, so a candidate must fit each budget.
            if (WireCodec.Encode(new HandshakeResponse(candidate, computerId, appVersion)).Length <= MaxHandshakeResponseJson &&
                WireCodec.Encode(new WelcomeMessage(candidate, state)).Length <= MaxTransportJson)
            {
                return candidate;
            }

            // The empty name is the last candidate; the method returns it even if it does not fit.
            if (count == 0) return "";
        }
    }
}
