// Stand-in for the Win32 API (VOWin32APILibrary) over Windows Forms: messages to a control's Dispatch and
// default handling, focus, key state, timers, clipboard, locale, popup menus and the beep.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using XSharp;

namespace VOWin32APILibrary
{
	public static unsafe partial class Functions
	{
		public const uint WM_TIMER = 0x0113;
		private const int WM_KEYDOWN = 0x0100, WM_KEYUP = 0x0101, WM_COMMAND = 0x0111;
		private static readonly byte[] aKeyState = new byte[256];
		private static readonly Dictionary<(IntPtr, uint), Timer> aTimers = new Dictionary<(IntPtr, uint), Timer>();
		private static readonly Dictionary<IntPtr, ContextMenuStrip> aMenus = new Dictionary<IntPtr, ContextMenuStrip>();
		private static IntPtr pClipboard;
		private static int nMenus;

		public static void Init1() => NativeShim.Register();
		public static void Exit() { }

		#region messages
		// the key state follows the key messages that the windows get, as Win32's does
		internal static void __TrackKeys(ref Message m)
		{
			int vk = (int)(long)m.WParam & 0xFF;
			if (m.Msg == WM_KEYDOWN)
			{
				if ((aKeyState[vk] & 0x80) == 0) aKeyState[vk] ^= 1;
				aKeyState[vk] |= 0x80;
			}
			else if (m.Msg == WM_KEYUP)
				aKeyState[vk] &= 0x7F;
		}

		internal static int __Send(System.Windows.Forms.Control oTarget, int uMsg, uint wParam, long lParam) => __Send(oTarget, uMsg, (IntPtr)wParam, (IntPtr)lParam);

