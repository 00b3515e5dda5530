// Stand-in for the VO GUI classes' small types (Point, Dimension, Selection, Range, events, HyperLabel,
// FieldSpec, Brush, Color, Bitmap, Icon, ResourceID), written from the calls that this project makes.
using System;
using System.Linq;
using XSharp;
using RT = XSharp.RT.Functions;

namespace VO
{
	public class Point
	{
		public int X { get; set; }
		public int Y { get; set; }
		public Point(int x, int y) { X = x; Y = y; }
		public Point(__Usual x, __Usual y) : this((int)x, (int)y) { }
	}

	public class Dimension
	{
		public int Width { get; set; }
		public int Height { get; set; }
		public Dimension(int width, int height) { Width = width; Height = height; }
		public Dimension(__Usual width, __Usual height) : this((int)width, (int)height) { }
	}

	public class Selection
	{
		public int Start { get; set; }
		public int Finish { get; set; }
		public Selection(long start, long finish) { Start = (int)start; Finish = (int)finish; }
	}

	public class Range
	{
		public int Min { get; set; }
		public int Max { get; set; }
		public Range(__Usual min, __Usual max) { Min = (int)min; Max = (int)max; }
	}

	public class Color
	{
		public readonly System.Drawing.Color oColor;
		public Color(int red, int green, int blue) { oColor = System.Drawing.Color.FromArgb(red, green, blue); }
	}

	public class Brush
	{
		public readonly Color oColor;
		public Brush(__Usual color) { oColor = __Usual.ToObject(color) as Color; }
	}

	public class ResourceID
	{
		public readonly string Name;
		public readonly int ID;
		/// <summary>
		/// The hInstance argument is ignored here, unlike VO, which looks the resource up in the
		/// module that the handle names; Open instead searches the embedded resources of every
		/// loaded non-dynamic assembly.
		/// </summary>
		public ResourceID(__Usual xID, IntPtr hInstance)
		{
			if (RT.IsString(xID)) Name = (string)xID; else ID = (int)xID;
		}

		// the library's images are embedded resources named like the resource (NAME.ico, NAME.bmp)
		internal System.IO.Stream Open(string cExtension)
		{
			string cWanted = "." + Name + cExtension;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies().Where(x => !x.IsDynamic))
			{
				string cRes = a.GetManifestResourceNames().FirstOrDefault(x => ("." + x).EndsWith(cWanted, StringComparison.OrdinalIgnoreCase));
				if (cRes != null) return a.GetManifestResourceStream(cRes);
			}
			return null;
		}
	}

	public class Bitmap
	{
		private const int LR_LOADFROMFILE = 0x10;
		internal System.Drawing.Image oImage;
		public Bitmap(ResourceID xResourceID, int kLoadOption)
		{
			if ((kLoadOption & LR_LOADFROMFILE) != 0)
			{
				if (System.IO.File.Exists(xResourceID.Name)) oImage = new System.Drawing.Bitmap(xResourceID.Name);
			}
			else
			{
				using (var s = xResourceID.Open(".bmp"))
					if (s != null) oImage = new System.Drawing.Bitmap(s);
			}
		}
		public Dimension Size => new Dimension(oImage?.Width ?? 0, oImage?.Height ?? 0);
	}

	public class Icon
	{
		internal System.Drawing.Image oImage;
		public Icon(ResourceID xResourceID)
		{
			using (var s = xResourceID.Open(".ico"))
				if (s != null) oImage = new System.Drawing.Icon(s).ToBitmap();
		}
		public Dimension Size => new Dimension(oImage?.Width ?? 0, oImage?.Height ?? 0);
		/// <summary>
		/// This stub returns a fixed pointer of 1 when an image loaded and null when none did,
		/// rather than a real Windows icon handle as VO does, so the result only tells whether an
		/// image loaded.
		/// </summary>
		public unsafe void* Handle() => oImage == null ? null : (void*)1;
	}

	public class HyperLabel
	{
		public __Symbol NameSym { get; }
		public string Caption { get; }
		public HyperLabel(__Symbol symName, string cCaption = null) { NameSym = symName; Caption = cCaption ?? symName; }
	}

	public class Event
	{
		public uint uMsg { get; }
		public uint wParam { get; }
		public long lParam { get; }
		public uint Message => uMsg;
		public Control Control { get; }
		public Event(uint msg, uint wparam, long lparam, Control oControl = null) { uMsg = msg; wParam = wparam; lParam = lparam; Control = oControl; }
	}

	public class FocusChangeEvent : Event
	{
		public bool GotFocus => uMsg == 0x0007;
		public FocusChangeEvent(Event e) : base(e.uMsg, e.wParam, e.lParam, e.Control) { }
	}

	public class MouseEvent : Event
	{
		private readonly int nHeight;
		public MouseEvent(Event e, int nClientHeight) : base(e.uMsg, e.wParam, e.lParam, e.Control) { nHeight = nClientHeight; }
		// VO counts from the bottom-left
		public Point Position => new Point((short)(lParam & 0xFFFF), nHeight - (short)(lParam >> 16 & 0xFFFF));
		public bool IsRightButton => uMsg >= 0x0204 && uMsg <= 0x0206;
	}

	public class SpinnerEvent : Event
	{
		public SpinnerEvent(Event e) : base(e.uMsg, e.wParam, e.lParam, e.Control) { }
	}

	public class FieldSpec
	{
		protected HyperLabel oHyperLabel;
		protected string cType;
		protected int nLength, nDecimals;
		protected string cPicture = "";

		public FieldSpec(HyperLabel oHL, string cValType, int nLen, int nDec)
		{
			oHyperLabel = oHL;
			cType = cValType;
			nLength = nLen;
			nDecimals = nDec;
		}

		public virtual __Usual Picture { get => cPicture; set => cPicture = (string)value; }
		public virtual string ValType => cType;
		public virtual int Length => nLength;
		public virtual int Decimals => nDecimals;

		public virtual __Usual Val(string cString) => RT.Unformat(cString, cPicture, cType);

		public virtual __Usual Transform(__Usual uValue)
		{
			if (cPicture != "") return RT.Transform(uValue, cPicture);
			if (cType == "N") return RT.Str(uValue, nLength, nDecimals);
			return RT.Transform(uValue, "");
		}
	}
}
