/*
 * Barcode symbologies a scan can report; ScanRecorder copies the value into each log entry
 * unchanged.
 */
namespace Evlebex.Core;

public enum Symbology
{
    Ean8,
    Ean13,
    UpcA,
    UpcE,
    Code39,
    Code93,
    Code128,
    Itf14,
    Interleaved2Of5,
    Codabar,
    Qr,
    MicroQr,
    DataMatrix,
    Pdf417,
    MicroPdf417,
    Aztec,
    Gs1DataBar,
    Gs1DataBarExpanded,
    Gs1DataBarLimited,
    Manual,
    Unknown,
}
