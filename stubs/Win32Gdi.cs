// Stand-in for the Win32 GDI API (VOWin32APILibrary) drawing over System.Drawing: device contexts, pens, brushes, fonts,
// bitmaps and text. A window is a Windows Forms control (HWND = Control.Handle); GDI handles are handed out here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VO
{
	[StructLayout(LayoutKind.Sequential)] public struct _winRECT { public int left, top, right, bottom; }
	[StructLayout(LayoutKind.Sequential)] public struct _winPOINT { public int x, y; }
	[StructLayout(LayoutKind.Sequential)] public unsafe struct _winPAINTSTRUCT { public void* hdc; public int fErase; public _winRECT rcPaint; }
	[StructLayout(LayoutKind.Sequential)] public struct _winTPMPARAMS { public uint cbSize; public _winRECT rcExclude; }
	[StructLayout(LayoutKind.Sequential)] public unsafe struct _winNMHDR { public void* hwndFrom; public uint idFrom; public int code; }
	[StructLayout(LayoutKind.Sequential)] public struct _winNM_UPDOWN { public _winNMHDR hdr; public int iPos; public int iDelta; }
}

namespace VOWin32APILibrary
{
	public static unsafe partial class Functions
	{
		public static void* GetDC(void* hWnd) => Gdi.WindowDC(hWnd);
		public static int ReleaseDC(void* hWnd, void* hDC) => Gdi.FreeDC(hDC) ? 1 : 0;
		public static void* BeginPaint(void* hWnd, VO._winPAINTSTRUCT* ps)
		{
			void* hDC = Gdi.WindowDC(hWnd);
			if (ps != null) { ps->hdc = hDC; ps->fErase = 0; GetClientRect(hWnd, &ps->rcPaint); }
			return hDC;
		}
		public static bool EndPaint(void* hWnd, VO._winPAINTSTRUCT* ps) => ps != null && Gdi.FreeDC(ps->hdc);
		public static void* CreateCompatibleDC(void* hDC) => (void*)Gdi.NewDC(Graphics.FromImage(Gdi.Stock(Gdi.DEFAULT_BITMAP).Bitmap), true, true);
		public static bool DeleteDC(void* hDC) => Gdi.FreeDC(hDC);

		public static void* GetStockObject(int i) => (void*)Gdi.StockHandle(i);
		public static void* CreatePen(int iStyle, int cWidth, uint color) => (void*)Gdi.Add(new Gdi.Obj { Kind = Gdi.PEN, Color = Gdi.Rgb(color) });
		public static void* CreateSolidBrush(uint color) => (void*)Gdi.Add(new Gdi.Obj { Kind = Gdi.BRUSH, Color = Gdi.Rgb(color) });
		public static void* CreateFont(int cHeight, int cWidth, int cEscapement, int cOrientation, int cWeight, uint bItalic, uint bUnderline, uint bStrikeOut,
			uint iCharSet, uint iOutPrecision, uint iClipPrecision, uint iQuality, uint iPitchAndFamily, XSharp.__Psz pszFaceName)
		{
			IntPtr face = pszFaceName;
			string name = face == IntPtr.Zero ? null : Marshal.PtrToStringAnsi(face);
			var style = (cWeight >= 600 ? FontStyle.Bold : 0) | (bItalic != 0 ? FontStyle.Italic : 0) | (bUnderline != 0 ? FontStyle.Underline : 0) | (bStrikeOut != 0 ? FontStyle.Strikeout : 0);
			var font = Gdi.NewFont(name, cHeight < 0 ? -cHeight : cHeight == 0 ? 11 : cHeight, style);
			if (cHeight > 0)	// a positive height is the cell height, not the character (em) height
			{
				var ff = font.FontFamily;
				float em = cHeight * ff.GetEmHeight(style) / (float)(ff.GetCellAscent(style) + ff.GetCellDescent(style));
				font.Dispose();
				font = Gdi.NewFont(name, em, style);
			}
			return (void*)Gdi.Add(new Gdi.Obj { Kind = Gdi.FONT, Font = font });
		}
		/// <summary>Missing bitmaps are blank placeholders: the resources are not shipped, so every bitmap is a blank button face.</summary>
		public static void* LoadBitmap(void* hInstance, XSharp.__Psz lpBitmapName)
		{
			var bmp = new Bitmap(32, 32);
			using (var g = Graphics.FromImage(bmp)) g.Clear(SystemColors.Control);
			return (void*)Gdi.Add(new Gdi.Obj { Kind = Gdi.BITMAP, Bitmap = bmp });
		}
		public static bool DeleteObject(void* hObject) => Gdi.Delete(hObject);

