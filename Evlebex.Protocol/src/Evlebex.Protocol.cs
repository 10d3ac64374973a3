using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Evlebex.Protocol;

/// <summary>Constants shared by both sides.</summary>
public static class ProtocolInfo
{
	/// <summary>The protocol version this build implements.</summary>
	public const int Version = 1;

	/// <summary>The lowest client version this build serves.</summary>
	public const int MinSupportedVersion = 1;

	/// <summary>The Bonjour service type.</summary>
	public const string ServiceType = "_evlebex._tcp";

	/// <summary>The default TCP port.</summary>
	public const ushort DefaultPort = 52801;

	/// <summary>The Noise pattern name, exactly as the reference implementations spell it.</summary>
	public const string NoiseProtocolName = "Noise_IKpsk2_25519_ChaChaPoly_SHA256";

	/// <summary>The ASCII text mixed into the transcript.</summary>
	public const string PrologueText = "evlebex/1";

	/// <summary>The largest frame payload any receiver accepts after authentication.</summary>
	public const int MaxFrameLength = 65535;

	/// <summary>The largest frame either handshake message may have, well above its few hundred bytes but far below <see cref="MaxFrameLength"/>.</summary>
	public const int MaxPreAuthFrameLength = 2048;

	/// <summary>The largest plaintext carried in one transport message, after subtracting the 16-byte tag.</summary>
	public const int MaxPlaintextLength = 65519;

	/// <summary>The Poly1305 tag length.</summary>
	public const int AuthenticationTagLength = 16;

	/// <summary>The X25519 key length.</summary>
	public const int KeyLength = 32;

	/// <summary>The size of handshake message 1: ephemeral, encrypted static, tag.</summary>
	public const int HandshakeMessage1Overhead = 96;

	/// <summary>The size of handshake message 2: ephemeral and one tag, followed by the payload.</summary>
	public const int HandshakeMessage2Overhead = 48;

	/// <summary>The longest device name either side sends or accepts.</summary>
	public const int MaxDeviceNameLength = 40;

	/// <summary>The longest computer name.</summary>
	public const int MaxComputerNameLength = 64;

	/// <summary>The longest list name.</summary>
	public const int MaxListNameLength = 64;

	/// <summary>The longest platform token.</summary>
	public const int MaxPlatformLength = 32;

	/// <summary>The largest accepted quantity.</summary>
	public const int MaxQuantity = 99999;

	/// <summary>The longest symbology token.</summary>
	public const int MaxSymbologyLength = 32;

	/// <summary>The default limit, in decoded bytes.</summary>
	public const int DefaultMaxCodeLength = 512;

	/// <summary>The smallest limit a peer may set, in decoded bytes.</summary>
	public const int MinMaxCodeLength = 16;

	/// <summary>The largest limit a peer may set, in decoded bytes.</summary>
	public const int MaxMaxCodeLength = 4096;

	/// <summary>How long a pending pairing waits for its client.</summary>
	public static readonly TimeSpan PairingTtl = TimeSpan.FromSeconds(300);

	/// <summary>How often the computer sends a ping while idle.</summary>
	public static readonly TimeSpan HeartbeatInterval = TimeSpan.FromSeconds(10);

	/// <summary>How long without any received frame before a session dies.</summary>
	public static readonly TimeSpan IdleTimeout = TimeSpan.FromSeconds(35);

	/// <summary>How long a connection may stay silent in the handshake before it is dropped.</summary>
	public static readonly TimeSpan HandshakeTimeout = TimeSpan.FromSeconds(8);

	/// <summary>How long a pairing approval may take while the wire itself is healthy.</summary>
	public static readonly TimeSpan ApprovalTimeout = TimeSpan.FromSeconds(60);

	/// <summary>How much longer the client's own watchdog allows around <see cref="ApprovalTimeout"/> before it may retry.</summary>
	public static readonly TimeSpan ApprovalGrace = TimeSpan.FromSeconds(5);

	/// <summary>How long a client waits for a decision or a <c>start</c> answer.</summary>
	public static readonly TimeSpan StartTimeout = TimeSpan.FromSeconds(10);

	/// <summary>The window over which failed attempts are counted.</summary>
	public static readonly TimeSpan ThrottleWindow = TimeSpan.FromSeconds(60);

