using System;
using System.Runtime.InteropServices;

namespace Windows.Win32.System.Com;

[Guid("00000000-0000-0000-C000-000000000046")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
internal partial struct IUnknown : IComIID
{
    private unsafe void** lpVtbl;

    internal struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<IUnknown*, Guid*, void**, Windows.Win32.Foundation.HRESULT> QueryInterface_1;
        internal unsafe delegate* unmanaged[Stdcall]<IUnknown*, uint> AddRef_2;
        internal unsafe delegate* unmanaged[Stdcall]<IUnknown*, uint> Release_3;
    }

    internal static readonly Guid IID_Guid = new Guid(0x00000000, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);
    internal unsafe Windows.Win32.Foundation.HRESULT QueryInterface<T>(out T* ppvObject)
        where T : unmanaged
    {
        Guid guid = typeof(T).GUID;
        void* pvObj;
        Windows.Win32.Foundation.HRESULT __retVal = this.QueryInterface(&guid, &pvObj);
        ppvObject = (T*)pvObj;
        return __retVal;
    }
}