		public static void* SelectObject(void* hDC, void* hObject)
		{
			var dc = Gdi.Dc(hDC);
			var o = Gdi.Get(hObject) as Gdi.Obj;
			if (dc == null || o == null) return null;
			if (o.Kind == Gdi.BITMAP)
			{
				if (!dc.Memory) return null;
				dc.G.Dispose();
				dc.G = Graphics.FromImage(o.Bitmap);
			}
			IntPtr prev = dc.SelH[o.Kind];
			dc.Sel[o.Kind] = o;
			dc.SelH[o.Kind] = (IntPtr)hObject;
			return (void*)prev;
		}

		public static bool MoveToEx(void* hDC, int x, int y, VO._winPOINT* lppt)
		{
			var dc = Gdi.Dc(hDC);
			if (dc == null) return false;
			if (lppt != null) { lppt->x = dc.X; lppt->y = dc.Y; }
			dc.X = x; dc.Y = y;
			return true;
		}
		/// <summary>Draws from the current position up to, not including, (x, y) with the selected pen.</summary>
		public static bool LineTo(void* hDC, int x, int y)
		{
			var dc = Gdi.Dc(hDC);
			if (dc == null) return false;
			var pen = dc.Sel[Gdi.PEN];
			if (!pen.Null)
			{
				int dx = x - dc.X, dy = y - dc.Y;
				using (var b = new SolidBrush(pen.Color))
				{
					if (dy == 0) dc.G.FillRectangle(b, dx > 0 ? dc.X : x + 1, y, Math.Abs(dx), 1);
					else if (dx == 0) dc.G.FillRectangle(b, x, dy > 0 ? dc.Y : y + 1, 1, Math.Abs(dy));
					else using (var p = new Pen(b)) dc.G.DrawLine(p, dc.X, dc.Y, x, y);
				}
			}
			dc.X = x; dc.Y = y;
			return true;
		}
		public static bool Polygon(void* hDC, VO._winPOINT* apt, int cpt)
		{
			var dc = Gdi.Dc(hDC);
			if (dc == null || apt == null || cpt < 2) return false;
			var pts = new Point[cpt];
			for (int i = 0; i < cpt; i++) pts[i] = new Point(apt[i].x, apt[i].y);
			Gdi.Obj brush = dc.Sel[Gdi.BRUSH], pen = dc.Sel[Gdi.PEN];
			if (!brush.Null) using (var b = new SolidBrush(brush.Color)) dc.G.FillPolygon(b, pts, dc.FillMode == 2 ? FillMode.Winding : FillMode.Alternate);
			if (!pen.Null) using (var p = new Pen(pen.Color)) dc.G.DrawPolygon(p, pts);
			return true;
		}
		public static int SetPolyFillMode(void* hDC, int mode)
		{
			var dc = Gdi.Dc(hDC);
			if (dc == null) return 0;
			int prev = dc.FillMode;
			dc.FillMode = mode;
			return prev;
		}
		public static uint SetTextColor(void* hDC, uint color)
		{
			var dc = Gdi.Dc(hDC);
			if (dc == null) return 0xFFFFFFFF;
			uint prev = dc.Text;
			dc.Text = color;
			return prev;
		}
		public static uint SetBkColor(void* hDC, uint color)
		{
			var dc = Gdi.Dc(hDC);
			if (dc == null) return 0xFFFFFFFF;
			uint prev = dc.Bk;
			dc.Bk = color;
			return prev;
		}
		/// <summary>TRANSPARENT 1, OPAQUE 2; returns the previous mode (as a pointer-sized value: callers keep it in a PTR and pass it back).</summary>
		public static void* SetBkMode(void* hDC, int mode)
		{
			var dc = Gdi.Dc(hDC);
			if (dc == null) return null;
			int prev = dc.BkMode;
			dc.BkMode = mode;
			return (void*)prev;
		}
		public static void* SetBkMode(void* hDC, void* mode) => SetBkMode(hDC, (int)(long)mode);