	/// <summary>How long a computer lets a final acknowledgement drain before closing.</summary>
	public static readonly TimeSpan FinalByeDrainTimeout = TimeSpan.FromSeconds(2);

	/// <summary>How long a removal tombstone is remembered.</summary>
	public static readonly TimeSpan TombstoneLifetime = TimeSpan.FromDays(30);

	/// <summary>The largest number of concurrent sessions.</summary>
	public const int MaxSessions = 16;

	/// <summary>The largest number of half-open connections being handshaken.</summary>
	public const int MaxPendingConnections = 8;

	/// <summary>The largest number of half-open connections from one source.</summary>
	public const int MaxPendingPerSource = 2;

	/// <summary>Failures in <see cref="ThrottleWindow"/> before lockout.</summary>
	public const int MaxFailuresPerMinute = 5;

	/// <summary>The scan-rate burst.</summary>
	public const int ScanRateBurst = 20;

	/// <summary>The scan-rate refill, per second.</summary>
	public const double ScanRateRefillPerSecond = 5.0;

	/// <summary>The ping burst.</summary>
	public const int PingBurst = 5;

	/// <summary>The ping refill given to a session per received heartbeat.</summary>
	public const int PingRefillPerHeartbeat = 4;

	/// <summary>The ledger's hard capacity per device.</summary>
	public const int LedgerCapacityPerDevice = 5000;

	/// <summary>The live-entry count that triggers compaction.</summary>
	public const int LedgerCompactionThreshold = 2048;

	/// <summary>The most qualified hosts accepted from one QR code.</summary>
	public const int MaxQrHosts = 8;

	/// <summary>The most UTF-8 bytes an instance name may have.</summary>
	public const int MaxInstanceNameBytes = 63;

	/// <summary>The computer keepalive idle time, in seconds.</summary>
	public const int KeepAliveIdleSeconds = 15;

	/// <summary>The keepalive probe interval, in seconds.</summary>
	public const int KeepAliveIntervalSeconds = 5;

	/// <summary>The keepalive probe count.</summary>
	public const int KeepAliveProbeCount = 3;

	/// <summary>The ASCII prologue.</summary>
	public static ReadOnlySpan<byte> Prologue => "evlebex/1"u8;

	/// <summary>The service instance name prefix.</summary>
	public const string InstanceNamePrefix = "Evlebex-";

	/// <summary>The per-pairing secret the two sides store: the background client's only credential.</summary>
	public static byte[] DeviceKey(ReadOnlySpan<byte> handshakeHash) =>
		HMACSHA256.HashData(handshakeHash, "evlebex device key v1"u8);

	/// <summary>The six-digit verification code both sides display, equal exactly when the two watched the same handshake.</summary>
	public static string VerificationCode(ReadOnlySpan<byte> handshakeHash)
	{
		// The first four bytes of the HMAC, read big-endian, give a value up to 4294967295; the
		// remainder modulo one million is padded to six digits, so 42 shows as "000042". The
		// modulo makes small codes slightly more likely than large ones.
		var value = BinaryPrimitives.ReadUInt32BigEndian(HMACSHA256.HashData(handshakeHash, "evlebex verify v1"u8));
		return (value % 1000000u).ToString("D6", CultureInfo.InvariantCulture);
	}

	/// <summary>The stable sixteen-hex-digit identifier of a device, computer, or QR host.</summary>
	public static string Fingerprint(ReadOnlySpan<byte> publicKey) =>
		Convert.ToHexStringLower(SHA256.HashData(publicKey).AsSpan(0, 8));

	/// <summary>The four-hex-digit part of a fingerprint that both sides display.</summary>
	public static string ShortFingerprint(ReadOnlySpan<byte> publicKey)
	{
		// Sixteen hex digits come from the first eight bytes of the SHA-256 hash; the short form
		// keeps only the first four digits, the first two bytes.
		return Fingerprint(publicKey)[..4];
	}

