namespace Evlebex.Core.Typing;

/// <summary>
/// One copy of the operating system clipboard, taken before Evlebex places a paste there.
///
/// <para>
/// The original payload is kept in its operating system form rather than converted to text, so a
/// clipboard holding anything other than text is restored exactly rather than degraded.
/// </para>
/// </summary>
public sealed record ClipboardSnapshot(

	/// <summary>The opaque, platform specific clipboard payload.</summary>
	object Data,

	/// <summary>
	/// Whether the original clipboard content was marked as a password or otherwise sensitive. Such
	/// content is not put back; the clipboard is emptied instead.
	/// </summary>
	bool IsConcealed = false,

	/// <summary>
	/// Whether the snapshot represents only part of the original clipboard, so restoring it does not
	/// bring back all of the user's data.
	/// </summary>
	bool IsIncomplete = false);
