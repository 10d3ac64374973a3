using global::System;
using global::System.CodeDom.Compiler;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Dynamic;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::Windows.Win32.System.Com;

namespace Windows.Win32.System.Ole;

/// <summary>
/// <para>
/// The <c>ARRAYDESC</c> structure describes the type, bounds, and elements size of an array in a
/// <c>TYPEDESC</c> structure. To specify the type of each array element, a nested <c>TYPEDESC</c> is present
/// in the <c>ARRAYDESC</c> structure.
/// </para>
/// </summary>
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal unsafe struct ARRAYDESC
{
    /// <summary>
    /// Indicates the bounds weight and lower bounds, a <c>TYPEDESC</c> that represents a single dimension of the
    /// <c>ARRAYDESC</c> data. Contains the element type.
    /// </summary>
    internal TYPEDESC tdescElem;

    /// <summary>Indicates the dimension of the array.</summary>
    internal ushort cDims;

    /// <summary>
    /// Combines information about the bounds weight and lower bounds for the array. Each element corresponds to a
    /// single dimension of the array. The array contains as many elements as there are dimensions of the array. The
    /// number of elements is specified in the <c>cDims</c> member of this structure.
    /// </summary>
    internal VariableLengthInlineArray<SAFEARRAYBOUND> rgbounds;

    internal static int SizeOf(int count)
    {
        var size = sizeof(ARRAYDESC);
        if (count > 1)
        {
            size += checked((count - 1) * sizeof(SAFEARRAYBOUND));
        }
        else if (count < 0)
        {
            throw new global::System.ArgumentOutOfRangeException();
        }

        return size;
    }
}