	/// <summary>
	///	<para>
	///		Cleans a name for display and storage: removes control, format, separator, surrogate and private-use
	///		characters, unassigned scalars, default-ignorable code points and noncharacters, then normalizes to NFC and
	///		trims.
	///	</para>
	///	<para>
	///		.NET has no enumeration of default-ignorable code points, so those ranges are listed explicitly.
	///	</para>
	/// </summary>
	/// <param name="name">The submitted name.</param>
	/// <param name="maxLength">The most grapheme clusters to keep; zero or less yields an empty name.</param>
	public static string SanitizeName(string name, int maxLength)
	{
		// Cleaning runs before truncation, so removed code points never count against the grapheme
		// limit, and NFC composition can merge a base and a mark into one cluster before counting.
		ArgumentNullException.ThrowIfNull(name);
		var cleaned = NameSanitizer.Sanitize(name);
		// A nonpositive limit returns an empty name without calling Truncate, which would index
		// cluster -1.
		return maxLength > 0 ? NameSanitizer.Truncate(cleaned, maxLength) : "";
	}
}

/// <summary>Grapheme-cluster counting, for name limits.</summary>
/// <remarks>
///	<para>
///		Clusters come from the runtime's text elements; in addition, a consonant that follows an Indic linker (possibly
///		with extending marks between) is joined to the preceding cluster, so a conjunct counts once.
///	</para>
/// </remarks>
internal static class Graphemes
{
	/// <summary>
	/// Each entry is a virama-like sign; a linker followed by a listed consonant joins two runtime
	/// text elements into one counted cluster.
	/// </summary>
	private static readonly int[] Linkers = [0x094D, 0x09CD, 0x0ACD, 0x0B4D, 0x0C4D, 0x0D4D];

	/// <summary>
	/// Ranges are inclusive and scanned linearly; a scalar outside every range never starts a
	/// joined conjunct.
	/// </summary>
	private static readonly (int Low, int High)[] Consonants =
	[
		(0x0915, 0x0939), (0x0958, 0x095F), (0x0978, 0x097F), (0x0995, 0x09A8), (0x09AA, 0x09B0), (0x09B2, 0x09B2),
		(0x09B6, 0x09B9), (0x09DC, 0x09DD), (0x09DF, 0x09DF), (0x09F0, 0x09F1), (0x0A95, 0x0AA8), (0x0AAA, 0x0AB0),
		(0x0AB2, 0x0AB3), (0x0AB5, 0x0AB9), (0x0AF9, 0x0AF9), (0x0B15, 0x0B28), (0x0B2A, 0x0B30), (0x0B32, 0x0B33),
		(0x0B35, 0x0B39), (0x0B5C, 0x0B5D), (0x0B5F, 0x0B5F), (0x0B71, 0x0B71), (0x0C15, 0x0C28), (0x0C2A, 0x0C39),
		(0x0C58, 0x0C5A), (0x0D15, 0x0D3A), (0x1000, 0x102A), (0x103F, 0x103F), (0x1050, 0x1055), (0x105A, 0x105D),
		(0x1061, 0x1061), (0x1065, 0x1066), (0x106E, 0x1070), (0x1075, 0x1081), (0x108E, 0x108E), (0x1780, 0x17B3),
		(0x1A20, 0x1A54), (0x1B0B, 0x1B0C), (0x1B13, 0x1B33), (0x1B45, 0x1B4C), (0x1B83, 0x1BA0), (0x1BAE, 0x1BAF),
		(0x1BBB, 0x1BBD), (0xA989, 0xA98B), (0xA98F, 0xA9B2), (0xA9E0, 0xA9E4), (0xA9E7, 0xA9EF), (0xA9FA, 0xA9FE),
		(0xAA60, 0xAA6F), (0xAA71, 0xAA73), (0xAA7A, 0xAA7A), (0xAA7E, 0xAA7F), (0xAAE0, 0xAAEA), (0xABC0, 0xABDA),
		(0x10A00, 0x10A00), (0x10A10, 0x10A13), (0x10A15, 0x10A17), (0x10A19, 0x10A35), (0x11103, 0x11126),
		(0x11144, 0x11144), (0x11147, 0x11147), (0x11380, 0x11389), (0x1138B, 0x1138B), (0x1138E, 0x1138E),
		(0x11390, 0x113B5), (0x11900, 0x11906), (0x11909, 0x11909), (0x1190C, 0x11913), (0x11915, 0x11916),
		(0x11918, 0x1192F), (0x11A00, 0x11A00), (0x11A0B, 0x11A32), (0x11A50, 0x11A50), (0x11A5C, 0x11A83),
		(0x11F04, 0x11F10), (0x11F12, 0x11F33),
	];