		private static readonly KnownColor[] sysColors =
		{
			KnownColor.ScrollBar, KnownColor.Desktop, KnownColor.ActiveCaption, KnownColor.InactiveCaption, KnownColor.Menu, KnownColor.Window,
			KnownColor.WindowFrame, KnownColor.MenuText, KnownColor.WindowText, KnownColor.ActiveCaptionText, KnownColor.ActiveBorder,
			KnownColor.InactiveBorder, KnownColor.AppWorkspace, KnownColor.Highlight, KnownColor.HighlightText, KnownColor.Control,
			KnownColor.ControlDark, KnownColor.GrayText, KnownColor.ControlText, KnownColor.InactiveCaptionText, KnownColor.ControlLightLight,
			KnownColor.ControlDarkDark, KnownColor.ControlLight, KnownColor.InfoText, KnownColor.Info, 0, KnownColor.HotTrack,
			KnownColor.GradientActiveCaption, KnownColor.GradientInactiveCaption, KnownColor.MenuHighlight, KnownColor.MenuBar,
		};
		/// <summary>COLOR_* index (COLOR_ACTIVECAPTION 2, COLOR_WINDOWTEXT 8, COLOR_CAPTIONTEXT 9, COLOR_BTNFACE 15 ...) to the system colour as a COLORREF.</summary>
		public static uint GetSysColor(int nIndex) =>
			nIndex < 0 || nIndex >= sysColors.Length || sysColors[nIndex] == 0 ? 0u : Gdi.ColorRef(Color.FromKnownColor(sysColors[nIndex]));
		/// <summary>LOGPIXELSX 88 and LOGPIXELSY 90 are 96.</summary>
		public static int GetDeviceCaps(void* hDC, int index) => index == 88 || index == 90 ? 96 : 0;

		public static bool InvalidateRect(void* hWnd, VO._winRECT* lpRect, bool bErase)
		{
			var c = Control.FromHandle((IntPtr)hWnd);
			if (c == null) return false;
			if (lpRect == null) c.Invalidate();
			else c.Invalidate(Rectangle.FromLTRB(lpRect->left, lpRect->top, lpRect->right, lpRect->bottom));
			return true;
		}
		/// <summary>Windows Forms validates the control when its OnPaint (where the callers validate) returns: nothing is left to do.</summary>
		public static bool ValidateRect(void* hWnd, VO._winRECT* lpRect) => Control.FromHandle((IntPtr)hWnd) != null;
		public static bool GetClientRect(void* hWnd, VO._winRECT* lpRect)
		{
			var c = Control.FromHandle((IntPtr)hWnd);
			if (c == null || lpRect == null) return false;
			var r = c.ClientRectangle;
			lpRect->left = 0; lpRect->top = 0; lpRect->right = r.Width; lpRect->bottom = r.Height;
			return true;
		}
		/// <summary>Copies (SRCCOPY) from the bitmap selected into hdcSrc.</summary>
		public static bool BitBlt(void* hdc, int x, int y, int cx, int cy, void* hdcSrc, int x1, int y1, uint rop)
		{
			var dst = Gdi.Dc(hdc);
			var bmp = Gdi.Dc(hdcSrc)?.Sel[Gdi.BITMAP]?.Bitmap;
			if (dst == null || bmp == null || rop != 0x00CC0020) return false;
			var src = Rectangle.Intersect(new Rectangle(x1, y1, cx, cy), new Rectangle(Point.Empty, bmp.Size));
			if (src.Width > 0 && src.Height > 0)
				dst.G.DrawImage(bmp, new Rectangle(x + src.X - x1, y + src.Y - y1, src.Width, src.Height), src, GraphicsUnit.Pixel);
			return true;
		}
	}

	/// <summary>The GDI objects behind the handles, and the painting contract with the VO controls.</summary>
	public static unsafe class Gdi
	{
		/// <summary>While it is open, BeginPaint and GetDC for hWnd draw on g (the control's OnPaint graphics); DCs left open are freed with it.</summary>
		public static IDisposable PaintScope(IntPtr hWnd, Graphics g)
		{
			NativeShim.Register();
			return top = new Scope { HWnd = hWnd, G = g, Outer = top };
		}

