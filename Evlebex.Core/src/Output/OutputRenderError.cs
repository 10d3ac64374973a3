/*
 * Ways rendering output can fail: empty, too long, invalid characters.
 */
namespace Evlebex.Core.Output;

public enum OutputRenderError
{
    EmptyBarcode,
    BarcodeTooLong,
    InvalidCharacters,
    OutputTooLong,
}
