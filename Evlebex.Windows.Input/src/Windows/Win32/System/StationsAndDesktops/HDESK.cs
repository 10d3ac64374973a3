using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;

namespace Windows.Win32.System.StationsAndDesktops;

/// <summary>
/// <para>
/// Represents a handle to a desktop object. Desktop objects provide the functionality to create, destroy, and
/// identify desktops.
/// </para>
/// </summary>
/// <remarks>
/// <para>
/// <b>Desktop</b> objects provide the infrastructure of an input isolation mechanism that segregates applications by
/// means of the desktop-assignment scheme. Each desktop may contain applications—in certain cases a very large
/// number—that are running simultaneously, but only one desktop can receive input and write output at a given time. The
/// system provides mouse, keyboard, and display device input/output isolation (but not process isolation) among desktops.
/// </para>
/// <para>
/// In conjunction with <b>Window stations</b> objects, desktop objects provide a way to control the interaction between
/// applications. For information about the default user-interface objects that are provided by the system, see
/// <b>Window Stations and Desktops</b>.
/// </para>
/// <para>
/// Print spoolers, console applications, <b>WinLogon</b> and the screen saver run on separate desktops. In the case of
/// the spooler and console applications, this prevents their windows from becoming visible to the user, while insulating
/// them from the processing of normal desktop applications. In the case of <b>WinLogon</b> and the screen saver, the
/// separate desktops allow the system to lock the desktop, or prevent access by an application until the user supplies the
/// proper password.
/// </para>
/// </remarks>
[DebuggerDisplay("{Value}")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal readonly unsafe struct HDESK : IEquatable<HDESK>
{
    /// <summary>
    /// The raw value of the handle.
    /// </summary>
    internal readonly void* Value;

    /// <summary>
    /// Initializes a new instance of the <see cref="HDESK" /> struct.
    /// </summary>
    /// <param name="value">The value.</param>
    internal HDESK(void* value)
    {
        Value = value;
    }

    /// <summary>
    /// Gets a <see langword="null" /> handle.
    /// </summary>
    internal static HDESK Null => default(HDESK);

    /// <summary>
    /// Initializes a new instance of the <see cref="HDESK"/> struct.
    /// </summary>
    /// <param name="value">The value.</param>
    internal HDESK(IntPtr value) : this((void*)value) { }

    /// <summary>
    /// Gets a value indicating whether this handle is <see langword="null" />.
    /// </summary>
    internal bool IsNull => Value == default;

    /// <summary>
    /// Returns a value indicating whether this instance is equal to a specified object.
    /// </summary>
    /// <param name="a">The first instance to compare.</param>
    /// <param name="b">The second instance to compare.</param>
    /// <returns><see langword="true" /> if both instances are equivalent, <see langword="false" /> otherwise.</returns>
    public static bool operator ==(HDESK a, HDESK b) => a.Value == b.Value;

    /// <summary>
    /// Returns a value indicating whether this instance is not equal to a specified object.
    /// </summary>
    /// <param name="a">The first instance to compare.</param>
    /// <param name="b">The second instance to compare.</param>
    /// <returns><see langword="true" /> if both instances are not equivalent, <see langword="false" /> otherwise.</returns>
    public static bool operator !=(HDESK a, HDESK b) => a.Value != b.Value;

    /// <summary>
    /// Returns a value indicating whether this instance is equal to a specified object.
    /// </summary>
    /// <param name="other">The instance to compare.</param>
    /// <returns><see langword="true" /> if both instances are equivalent, <see langword="false" /> otherwise.</returns>
    public bool Equals(HDESK other) => Value == other.Value;

    /// <inheritdoc/>
    public override bool Equals(object? obj)
    {
        return obj is HDESK other && Equals(other);
    }

    /// <inheritdoc/>
    public override int GetHashCode() => unchecked((int)Value);

    /// <inheritdoc/>
    public override string ToString()
    {
        return $"0x{(nuint)this.Value:x}";
    }

    /// <summary>
    /// Converts this handle to an <see cref="IntPtr" />.
    /// </summary>
    /// <param name="value">The handle to convert.</param>
    public static implicit operator IntPtr(HDESK value) => new IntPtr(value.Value);

    /// <summary>
    /// Converts a given <see cref="IntPtr" /> value to a corresponding <see cref="HDESK" /> representation.
    /// </summary>
    /// <param name="value">The value of type <see cref="IntPtr" /> to be converted to a <see cref="HDESK" />.</param>
    public static explicit operator HDESK(IntPtr value) => new HDESK(value.ToPointer());

    /// <summary>
    /// Converts an existing <see cref="UIntPtr" /> value to this type.
    /// </summary>
    /// <param name="value">The handle value to convert.</param>
    public static explicit operator HDESK(nuint value) => new HDESK(value.ToPointer());

    /// <summary>
    /// Converts the raw value of this class to a pointer.
    /// </summary>
    /// <param name="value">The instance to convert.</param>
    public static implicit operator void*(HDESK value) => value.Value;

    /// <summary>
    /// Converts a pointer to this type.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    public static explicit operator HDESK(void* value) => new HDESK(value);
}