		private sealed class Scope : IDisposable
		{
			public IntPtr HWnd; public Graphics G; public Scope Outer;
			public readonly List<IntPtr> Dcs = new List<IntPtr>();
			public void Dispose()
			{
				foreach (var h in Dcs) FreeDC((void*)h);
				Dcs.Clear();
				if (top == this) top = Outer;
				else for (var s = top; s != null; s = s.Outer) if (s.Outer == this) { s.Outer = Outer; break; }
			}
		}
		[ThreadStatic] private static Scope top;

		internal const int PEN = 1, BRUSH = 2, FONT = 3, BITMAP = 4, DEFAULT_BITMAP = -1;
		internal sealed class Obj { public int Kind; public Color Color; public bool Null, Stock; public Font Font; public Bitmap Bitmap; }
		/// <summary>A device context: its Graphics and the GDI state selected into it (Win32's defaults).</summary>
		internal sealed class DC
		{
			public Graphics G; public bool Owned, Memory;
			public readonly Obj[] Sel = new Obj[5];
			public readonly IntPtr[] SelH = new IntPtr[5];
			public uint Text = 0x000000, Bk = 0xFFFFFF;
			public int BkMode = 2, FillMode = 1, X, Y;
		}

		private static readonly object gate = new object();
		private static readonly Dictionary<IntPtr, object> handles = new Dictionary<IntPtr, object>();
		private static readonly Dictionary<int, IntPtr> stock = new Dictionary<int, IntPtr>();
		private static long next = 0x10000;

		internal static IntPtr Add(object o)
		{
			lock (gate) { var h = new IntPtr(next += 8); handles[h] = o; return h; }
		}
		internal static object Get(void* h)
		{
			lock (gate) return h != null && handles.TryGetValue((IntPtr)h, out var o) ? o : null;
		}
		internal static DC Dc(void* h) => Get(h) as DC;

		internal static Color Rgb(uint c) => Color.FromArgb((int)(c & 0xFF), (int)(c >> 8 & 0xFF), (int)(c >> 16 & 0xFF));
		internal static uint ColorRef(Color c) => (uint)(c.R | c.G << 8 | c.B << 16);
		internal static Font NewFont(string face, float emPixels, FontStyle style) =>
			new Font(string.IsNullOrEmpty(face) ? SystemFonts.DefaultFont.FontFamily.Name : face, Math.Max(emPixels, 1f), style, GraphicsUnit.Pixel);

		/// <summary>Stock objects (WHITE_BRUSH 0 .. NULL_BRUSH 5, WHITE_PEN 6, BLACK_PEN 7, NULL_PEN 8, ANSI_VAR_FONT 12, SYSTEM_FONT 13,
		/// DEFAULT_GUI_FONT 17, and the 1x1 bitmap of a new memory DC): made once, never freed.</summary>
		internal static IntPtr StockHandle(int i)
		{
			lock (gate)
			{
				if (stock.TryGetValue(i, out var h)) return h;
				Obj o;
				switch (i)
				{
					case 0: case 1: case 2: case 3: case 4: o = new Obj { Kind = BRUSH, Color = Rgb(new uint[] { 0xFFFFFF, 0xC0C0C0, 0x808080, 0x404040, 0 }[i]) }; break;
					case 5: o = new Obj { Kind = BRUSH, Null = true }; break;
					case 6: case 7: o = new Obj { Kind = PEN, Color = i == 6 ? Color.White : Color.Black }; break;
					case 8: o = new Obj { Kind = PEN, Null = true }; break;
					case 12: case 17: o = new Obj { Kind = FONT, Font = NewFont(null, 11, FontStyle.Regular) }; break;
					case 13: o = new Obj { Kind = FONT, Font = NewFont(null, 13, FontStyle.Bold) }; break;
					case DEFAULT_BITMAP: o = new Obj { Kind = BITMAP, Bitmap = new Bitmap(1, 1) }; break;
					default: return IntPtr.Zero;
				}
				o.Stock = true;
				return stock[i] = Add(o);
			}
		}
		internal static Obj Stock(int i) => (Obj)Get((void*)StockHandle(i));