		internal static int __Send(System.Windows.Forms.Control oTarget, int uMsg, IntPtr wParam, IntPtr lParam)
		{
			var m = Message.Create(oTarget.Handle, uMsg, wParam, lParam);
			if (oTarget is VO.ISurface s)
				s.Deliver(ref m);
			else
				typeof(System.Windows.Forms.Control).GetMethod("WndProc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(oTarget, new object[] { m });
			return (int)(long)m.Result;
		}

		public static int SendMessage(void* hWnd, uint uMsg, uint wParam, int lParam) => SendMessage(hWnd, uMsg, (IntPtr)wParam, (IntPtr)lParam);

		// WPARAM and LPARAM hold a pointer on 64 bits
		public static int SendMessage(void* hWnd, uint uMsg, IntPtr wParam, IntPtr lParam)
		{
			var oTarget = System.Windows.Forms.Control.FromHandle((IntPtr)hWnd);
			return oTarget == null ? 0 : __Send(oTarget, (int)uMsg, wParam, lParam);
		}

		public static bool PostMessage(void* hWnd, uint uMsg, uint wParam, int lParam)
		{
			var oTarget = System.Windows.Forms.Control.FromHandle((IntPtr)hWnd);
			if (oTarget == null || !oTarget.IsHandleCreated) return false;
			oTarget.BeginInvoke((Action)(() => { if (!oTarget.IsDisposed) __Send(oTarget, (int)uMsg, wParam, lParam); }));
			return true;
		}
		#endregion

		#region windows and focus
		private static IntPtr hFocus;

		public static void* SetFocus(void* hWnd)
		{
			void* hOld = GetFocus();
			var oTarget = System.Windows.Forms.Control.FromHandle((IntPtr)hWnd);
			if (oTarget != null)
			{
				oTarget.Focus();
				hFocus = (IntPtr)hWnd;
				if (System.Windows.Forms.Control.FromHandle((IntPtr)hOld) is System.Windows.Forms.Control oOld && hOld != hWnd && oOld.Focused == false && oTarget.Focused == false)
				{
					// no window manager gives the focus: tell both controls as Win32 does
					__Send(oOld, 0x0008, (uint)(IntPtr)hWnd, 0);
					__Send(oTarget, 0x0007, (uint)(IntPtr)hOld, 0);
				}
			}
			return hOld;
		}

		// the control that has the keyboard focus, whether or not its form is active
		public static void* GetFocus()
		{
			foreach (Form f in Application.OpenForms)
				if (__Focused(f) is System.Windows.Forms.Control c) return (void*)c.Handle;
			var oLast = System.Windows.Forms.Control.FromHandle(hFocus);
			return oLast != null && !oLast.IsDisposed ? (void*)hFocus : null;
		}

		private static System.Windows.Forms.Control __Focused(System.Windows.Forms.Control oParent)
		{
			if (oParent.Focused) return oParent;
			foreach (System.Windows.Forms.Control c in oParent.Controls)
				if (__Focused(c) is System.Windows.Forms.Control oFound) return oFound;
			return null;
		}

		public static void* GetParent(void* hWnd) => (void*)(System.Windows.Forms.Control.FromHandle((IntPtr)hWnd)?.Parent?.Handle ?? IntPtr.Zero);

		public static void* GetNextDlgTabItem(void* hDlg, void* hCtl, bool bPrevious)
		{
			var oDlg = System.Windows.Forms.Control.FromHandle((IntPtr)hDlg);
			var oCtl = System.Windows.Forms.Control.FromHandle((IntPtr)hCtl);
			if (oDlg == null) return hCtl;
			System.Windows.Forms.Control c = oCtl, oFirst = null;
			while (true)
			{
				c = oDlg.GetNextControl(c, !bPrevious) ?? oDlg.GetNextControl(null, !bPrevious);
				if (c == null || c == oFirst || c == oCtl) return hCtl;
				oFirst = oFirst ?? c;
				if (c.Parent == oDlg && c.TabStop && c.Enabled && c.Visible && c.CanSelect) return (void*)c.Handle;
			}
		}

		public static bool IsWindowEnabled(void* hWnd) => System.Windows.Forms.Control.FromHandle((IntPtr)hWnd)?.Enabled ?? false;

		public static bool SetWindowPos(void* hWnd, void* hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags)
		{
			var c = System.Windows.Forms.Control.FromHandle((IntPtr)hWnd);
			if (c == null) return false;
			// Only the flags 1 (SWP_NOSIZE) and 2 (SWP_NOMOVE) are read, and hWndInsertAfter is
			// ignored, so the z-order never changes here, unlike Win32.
			if ((uFlags & 2) == 0) c.Location = new System.Drawing.Point(x, y);
			if ((uFlags & 1) == 0) c.Size = new System.Drawing.Size(cx, cy);
			return true;
		}
		#endregion

		#region keyboard and beep
		public static short GetKeyState(int nVirtKey)
		{
			var k = Control.ModifierKeys;
			bool lDown = (aKeyState[nVirtKey & 0xFF] & 0x80) != 0 || nVirtKey == 16 && (k & Keys.Shift) != 0 || nVirtKey == 17 && (k & Keys.Control) != 0 || nVirtKey == 18 && (k & Keys.Alt) != 0;
			return (short)((lDown ? 0x8000 : 0) | aKeyState[nVirtKey & 0xFF] & 1);
		}

		public static bool GetKeyboardState(byte* pKeyState)
		{
			for (int i = 0; i < 256; i++)
				pKeyState[i] = (byte)(GetKeyState(i) >> 8 & 0x80 | aKeyState[i] & 1);
			return true;
		}

		public static bool MessageBeep(uint uType)
		{
			// The sound type is ignored and the console beep plays, unlike Win32, which plays the
			// sound set for uType.
			Console.Beep();
			return true;
		}
		#endregion

		#region timers
		public static uint SetTimer(void* hWnd, uint nIDEvent, uint uElapse, void* lpTimerFunc)
		{
			KillTimer(hWnd, nIDEvent);
			var oTarget = System.Windows.Forms.Control.FromHandle((IntPtr)hWnd);
			if (oTarget == null) return 0;
			// lpTimerFunc is ignored and each tick sends WM_TIMER to the window, whereas Win32
			// calls the timer procedure when one is given.
			var t = new Timer { Interval = (int)Math.Max(uElapse, 1) };
			t.Tick += (s, e) => { if (!oTarget.IsDisposed) __Send(oTarget, (int)WM_TIMER, nIDEvent, 0); };
			aTimers[((IntPtr)hWnd, nIDEvent)] = t;
			t.Start();
			return nIDEvent;
		}

		public static bool KillTimer(void* hWnd, uint uIDEvent)
		{
			if (!aTimers.TryGetValue(((IntPtr)hWnd, uIDEvent), out var t)) return false;
			t.Dispose();
			aTimers.Remove(((IntPtr)hWnd, uIDEvent));
			return true;
		}
		#endregion

		#region clipboard
		public static bool IsClipboardFormatAvailable(uint uFormat) => uFormat == 1 && Clipboard.ContainsText();
		/// <summary>
		/// This always succeeds, unlike Win32, where it fails while another window has the
		/// clipboard open.
		/// </summary>
		public static bool OpenClipboard(void* hWndNewOwner) => true;

		public static void* GetClipboardData(uint uFormat)
		{
			if (pClipboard != IntPtr.Zero) Marshal.FreeHGlobal(pClipboard);
			pClipboard = uFormat == 1 && Clipboard.ContainsText() ? Marshal.StringToHGlobalAnsi(Clipboard.GetText()) : IntPtr.Zero;
			return (void*)pClipboard;
		}

		public static void* GlobalLock(void* hMem) => hMem;
		public static bool GlobalUnlock(void* hMem) => true;

		public static bool CloseClipboard()
		{
			if (pClipboard != IntPtr.Zero) Marshal.FreeHGlobal(pClipboard);
			pClipboard = IntPtr.Zero;
			return true;
		}
		#endregion

		#region locale
		public static int GetLocaleInfo(uint Locale, uint LCType, __Psz lpLCData, int cchData)
		{
			var nf = CultureInfo.CurrentCulture.NumberFormat;
			string c = LCType == 20 ? nf.CurrencySymbol : LCType == 27 ? nf.CurrencyPositivePattern.ToString() : null;
			if (c == null) return 0;
			byte[] aBytes = System.Text.Encoding.Default.GetBytes(c + "\0");
			// With cchData 0 this gives 0, unlike Win32, which returns the size the data needs.
			if (aBytes.Length > cchData) return 0;
			Marshal.Copy(aBytes, 0, lpLCData, aBytes.Length);
			return c.Length + 1;
		}
		#endregion

		#region menus
		public static void* CreatePopupMenu()
		{
			var h = (IntPtr)(0x4D00000 + ++nMenus);
			aMenus[h] = new ContextMenuStrip();
			return (void*)h;
		}

		public static bool AppendMenu(void* hMenu, uint uFlags, uint uIDNewItem, __Usual lpNewItem)
		{
			if (!aMenus.TryGetValue((IntPtr)hMenu, out var oMenu)) return false;
			oMenu.Items.Add(new ToolStripMenuItem((string)lpNewItem) { Tag = uIDNewItem });
			return true;
		}

		// shows the menu as the window's context menu; the chosen item sends WM_COMMAND with its id to the window
		public static bool TrackPopupMenuEx(void* hMenu, uint uFlags, int x, int y, void* hWnd, VO._winTPMPARAMS* lptpm)
		{
			var oTarget = System.Windows.Forms.Control.FromHandle((IntPtr)hWnd);
			if (!aMenus.TryGetValue((IntPtr)hMenu, out var oMenu) || oTarget == null) return false;
			aMenus.Remove((IntPtr)hMenu);
			foreach (ToolStripItem oItem in oMenu.Items)
				oItem.Click += (s, e) => PostMessage(hWnd, WM_COMMAND, (uint)((ToolStripItem)s).Tag, 0);
			oMenu.Closed += (s, e) =>
			{
				if (oTarget.ContextMenuStrip == oMenu) oTarget.ContextMenuStrip = null;
				oMenu.BeginInvoke((Action)oMenu.Dispose);
			};
			oTarget.ContextMenuStrip = oMenu;
			// the menu takes the mouse while it is up, as Win32's does
			oTarget.Capture = false;
			// The menu shows and the call returns at once, whatever uFlags holds, whereas Win32
			// tracks the menu until it closes.
			oMenu.Show(oTarget, oTarget.PointToClient(new System.Drawing.Point(x, y)));
			return true;
		}

		public static bool DestroyMenu(void* hMenu)
		{
			if (aMenus.TryGetValue((IntPtr)hMenu, out var oMenu)) oMenu.Dispose();
			return aMenus.Remove((IntPtr)hMenu);
		}
		#endregion
	}
}
