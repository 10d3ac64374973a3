namespace Evlebex.Core.Targets;

/// <summary>
/// Forms of the target block list identifiers.
///
/// <para>An <em>exe</em> identifier is the executable filename, for example
/// <c>exe:notepad.exe</c>. A <em>package</em> identifier is the store application's package family
/// name, for example <c>pfn:Microsoft.WindowsNotepad_8wekyb3d8bbwe</c>. Process id is transient and
/// is never an identifier.</para>
/// </summary>
public static class AppIdentifiers
{
	/// <summary>
	/// The prefixes keep the exe and package namespaces apart, so an executable and a package
	/// family with the same name cannot match each other.
	/// </summary>
	public const string ExePrefix = "exe:";
	public const string PackagePrefix = "pfn:";

	/// <summary>
	/// The file name is used as given, and this method applies no case normalisation.
	/// </summary>
	public static string Exe(string fileName) => ExePrefix + fileName;

	public static string Package(string packageFamilyName) => PackagePrefix + packageFamilyName;
}
