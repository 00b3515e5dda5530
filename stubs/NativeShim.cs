// Stand-in glue for the project's own USER32/GDI32 DllImports on Mono: registers the managed implementations with
// libvoshim.so (stubs/native/voshim.c), which exports those Win32 names and calls back through these function pointers.
using System;
using System.Runtime.InteropServices;

namespace VOWin32APILibrary
{
	internal static unsafe class NativeShim
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate int InflateRectFn(int* rc, int dx, int dy);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate int FillRectFn(void* hdc, int* rc, void* hbr);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate int TextExtentFn(void* hdc, IntPtr s, int n, int* size);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate int ExtTextOutFn(void* hdc, int x, int y, uint options, int* rc, IntPtr s, uint n, int* dx);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate int DrawTextFn(void* hdc, IntPtr s, int n, int* rc, uint format);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate int ClientToScreenFn(void* hWnd, int* pt);
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate void* GetFocusFn();
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)] private delegate int SendMessageFn(void* hWnd, uint msg, uint wParam, int lParam);

		[DllImport("libvoshim.so")] private static extern void voshim_register(int index, IntPtr fn);

		private static readonly object gate = new object();
		/// <summary>The registered delegates, in voshim.c's order; kept here so that they are never collected.</summary>
		private static volatile Delegate[] callbacks;

		/// <summary>Registers the callbacks once (idempotent, thread-safe); must run before the first USER32/GDI32 DllImport call.</summary>
		public static void Register()
		{
			if (callbacks != null) return;
			lock (gate)
			{
				if (callbacks != null) return;
				var extent = new TextExtentFn(Gdi.GetTextExtentPoint32A);
				var d = new Delegate[]
				{
					new InflateRectFn(Gdi.InflateRect), new FillRectFn(Gdi.FillRect), extent, extent,
					new ExtTextOutFn(Gdi.ExtTextOutA), new DrawTextFn(Gdi.DrawTextA), new ClientToScreenFn(Gdi.ClientToScreen),
					new GetFocusFn(() => Functions.GetFocus()),
					new SendMessageFn((hWnd, msg, wParam, lParam) => Functions.SendMessage(hWnd, msg, wParam, lParam)),
				};
				for (int i = 0; i < d.Length; i++) voshim_register(i, Marshal.GetFunctionPointerForDelegate(d[i]));
				callbacks = d;
			}
		}
	}
}
