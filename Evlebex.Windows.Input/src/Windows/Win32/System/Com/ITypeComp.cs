using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Windows.Win32.System.Com
{
	[Guid("00020403-0000-0000-C000-000000000046")]
	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal partial struct ITypeComp : IVTable<ITypeComp, ITypeComp.Vtbl>, IVTable, IComIID
	{
		private unsafe void** lpVtbl;

		internal unsafe Foundation.HRESULT QueryInterface<T>(out T* ppvObject) where T : unmanaged
		{
			Guid riid = typeof(T).GUID;
			void* pvObject;
			Foundation.HRESULT hr = QueryInterface(&riid, &pvObject);
			ppvObject = (T*)pvObject;
			return hr;
		}

		[OverloadResolutionPriority(1)]
		internal unsafe void Bind(Foundation.PWSTR szName, uint lHashVal, ushort wFlags, ITypeInfo** ppTInfo, out DESCKIND pDescKind, out BINDPTR pBindPtr)
		{
			fixed (BINDPTR* pBindPtr2 = &pBindPtr)
			{
				fixed (DESCKIND* pDescKind2 = &pDescKind)
				{
					Bind(szName, lHashVal, wFlags, ppTInfo, pDescKind2, pBindPtr2);
				}
			}
		}

		[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
		private unsafe static Foundation.HRESULT Bind(ITypeComp* pThis, Foundation.PWSTR szName, uint lHashVal, ushort wFlags, ITypeInfo** ppTInfo, DESCKIND* pDescKind, BINDPTR* pBindPtr)
		{
			try
			{
				Foundation.HRESULT result = ComHelpers.UnwrapCCW<ITypeComp, ITypeComp.Interface>(pThis, out var ccw);
				if (result.Failed)
				{
					return result;
				}
				return ccw.Bind(szName, lHashVal, wFlags, ppTInfo, pDescKind, pBindPtr);
			}
			catch (Exception ex)
			{
				return (Foundation.HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
		private unsafe static Foundation.HRESULT BindType(ITypeComp* pThis, Foundation.PWSTR szName, uint lHashVal, ITypeInfo** ppTInfo, ITypeComp** ppTComp)
		{
			try
			{
				Foundation.HRESULT result = ComHelpers.UnwrapCCW<ITypeComp, ITypeComp.Interface>(pThis, out var ccw);
				if (result.Failed)
				{
					return result;
				}
				return ccw.BindType(szName, lHashVal, ppTInfo, ppTComp);
			}
			catch (Exception ex)
			{
				return (Foundation.HRESULT)ex.HResult;
			}
		}

		internal static readonly Guid IID_Guid = new Guid(132099u, 0, 0, 192, 0, 0, 0, 0, 0, 0, 70);

		[ComImport]
		[Guid("00020403-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		internal interface Interface
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			unsafe Foundation.HRESULT Bind(Foundation.PWSTR szName, uint lHashVal, ushort wFlags, ITypeInfo** ppTInfo, DESCKIND* pDescKind, BINDPTR* pBindPtr);

			[MethodImpl(MethodImplOptions.PreserveSig)]
			unsafe Foundation.HRESULT BindType(Foundation.PWSTR szName, uint lHashVal, ITypeInfo** ppTInfo, ITypeComp** ppTComp);
		}

		internal struct Vtbl
		{
			internal unsafe delegate* unmanaged[Stdcall]<ITypeComp*, Guid*, void**, Foundation.HRESULT> QueryInterface_1;

			internal unsafe delegate* unmanaged[Stdcall]<ITypeComp*, uint> AddRef_2;

			internal unsafe delegate* unmanaged[Stdcall]<ITypeComp*, uint> Release_3;

			internal unsafe delegate* unmanaged[Stdcall]<ITypeComp*, Foundation.PWSTR, uint, ushort, ITypeInfo**, DESCKIND*, BINDPTR*, Foundation.HRESULT> Bind_4;

			internal unsafe delegate* unmanaged[Stdcall]<ITypeComp*, Foundation.PWSTR, uint, ITypeInfo**, ITypeComp**, Foundation.HRESULT> BindType_5;
		}
	}
}
