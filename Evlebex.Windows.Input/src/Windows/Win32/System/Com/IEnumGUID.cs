using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace Windows.Win32.System.Com
{
	[Guid("0002E000-0000-0000-C000-000000000046")]
	[SupportedOSPlatform("windows5.0")]
	[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.367+6f33343024.RR")]
	internal partial struct IEnumGUID : IVTable<IEnumGUID, IEnumGUID.Vtbl>, IVTable, IComIID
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

		internal unsafe Foundation.HRESULT Next(Span<Guid> rgelt, out uint pceltFetched)
		{
			fixed (uint* pceltFetched2 = &pceltFetched)
			{
				fixed (Guid* pReference = &rgelt.GetPinnableReference())
				{
					return Next((uint)rgelt.Length, pReference, pceltFetched2);
				}
			}
		}

		internal unsafe Foundation.HRESULT Next(Span<Guid> rgelt)
		{
			fixed (Guid* pReference = &rgelt.GetPinnableReference())
			{
				return Next((uint)rgelt.Length, pReference, null);
			}
		}

		[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
		private unsafe static Foundation.HRESULT Next(IEnumGUID* pThis, uint celt, Guid* rgelt, [Optional] uint* pceltFetched)
		{
			try
			{
				Foundation.HRESULT result = ComHelpers.UnwrapCCW<IEnumGUID, IEnumGUID.Interface>(pThis, out var ccw);
				if (result.Failed)
				{
					return result;
				}
				return ccw.Next(celt, rgelt, pceltFetched);
			}
			catch (Exception ex)
			{
				return (Foundation.HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
		private unsafe static Foundation.HRESULT Skip(IEnumGUID* pThis, uint celt)
		{
			try
			{
				Foundation.HRESULT result = ComHelpers.UnwrapCCW<IEnumGUID, IEnumGUID.Interface>(pThis, out var ccw);
				if (result.Failed)
				{
					return result;
				}
				return ccw.Skip(celt);
			}
			catch (Exception ex)
			{
				return (Foundation.HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
		private unsafe static Foundation.HRESULT Reset(IEnumGUID* pThis)
		{
			try
			{
				Foundation.HRESULT result = ComHelpers.UnwrapCCW<IEnumGUID, IEnumGUID.Interface>(pThis, out var ccw);
				if (result.Failed)
				{
					return result;
				}
				return ccw.Reset();
			}
			catch (Exception ex)
			{
				return (Foundation.HRESULT)ex.HResult;
			}
		}

		[UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvStdcall) })]
		private unsafe static Foundation.HRESULT Clone(IEnumGUID* pThis, IEnumGUID** ppenum)
		{
			try
			{
				Foundation.HRESULT result = ComHelpers.UnwrapCCW<IEnumGUID, IEnumGUID.Interface>(pThis, out var ccw);
				if (result.Failed)
				{
					return result;
				}
				return ccw.Clone(ppenum);
			}
			catch (Exception ex)
			{
				return (Foundation.HRESULT)ex.HResult;
			}
		}

		internal static readonly Guid IID_Guid = new Guid(188416u, 0, 0, 192, 0, 0, 0, 0, 0, 0, 70);

		[ComImport]
		[Guid("0002E000-0000-0000-C000-000000000046")]
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		[SupportedOSPlatform("windows5.0")]
		internal interface Interface
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			unsafe Foundation.HRESULT Next(uint celt, Guid* rgelt, [Optional] uint* pceltFetched);

			[MethodImpl(MethodImplOptions.PreserveSig)]
			Foundation.HRESULT Skip(uint celt);

			[MethodImpl(MethodImplOptions.PreserveSig)]
			Foundation.HRESULT Reset();

			[MethodImpl(MethodImplOptions.PreserveSig)]
			unsafe Foundation.HRESULT Clone(IEnumGUID** ppenum);
		}

		internal struct Vtbl
		{
			internal unsafe delegate* unmanaged[Stdcall]<IEnumGUID*, Guid*, void**, Foundation.HRESULT> QueryInterface_1;

			internal unsafe delegate* unmanaged[Stdcall]<IEnumGUID*, uint> AddRef_2;

			internal unsafe delegate* unmanaged[Stdcall]<IEnumGUID*, uint> Release_3;

			internal unsafe delegate* unmanaged[Stdcall]<IEnumGUID*, uint, Guid*, uint*, Foundation.HRESULT> Next_4;

			internal unsafe delegate* unmanaged[Stdcall]<IEnumGUID*, uint, Foundation.HRESULT> Skip_5;

			internal unsafe delegate* unmanaged[Stdcall]<IEnumGUID*, Foundation.HRESULT> Reset_6;

			internal unsafe delegate* unmanaged[Stdcall]<IEnumGUID*, IEnumGUID**, Foundation.HRESULT> Clone_7;
		}
	}
}
