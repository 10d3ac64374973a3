namespace Windows.Win32.System.Com;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal unsafe struct SAFEARRAY
{
    internal ushort cDims;

    internal ADVANCED_FEATURE_FLAGS fFeatures;

    internal uint cbElements;

    internal uint cLocks;

    internal void* pvData;

    internal VariableLengthInlineArray<SAFEARRAYBOUND> rgsabound;

    internal static int SizeOf(int count)
    {
        int num = sizeof(SAFEARRAY);
        if (count > 1)
        {
            num += checked((count - 1) * sizeof(SAFEARRAYBOUND));
        }
        else if (count < 0)
        {
            throw new global::System.ArgumentOutOfRangeException();
        }

        return num;
    }
}