		internal static IntPtr NewDC(Graphics g, bool owned, bool memory)
		{
			var dc = new DC { G = g, Owned = owned, Memory = memory };
			foreach (int i in memory ? new[] { 7, 0, 13, DEFAULT_BITMAP } : new[] { 7, 0, 13 })
			{
				var o = Stock(i);
				dc.Sel[o.Kind] = o;
				dc.SelH[o.Kind] = StockHandle(i);
			}
			return Add(dc);
		}
		/// <summary>A DC on the graphics of the innermost paint scope for hWnd, else on the control's CreateGraphics().</summary>
		internal static void* WindowDC(void* hWnd)
		{
			NativeShim.Register();
			for (var s = top; s != null; s = s.Outer)
				if (s.HWnd == (IntPtr)hWnd)
				{
					var h = NewDC(s.G, false, false);
					s.Dcs.Add(h);
					return (void*)h;
				}
			var c = Control.FromHandle((IntPtr)hWnd);
			return c == null ? null : (void*)NewDC(c.CreateGraphics(), true, false);
		}
		internal static bool FreeDC(void* h)
		{
			DC dc;
			lock (gate)
			{
				dc = Get(h) as DC;
				if (dc == null) return false;
				handles.Remove((IntPtr)h);
			}
			if (dc.Owned) dc.G.Dispose();
			return true;
		}
		internal static bool Delete(void* h)
		{
			lock (gate)
			{
				var o = Get(h) as Obj;
				if (o == null) return false;
				if (o.Stock) return true;
				handles.Remove((IntPtr)h);
				foreach (var v in handles.Values)
					if (v is DC d && d.Sel[o.Kind] == o) return true;	// still selected somewhere: leave it alive
				o.Font?.Dispose();
				o.Bitmap?.Dispose();
				return true;
			}
		}

		// The USER32/GDI32 text functions that the project calls through its own DllImports (routed here by NativeShim).
		// Rectangles are int[4] (left, top, right, bottom), points and sizes int[2]; strings ANSI with a count (-1: up to the NUL).

		private static string Ansi(IntPtr s, int n)
		{
			if (s == IntPtr.Zero) return "";
			if (n < 0) return Marshal.PtrToStringAnsi(s) ?? "";
			byte* p = (byte*)s;
			int len = 0;
			while (len < n && p[len] != 0) len++;
			return Marshal.PtrToStringAnsi(s, len) ?? "";
		}
		/// <summary>A StringFormat for DrawText's DT_* flags (DT_CENTER 1, DT_RIGHT 2, DT_VCENTER 4, DT_BOTTOM 8, DT_WORDBREAK 0x10,
		/// DT_SINGLELINE 0x20, DT_NOCLIP 0x100, DT_NOPREFIX 0x800), GDI's spacing (no padding).</summary>
		private static StringFormat Format(uint dt)
		{
			var f = new StringFormat(StringFormat.GenericTypographic);
			f.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces
				| ((dt & 0x10) == 0 || (dt & 0x20) != 0 ? StringFormatFlags.NoWrap : 0) | ((dt & 0x100) != 0 ? StringFormatFlags.NoClip : 0);
			f.Alignment = (dt & 1) != 0 ? StringAlignment.Center : (dt & 2) != 0 ? StringAlignment.Far : StringAlignment.Near;
			f.LineAlignment = (dt & 0x20) == 0 ? StringAlignment.Near : (dt & 4) != 0 ? StringAlignment.Center : (dt & 8) != 0 ? StringAlignment.Far : StringAlignment.Near;
			f.HotkeyPrefix = (dt & 0x800) != 0 ? HotkeyPrefix.None : HotkeyPrefix.Show;
			return f;
		}
		private const uint TEXTOUT = 0x920;	// ExtTextOut: one line, no prefix, no clipping of its own
		private static void Fill(Graphics g, uint color, RectangleF r)
		{
			using (var b = new SolidBrush(Rgb(color))) g.FillRectangle(b, r);
		}

