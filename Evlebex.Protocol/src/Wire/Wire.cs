using System;
using System.Buffers.Binary;
using System.Collections.Generic;

namespace Evlebex.Protocol.Wire;

/// <summary>
/// Writes and reads length-prefixed frames; this type only turns a byte stream into payloads.
/// </summary>
public static class Frame
{
	/// <summary>The four-byte length prefix.</summary>
	public const int HeaderLength = 4;

	/// <summary>Prefixes the payload with its big-endian length in one contiguous buffer.</summary>
	public static byte[] Encode(ReadOnlySpan<byte> payload)
	{
		// Encoding rejects what any receiver would reject, so an oversized payload fails at the
		// sender instead of tearing down the link.
		if (payload.Length > ProtocolInfo.MaxFrameLength)
			throw new FrameTooLargeException(payload.Length);
		var frame = new byte[HeaderLength + payload.Length];
		// The prefix counts only payload bytes, not the four header bytes; a 5-byte payload yields
		// a 9-byte frame starting 00 00 00 05.
		BinaryPrimitives.WriteUInt32BigEndian(frame, (uint)payload.Length);
		payload.CopyTo(frame.AsSpan(HeaderLength));
		return frame;
	}
}

/// <summary>A frame announced a length over the limit.</summary>
public sealed class FrameTooLargeException : Exception
{
	public FrameTooLargeException(long length)
		: base($"A frame of {length} bytes is larger than the limit.") => Length = length;

	public long Length { get; }
}

/// <summary>
/// Reassembles frames from arbitrary read chunks.
/// </summary>
/// <remarks>
/// The limit in effect is checked from the header alone, before any of the payload is buffered: a 4 GiB announcement costs four
/// bytes, not four gigabytes.
/// </remarks>
public sealed class FrameDecoder
{
	private byte[] _buffer = new byte[256];
	private int _start;
	private int _end;

	public FrameDecoder(int limit = ProtocolInfo.MaxFrameLength) => Limit = limit;

	/// <summary>The limit in effect.</summary>
	public int Limit { get; set; }

	internal int BufferedByteCount => _end - _start;

	public void Append(ReadOnlySpan<byte> data)
	{
		if (data.IsEmpty)
			return;
		// Compact before growing.
		if (_end + data.Length > _buffer.Length)
		{
			var buffered = _end - _start;
			if (buffered + data.Length <= _buffer.Length)
			{
				Buffer.BlockCopy(_buffer, _start, _buffer, 0, buffered);
			}
			else
			{
				// Growing to the larger of double and the exact need keeps appends amortized while
				// one large chunk is still taken in a single resize.
				var grown = new byte[Math.Max(_buffer.Length * 2, buffered + data.Length)];
				Buffer.BlockCopy(_buffer, _start, grown, 0, buffered);
				_buffer = grown;
			}
			_start = 0;
			_end = buffered;
		}
		data.CopyTo(_buffer.AsSpan(_end));
		_end += data.Length;
	}

	/// <summary>Removes the next complete frame. A zero-length payload is returned as an empty array.</summary>
	public bool TryNext(out byte[] payload)
	{
		payload = [];
		if (_end - _start < Frame.HeaderLength)
			return false;
		// The header is read without consuming it, so an incomplete frame leaves the buffer
		// unchanged for the next call.
		var length = BinaryPrimitives.ReadUInt32BigEndian(_buffer.AsSpan(_start));
		// Limit is read on every call, so lowering or raising it between frames, such as after the
		// handshake, applies to the next header at once.
		if (length > (uint)Limit)
			throw new FrameTooLargeException(length);
		// Comparing the buffered count with the announced length avoids adding to the uint length,
		// which could overflow.
		if (_end - _start - Frame.HeaderLength < length)
			return false;
		var bodyStart = _start + Frame.HeaderLength;
		// The payload is copied out, so later compaction or growth never changes an array already
		// returned.
		payload = _buffer.AsSpan(bodyStart, (int)length).ToArray();
		_start = bodyStart + (int)length;
		// Resetting both offsets on an empty buffer lets later appends start at the front without
		// a copy.
		if (_start == _end)
			_start = _end = 0;
		return true;
	}
}

