/*
 * Two character sets for output: printable ASCII or Unicode.
 */
namespace Evlebex.Core.Output;

public enum OutputCharacterSet
{
    PrintableAscii,
    Unicode,
}