		internal static int InflateRect(int* rc, int dx, int dy)
		{
			if (rc == null) return 0;
			rc[0] -= dx; rc[1] -= dy; rc[2] += dx; rc[3] += dy;
			return 1;
		}
		internal static int FillRect(void* hdc, int* rc, void* hbr)
		{
			var dc = Dc(hdc);
			var o = Get(hbr) as Obj;
			if (dc == null || rc == null || o == null || o.Kind != BRUSH) return 0;
			if (!o.Null && rc[2] > rc[0] && rc[3] > rc[1]) Fill(dc.G, ColorRef(o.Color), Rectangle.FromLTRB(rc[0], rc[1], rc[2], rc[3]));
			return 1;
		}
		/// <summary>GetTextExtentPointA and GetTextExtentPoint32A: width and height of the string in the DC's font.</summary>
		internal static int GetTextExtentPoint32A(void* hdc, IntPtr s, int n, int* size)
		{
			var dc = Dc(hdc);
			if (dc == null || size == null) return 0;
			var font = dc.Sel[FONT].Font;
			using (var f = Format(TEXTOUT)) size[0] = (int)Math.Ceiling(dc.G.MeasureString(Ansi(s, n), font, PointF.Empty, f).Width);
			size[1] = (int)Math.Ceiling(font.GetHeight(dc.G));
			return 1;
		}
		/// <summary>Text at (x, y) (top left) in the DC's font and text colour; ETO_OPAQUE 2 fills rc with the bk colour, ETO_CLIPPED 4 clips
		/// to rc; lpDx, when given, spaces the characters; an OPAQUE bk mode fills behind the text.</summary>
		internal static int ExtTextOutA(void* hdc, int x, int y, uint options, int* rc, IntPtr s, uint n, int* lpDx)
		{
			var dc = Dc(hdc);
			if (dc == null) return 0;
			string t = Ansi(s, (int)n);
			var font = dc.Sel[FONT].Font;
			var g = dc.G;
			var state = g.Save();
			try
			{
				var r = rc == null ? Rectangle.Empty : Rectangle.FromLTRB(rc[0], rc[1], rc[2], rc[3]);
				if (rc != null && (options & 4) != 0) g.IntersectClip(r);
				if (rc != null && (options & 2) != 0) Fill(g, dc.Bk, r);
				using (var f = Format(TEXTOUT))
				using (var b = new SolidBrush(Rgb(dc.Text)))
				{
					if (dc.BkMode == 2) Fill(g, dc.Bk, new RectangleF(new PointF(x, y), g.MeasureString(t, font, PointF.Empty, f)));
					if (lpDx == null) g.DrawString(t, font, b, x, y, f);
					else for (int i = 0, dx = 0; i < t.Length; dx += lpDx[i++]) g.DrawString(t[i].ToString(), font, b, x + dx, y, f);
				}
			}
			finally { g.Restore(state); }
			return 1;
		}
		/// <summary>Text formatted in rc by the DT_* flags (see Format); returns the height of the text.</summary>
		internal static int DrawTextA(void* hdc, IntPtr s, int n, int* rc, uint format)
		{
			var dc = Dc(hdc);
			if (dc == null || rc == null) return 0;
			string t = Ansi(s, n);
			if ((format & 0x20) != 0) t = t.Replace('\r', ' ').Replace('\n', ' ');
			var font = dc.Sel[FONT].Font;
			var r = Rectangle.FromLTRB(rc[0], rc[1], rc[2], rc[3]);
			var g = dc.G;
			var state = g.Save();
			try
			{
				if ((format & 0x100) == 0) g.IntersectClip(r);
				using (var f = Format(format))
				using (var b = new SolidBrush(Rgb(dc.Text)))
				{
					var size = g.MeasureString(t, font, new SizeF((format & 0x30) == 0x10 ? r.Width : 100000f, 100000f), f);
					if (dc.BkMode == 2)
					{
						float x = f.Alignment == StringAlignment.Center ? r.X + (r.Width - size.Width) / 2 : f.Alignment == StringAlignment.Far ? r.Right - size.Width : r.X;
						float y = f.LineAlignment == StringAlignment.Center ? r.Y + (r.Height - size.Height) / 2 : f.LineAlignment == StringAlignment.Far ? r.Bottom - size.Height : r.Y;
						Fill(g, dc.Bk, new RectangleF(new PointF(x, y), size));
					}
					g.DrawString(t, font, b, r, f);
					return (int)Math.Ceiling(size.Height);
				}
			}
			finally { g.Restore(state); }
		}
		internal static int ClientToScreen(void* hWnd, int* pt)
		{
			var c = Control.FromHandle((IntPtr)hWnd);
			if (c == null || pt == null) return 0;
			var p = c.PointToScreen(new Point(pt[0], pt[1]));
			pt[0] = p.X; pt[1] = p.Y;
			return 1;
		}
	}
}