/// <summary>Converts the protocol's camelCase tokens to and from case-sensitive enum values.</summary>
public static class WireNames
{
	/// <summary>
	/// Each table is the only mapping between enum value and wire token; adding an enum member
	/// without a row makes Of throw for it.
	/// </summary>
	private static readonly (ConnectMode Value, string Token)[] Modes =
	[
		(ConnectMode.Pair, "pair"), (ConnectMode.Resume, "resume"),
	];

	private static readonly (OutputMode Value, string Token)[] Outputs =
	[
		(OutputMode.Type, "type"), (OutputMode.Paste, "paste"), (OutputMode.Off, "off"),
	];

	private static readonly (AckResult Value, string Token)[] Results =
	[
		(AckResult.Typed, "typed"), (AckResult.Logged, "logged"), (AckResult.Duplicate, "duplicate"),
		(AckResult.Rejected, "rejected"),
	];

	private static readonly (AckReason Value, string Token)[] Reasons =
	[
		(AckReason.Paused, "paused"), (AckReason.OutputOff, "outputOff"), (AckReason.NoAccessibility, "noAccessibility"),
		(AckReason.SecureInput, "secureInput"), (AckReason.BlockedApp, "blockedApp"), (AckReason.TooLong, "tooLong"),
		(AckReason.Empty, "empty"), (AckReason.InvalidCharacters, "invalidCharacters"),
		(AckReason.DeviceDisabled, "deviceDisabled"), (AckReason.Cancelled, "cancelled"),
		(AckReason.ReceiverError, "receiverError"),
	];

	private static readonly (ByeReason Value, string Token)[] Byes =
	[
		(ByeReason.Declined, "declined"), (ByeReason.Removed, "removed"), (ByeReason.Shutdown, "shutdown"),
		(ByeReason.Timeout, "timeout"), (ByeReason.UnsupportedVersion, "unsupportedVersion"),
		(ByeReason.Replaced, "replaced"),
	];

	public static string Of(ConnectMode value) => NameOf(Modes, value);

	public static string Of(OutputMode value) => NameOf(Outputs, value);

	public static string Of(AckResult value) => NameOf(Results, value);

	public static string Of(AckReason value) => NameOf(Reasons, value);

	public static string Of(ByeReason value) => NameOf(Byes, value);

	public static bool TryParse(string text, out ConnectMode value) => TryValue(Modes, text, out value);

	public static bool TryParse(string text, out OutputMode value) => TryValue(Outputs, text, out value);

	public static bool TryParse(string text, out AckResult value) => TryValue(Results, text, out value);

	public static bool TryParse(string text, out AckReason value) => TryValue(Reasons, text, out value);

	public static bool TryParse(string text, out ByeReason value) => TryValue(Byes, text, out value);

	private static string NameOf<T>((T Value, string Token)[] table, T value) where T : struct, Enum
	{
		foreach (var entry in table)
		{
			if (EqualityComparer<T>.Default.Equals(entry.Value, value))
				return entry.Token;
		}
		// Only values cast from integers outside the table reach this throw.
		throw new ArgumentOutOfRangeException(nameof(value), value, "Not a protocol value.");
	}

	private static bool TryValue<T>((T Value, string Token)[] table, string text, out T value) where T : struct, Enum
	{
		foreach (var entry in table)
		{
			// Matching is ordinal and case-sensitive, so "Pair" or "outputoff" fail to parse; a
			// null text matches nothing and returns false.
			if (string.Equals(entry.Token, text, StringComparison.Ordinal))
			{
				value = entry.Value;
				return true;
			}
		}
		// On failure the out value is the enum default, which is the first member, so callers must
		// check the return value.
		value = default;
		return false;
	}
}