	/// <summary>Each cluster as UTF-16 offset and length.</summary>
	public static List<(int Offset, int Length)> Clusters(string text)
	{
		var clusters = new List<(int Offset, int Length)>();
		var offset = 0;
		while (offset < text.Length)
		{
			var length = StringInfo.GetNextTextElementLength(text.AsSpan(offset));
			// Only an existing cluster can absorb the next element, so the first element always
			// opens a cluster.
			if (clusters.Count > 0 && JoinsConjunct(text, clusters[^1], offset))
				clusters[^1] = (clusters[^1].Offset, clusters[^1].Length + length);
			else
				clusters.Add((offset, length));
			// GetNextTextElementLength returns at least one unit for a nonempty span, so the loop
			// always advances.
			offset += length;
		}
		return clusters;
	}

	/// <summary>The number of grapheme clusters.</summary>
	public static int Count(string text) => Clusters(text).Count;

	private static bool JoinsConjunct(string text, (int Offset, int Length) previous, int nextStart)
	{
		// The element that would be joined must begin with a consonant; an unpaired surrogate or
		// any other scalar ends the test.
		if (!Rune.TryGetRuneAt(text, nextStart, out var next) || !IsConsonant(next.Value))
			return false;
		var sawLinker = false;
		// Walks backward from the end of the previous cluster, skipping extending marks and
		// linkers, until the first other scalar decides the result.
		for (var offset = previous.Offset + previous.Length; offset > previous.Offset;)
		{
			// DecodeLastFromUtf16 reports how many UTF-16 units the last scalar used, one or two,
			// so surrogate pairs step back correctly.
			Rune.DecodeLastFromUtf16(text.AsSpan(previous.Offset, offset - previous.Offset), out var scalar, out var units);
			if (Array.IndexOf(Linkers, scalar.Value) >= 0)
				sawLinker = true;
			else if (!IsExtend(scalar))
				return sawLinker && IsConsonant(scalar.Value);
			offset -= units;
		}
		// A cluster made only of linkers and marks has no consonant base, so it never absorbs the
		// next element.
		return false;
	}

	/// <summary>
	/// ZWJ counts as extending here, so a linker followed by ZWJ still permits the join.
	/// </summary>
	private static bool IsExtend(Rune rune) =>
		rune.Value == 0x200D ||
		Rune.GetUnicodeCategory(rune) is UnicodeCategory.NonSpacingMark or UnicodeCategory.EnclosingMark;

	private static bool IsConsonant(int scalar)
	{
		foreach (var (low, high) in Consonants)
		{
			if (scalar >= low && scalar <= high)
				return true;
		}
		return false;
	}
}

/// <summary>Removes code points that must not appear in user-facing names.</summary>
internal static class NameSanitizer
{
	/// <summary>The default-ignorable code points of Unicode 17, as scalar ranges.</summary>
	private static readonly (int Low, int High)[] DefaultIgnorable =
	[
		(0x00AD, 0x00AD), (0x034F, 0x034F), (0x061C, 0x061C), (0x115F, 0x1160), (0x17B4, 0x17B5), (0x180B, 0x180F),
		(0x200B, 0x200F), (0x202A, 0x202E), (0x2060, 0x206F), (0x3164, 0x3164), (0xFE00, 0xFE0F), (0xFEFF, 0xFEFF),
		(0xFFA0, 0xFFA0), (0xFFF0, 0xFFF8), (0x1BCA0, 0x1BCA3), (0x1D173, 0x1D17A), (0xE0000, 0xE0FFF),
	];

