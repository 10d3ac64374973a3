using Evlebex.Core.Collections;

namespace Evlebex.Core.Targets;

/// <summary>
/// Rewrites a block list stored by an earlier release.
/// </summary>
public sealed record BlockListMigration(

	/// <summary>The version of settings this migration produces.</summary>
	int Version,

	/// <summary>Identifiers that earlier releases wrote under another name, renamed in place.</summary>
	EquatableArray<(string From, string To)> Replacements,

	/// <summary>Applications to block whether or not they appear in the stored list.</summary>
	EquatableArray<string> Additions);
