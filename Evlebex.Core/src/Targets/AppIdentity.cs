using Evlebex.Core.Collections;

namespace Evlebex.Core.Targets;

/// <summary>
/// The resolved identity of an application, produced by the platform's <c>AppIdentityResolver</c> and
/// passed to the pure <see cref="TargetPolicy.BlockList"/>.
///
/// <para>This is the seam that makes the target block list testable: a test builds one of these
/// directly instead of needing a real process or an app package.</para>
/// </summary>
public sealed record AppIdentity(

	/// <summary>The owning process id.</summary>
	int ProcessId,

	/// <summary>A human readable name, for diagnostics and the settings screen.</summary>
	string Name,

	/// <summary>
	/// The identifiers by which the application can be blocked: <c>exe:&lt;filename&gt;</c> and
	/// <c>pfn:&lt;package family name&gt;</c>.
	/// </summary>
	EquatableArray<string> Identifiers,

	/// <summary>Whether the process is elevated.</summary>
	bool IsElevated = false);
