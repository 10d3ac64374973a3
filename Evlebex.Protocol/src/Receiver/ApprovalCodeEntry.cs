using System.Text;

namespace Evlebex.Protocol.Receiver;

/// <summary>
/// Six digits typed by the person in front of the receiver, to confirm on this computer that what is asking
/// to connect is the device they are holding. After <see cref="MaxWrongAttempts"/> wrong codes the pairing
/// is declined.
/// </summary>
public sealed class ApprovalCodeEntry
{
    public const int MaxWrongAttempts = 3;

    public const int CodeLength = 6;

    private readonly string _expected;

    /// <summary>What has been typed so far, as ASCII digits. Never longer than
    /// <see cref="CodeLength"/>.</summary>
    public string TypedCode { get; private set; } = "";

    public ApprovalCodeEntry(string verificationCode)
    {
        ArgumentNullException.ThrowIfNull(verificationCode);
        _expected = verificationCode;
    }

    public int WrongAttempts { get; private set; }

    /// <summary>
    /// Clamped at zero so callers can show it directly even if WrongAttempts passes the limit.
    /// </summary>
    public int AttemptsLeft => Math.Max(0, MaxWrongAttempts - WrongAttempts);

    public bool IsDeclined => WrongAttempts >= MaxWrongAttempts;

    /// <summary>Whether what has been typed, in full, is the code.</summary>
    public bool CodeMatches =>
        !IsDeclined && TypedCode.Length == CodeLength && string.Equals(TypedCode, _expected, StringComparison.Ordinal);

    public bool CanAllow => CodeMatches;

    /// <summary>
    /// Sets what has been typed to the digits of <paramref name="text"/>. A full-length code that does not
    /// match counts as a wrong attempt and clears what was typed. Returns true when this wrong attempt
    /// declined the pairing.
    /// </summary>
    public bool SetTypedCode(string text)
    {
        ArgumentNullException.ThrowIfNull(text);
        // Once declined, input is ignored and the typed code stays as it was, so CodeMatches stays
        // false.
        if (IsDeclined)
        {
            return false;
        }
        var digits = DigitsOf(text);
        var before = TypedCode;
        TypedCode = digits;
        // Typing more characters that add no digit, or setting the same full code again, yields
        // the same six digits and must not count as another wrong attempt. A correct full code
        // never counts either.
        if (digits.Length != CodeLength || digits == before || CodeMatches)
        {
            return false;
        }
        WrongAttempts++;
        // Clearing the wrong code lets the next full code be judged afresh, since one equal to the
        // previous text would be skipped.
        TypedCode = "";
        return IsDeclined;
    }

    /// <summary>
    /// The digits in <paramref name="text"/>, at most <see cref="CodeLength"/> of them: the ASCII ones and
    /// those of other scripts alike, written as ASCII digits, skipping anything that is not a digit.
    /// </summary>
    private static string DigitsOf(string text)
    {
        var digits = new StringBuilder(CodeLength);
        foreach (var rune in text.EnumerateRunes())
        {
            // Digits past the sixth are dropped, so pasting a longer number keeps its first six.
            if (digits.Length == CodeLength)
            {
                break;
            }
            // Rune.IsDigit alone also admits digit forms of other scripts; the value check keeps
            // only those whose numeric value is a single digit, written out as ASCII.
            var value = Rune.GetNumericValue(rune);
            if (Rune.IsDigit(rune) && value is >= 0 and <= 9)
            {
                digits.Append(((int)value).ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }
        return digits.ToString();
    }
}
