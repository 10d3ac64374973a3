// Stands in for Wpf.Ui.Controls.SymbolRegular of the WPF-UI package: only the symbols the app uses.
// The values are code points of the Windows icon font (Segoe Fluent Icons / Segoe MDL2 Assets),
// the nearest glyph to each Fluent System Icons name.
namespace Wpf.Ui.Controls;

/// <summary>The regular (outlined) symbols.</summary>
public enum SymbolRegular
{
    Empty = 0x0,
    Barcode24 = 0xEE6F,
    CalendarDate24 = 0xE787,
    Checkmark12 = 0xE8FB,
    Checkmark24 = 0xE73E,
    CheckmarkCircle24 = 0xE930,
    Clock24 = 0xE121,
    Copy24 = 0xE8C8,
    Dismiss24 = 0xE711,
    DismissCircle16 = 0xEA39,
    DismissCircle24 = 0xEB90,
    ErrorCircle24 = 0xE783,
    ExclamationTriangle24 = 0xE7BA,
    History24 = 0xE81C,
    Home24 = 0xE80F,
    Info24 = 0xE946,
    Keyboard24 = 0xE765,
    Laptop24 = 0xE7F8,
    List24 = 0xEA37,
    Pause24 = 0xE769,
    Person24 = 0xE77B,
    PersonAvailable24 = 0xE8FA,
    PersonCheckmark24 = 0xE716,
    Play24 = 0xE768,
    ScanQrCode24 = 0xED14,
    Settings24 = 0xE713,
    ShieldError24 = 0xEA18,
    ShieldQuestion24 = 0xE9CE,
    Tag24 = 0xE8EC,
    TextT24 = 0xE8D2,
    Timer24 = 0xE916,
    VideoGlobe24 = 0xE774,
    Wand24 = 0xE790,
}