	/// <summary>The unassigned scalars that became assigned in Unicode 17: their general category is still `Cn` here.</summary>
	private static readonly (int Low, int High)[] AssignedInUnicode17 =
	[
		(0x088F, 0x088F), (0x0C5C, 0x0C5C), (0x0CDC, 0x0CDC), (0x1ACF, 0x1ADD), (0x1AE0, 0x1AEB), (0x20C1, 0x20C1),
		(0x2B96, 0x2B96), (0xA7CE, 0xA7CF), (0xA7D2, 0xA7D2), (0xA7D4, 0xA7D4), (0xA7F1, 0xA7F1), (0xFBC3, 0xFBD2),
		(0xFD90, 0xFD91), (0xFDC8, 0xFDCE), (0x10940, 0x10959), (0x10EC5, 0x10EC7), (0x10ED0, 0x10ED8),
		(0x10EFA, 0x10EFB), (0x11B60, 0x11B67), (0x11DB0, 0x11DDB), (0x11DE0, 0x11DE9), (0x16EA0, 0x16EB8),
		(0x16EBB, 0x16ED3), (0x16FF2, 0x16FF6), (0x187F8, 0x187FF), (0x18D09, 0x18D1E), (0x18D80, 0x18DF2),
		(0x1CCFA, 0x1CCFC), (0x1CEBA, 0x1CED0), (0x1CEE0, 0x1CEF0), (0x1E6C0, 0x1E6DE), (0x1E6E0, 0x1E6F5),
		(0x1E6FE, 0x1E6FF), (0x1F6D8, 0x1F6D8), (0x1F777, 0x1F77A), (0x1F8D0, 0x1F8D8), (0x1FA54, 0x1FA57),
		(0x1FA8A, 0x1FA8A), (0x1FA8E, 0x1FA8E), (0x1FAC8, 0x1FAC8), (0x1FACD, 0x1FACD), (0x1FAEA, 0x1FAEA),
		(0x1FAEF, 0x1FAEF), (0x1FBFA, 0x1FBFA), (0x2B73A, 0x2B73F), (0x2CEA2, 0x2CEAD), (0x323B0, 0x33479),
	];

	public static string Sanitize(string text)
	{
		var builder = new StringBuilder(text.Length);
		for (var i = 0; i < text.Length; i++)
		{
			var character = text[i];
			// A valid surrogate pair is tested as one scalar and kept or dropped as a whole; both
			// halves are consumed either way.
			if (char.IsHighSurrogate(character) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
			{
				if (!IsRemoved(char.ConvertToUtf32(character, text[i + 1])))
					builder.Append(character).Append(text[i + 1]);
				i++;
			}
			else if (!char.IsSurrogate(character) && !IsRemoved(character))
			{
				builder.Append(character);
			}
		}
		// NFC runs after filtering, then Trim removes edge whitespace that filtering left behind;
		// an all-removed name becomes empty.
		return builder.ToString().Normalize(NormalizationForm.FormC).Trim();
	}

	public static string Truncate(string cleaned, int maxLength)
	{
		var clusters = Graphemes.Clusters(cleaned);
		if (clusters.Count <= maxLength)
			return cleaned;
		// maxLength must be at least one here; the caller guarantees it. The cut falls on a
		// cluster boundary, so a conjunct or surrogate pair is never split.
		var last = clusters[maxLength - 1];
		// Trimming after the cut can shorten the result below maxLength clusters when the last
		// kept cluster is whitespace.
		return cleaned[..(last.Offset + last.Length)].Trim();
	}

	/// <summary>Whether a scalar must not appear in a user-facing name.</summary>
	public static bool IsRemoved(int scalar)
	{
		// Category lookup uses the runtime's Unicode tables; scalars they list as unassigned but
		// that appear in the Unicode 17 table are kept.
		return CharUnicodeInfo.GetUnicodeCategory(scalar) switch
		{
			UnicodeCategory.LineSeparator or UnicodeCategory.ParagraphSeparator or UnicodeCategory.Control
				or UnicodeCategory.Format or UnicodeCategory.Surrogate or UnicodeCategory.PrivateUse => true,
			UnicodeCategory.OtherNotAssigned => !IsAssignedInUnicode17(scalar),
			_ => IsDefaultIgnorable(scalar) || IsNoncharacter(scalar),
		};
	}

	private static bool IsAssignedInUnicode17(int scalar)
	{
		foreach (var (low, high) in AssignedInUnicode17)
		{
			if (scalar >= low && scalar <= high)
				return true;
		}
		return false;
	}

	internal static bool IsDefaultIgnorable(int scalar)
	{
		foreach (var (low, high) in DefaultIgnorable)
		{
			if (scalar >= low && scalar <= high)
				return true;
		}
		return false;
	}

	/// <summary>
	/// The mask matches the last two code points of every plane, such as 0xFFFE, 0x1FFFF and
	/// 0x10FFFF, alongside the fixed block 0xFDD0 to 0xFDEF.
	/// </summary>
	internal static bool IsNoncharacter(int scalar) => scalar is >= 0xFDD0 and <= 0xFDEF || (scalar & 0xFFFE) == 0xFFFE;
}
