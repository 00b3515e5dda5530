// Stand-in for the VO GUI classes' controls (EventContext, Control, TextControl, Edit, SingleLineEdit,
// __FormattedString, Button, PushButton, FixedText, CustomControl, ScrollBar, Spinner, VerticalSpinner),
// each on a real Windows Forms control. Every message reaches Dispatch first; a non-zero return stops
// the default handling. Positions count from the bottom-left of the owner's surface, as in VO.
using System;
using System.Linq;
using System.Windows.Forms;
using XSharp;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Win32 = VOWin32APILibrary.Functions;

namespace VO
{
	internal interface ISurface
	{
		EventContext VOObject { get; }
		void Deliver(ref Message m);
	}

	public abstract class EventContext : VObject
	{
		internal const int WM_SETFOCUS = 0x0007, WM_KILLFOCUS = 0x0008, WM_PAINT = 0x000F, WM_CLOSE = 0x0010, WM_KEYDOWN = 0x0100, WM_KEYUP = 0x0101,
			WM_MOUSEMOVE = 0x0200, WM_LBUTTONDOWN = 0x0201, WM_LBUTTONUP = 0x0202, WM_LBUTTONDBLCLK = 0x0203, WM_RBUTTONDOWN = 0x0204, WM_RBUTTONUP = 0x0205;

		internal System.Windows.Forms.Control oSurface;
		public int EventReturnValue;
		protected internal object oParent;

		public virtual __Usual Owner => new __Usual(oParent);
		public unsafe void* Handle(params __Usual[] args) => (void*)oSurface.Handle;

		// routes a Windows Forms message: true when Dispatch handled it
		internal bool __Route(ref Message m)
		{
			Win32.__TrackKeys(ref m);
			EventReturnValue = 0;
			var oEvent = new Event((uint)m.Msg, unchecked((uint)(long)m.WParam), (long)m.LParam, this as Control);
			__Usual uRet = Dispatch(new __Usual(oEvent));
			if (!uRet.IsNil && (long)uRet != 0)
			{
				m.Result = (IntPtr)EventReturnValue;
				return true;
			}
			return false;
		}

		/// <summary>
		/// In this stub, only focus, key-down and mouse messages reach a handler, and KeyDown gets
		/// the plain Event; VO wraps a key-down in a KeyEvent and also sends WM_KEYUP to KeyUp.
		/// </summary>
		public virtual __Usual Dispatch(params __Usual[] args)
		{
			var oEvent = (Event)__Usual.ToObject(args[0]);
			switch (oEvent.uMsg)
			{
				case WM_SETFOCUS:
				case WM_KILLFOCUS:
					FocusChange(new __Usual(new FocusChangeEvent(oEvent)));
					break;
				case WM_KEYDOWN:
					KeyDown(new __Usual(oEvent));
					break;
				case WM_LBUTTONDOWN:
				case WM_RBUTTONDOWN:
					MouseButtonDown(new __Usual(new MouseEvent(oEvent, oSurface.ClientSize.Height)));
					break;
				case WM_LBUTTONUP:
				case WM_RBUTTONUP:
					MouseButtonUp(new __Usual(new MouseEvent(oEvent, oSurface.ClientSize.Height)));
					break;
				case WM_LBUTTONDBLCLK:
					MouseButtonDoubleClick(new __Usual(new MouseEvent(oEvent, oSurface.ClientSize.Height)));
					break;
				case WM_MOUSEMOVE:
					MouseMove(new __Usual(new MouseEvent(oEvent, oSurface.ClientSize.Height)));
					break;
			}
			return EventReturnValue;
		}

		public virtual __Usual Expose(params __Usual[] args) => __Usual._NIL;
		public virtual __Usual FocusChange(params __Usual[] args) => __Usual._NIL;
		public virtual __Usual KeyDown(params __Usual[] args) => __Usual._NIL;
		public virtual __Usual MouseButtonDown(params __Usual[] args) => __Usual._NIL;
		public virtual __Usual MouseButtonUp(params __Usual[] args) => __Usual._NIL;
		public virtual __Usual MouseButtonDoubleClick(params __Usual[] args) => __Usual._NIL;
		public virtual __Usual MouseMove(params __Usual[] args) => __Usual._NIL;

		internal static object __Unwrap(object o) => o is __Usual u ? __Usual.ToObject(u) : o;

		// the window a control or window lives in
		internal Window __Window => this as Window ?? (oParent as EventContext)?.__Window;

		// VO positions count from the bottom-left of the owner's surface
		internal static System.Drawing.Point __ToTop(System.Windows.Forms.Control oContainer, Point p, int nHeight) =>
			new System.Drawing.Point(p.X, (oContainer == null ? Screen.PrimaryScreen.Bounds.Height : oContainer.ClientSize.Height) - p.Y - nHeight);
		internal static Point __FromTop(System.Windows.Forms.Control oContainer, System.Drawing.Point p, int nHeight) =>
			new Point(p.X, (oContainer == null ? Screen.PrimaryScreen.Bounds.Height : oContainer.ClientSize.Height) - p.Y - nHeight);
	}

	public abstract class Control : EventContext
	{
		private const uint WS_VISIBLE = 0x10000000;
		protected object oFormSurface;
		protected uint dwStyle;
		protected FieldSpec oFieldSpec;
		protected __Usual uValue;
		protected HyperLabel oHyperLabel;
		protected object oHlStatus;
		protected bool lChanged;
		protected int nID;
		private __Usual uModified = false;
		private ToolTip oToolTip;

		public Control(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null)
		{
			oParent = __Unwrap(oOwner);
			oFormSurface = (oParent as EventContext)?.__Window;
			xID = __Unwrap(xID);
			// A ResourceID gives only its number here, and the control is still built at oPoint
			// with oDimension; VO instead takes a control named by a ResourceID, with its place
			// and size, from the owner's dialog resource.
			nID = xID is ResourceID r ? r.ID : xID == null ? 0 : Convert.ToInt32(xID);
			kStyle = __Unwrap(kStyle);
			dwStyle = kStyle == null ? WS_VISIBLE : Convert.ToUInt32(kStyle);
			oSurface = __CreateSurface();
			var oContainer = ((EventContext)oParent).oSurface;
			var oDim = __Unwrap(oDimension) as Dimension;
			if (oDim != null) oSurface.Size = new System.Drawing.Size(oDim.Width, oDim.Height);
			if (__Unwrap(oPoint) is Point p) oSurface.Location = __ToTop(oContainer, p, oSurface.Height);
			oSurface.Visible = (dwStyle & WS_VISIBLE) != 0;
			oContainer.Controls.Add(oSurface);
			oSurface.CreateControl();
			_ = oSurface.Handle;
		}

		protected abstract System.Windows.Forms.Control __CreateSurface();

		public virtual __Usual Origin
		{
			get => new __Usual(__FromTop(oSurface.Parent, oSurface.Location, oSurface.Height));
			set => oSurface.Location = __ToTop(oSurface.Parent, (Point)__Usual.ToObject(value), oSurface.Height);
		}

		public virtual __Usual Size
		{
			get => new __Usual(new Dimension(oSurface.Width, oSurface.Height));
			set
			{
				var oOrigin = (Point)__Usual.ToObject(Origin);
				var oDim = (Dimension)__Usual.ToObject(value);
				oSurface.Size = new System.Drawing.Size(oDim.Width, oDim.Height);
				Origin = new __Usual(oOrigin);
			}
		}

		public virtual string Caption { get => oSurface.Text; set => oSurface.Text = value; }
		public virtual __Usual TextValue { get => oSurface.Text; set => oSurface.Text = RT.IsString(value) ? (string)value : RT.Empty(value) ? "" : RT.AsString(value); }
		public virtual __Usual Value { get => __Value; set => __Value = value; }
		public virtual __Usual __Value { get => uValue; set { uValue = value; TextValue = value; } }
		public virtual __Usual Modified { get => uModified; set => uModified = value; }
		public bool ValueChanged { get; set; }
		public virtual __Usual ReadOnly { get => false; set { } }
		/// <summary>
		/// This stub only stores the value, so the control keeps its place and size when the owner
		/// resizes; in VO, OwnerAlignment moves or stretches it with the owner.
		/// </summary>
		public virtual __Usual OwnerAlignment { get; set; } = 0;
		public virtual HyperLabel HyperLabel { get => oHyperLabel; set => oHyperLabel = value; }
		public virtual __Usual NameSym => oHyperLabel?.NameSym ?? default(__Symbol);

		public virtual __Usual FieldSpec
		{
			get => new __Usual(oFieldSpec);
			set => oFieldSpec = __Usual.ToObject(value) as FieldSpec;
		}

		public virtual __Usual ToolTipText
		{
			get => oToolTip?.GetToolTip(oSurface) ?? "";
			set
			{
				oToolTip = oToolTip ?? new ToolTip { ShowAlways = true };
				oToolTip.SetToolTip(oSurface, (string)value);
			}
		}

		public virtual __Usual Show(params __Usual[] args) { oSurface.Show(); return __Usual._NIL; }
		public virtual __Usual Hide(params __Usual[] args) { oSurface.Hide(); return __Usual._NIL; }
		public virtual __Usual Enable(params __Usual[] args) { oSurface.Enabled = true; return __Usual._NIL; }
		public virtual __Usual Disable(params __Usual[] args) { oSurface.Enabled = false; return __Usual._NIL; }
		public virtual __Usual IsVisible(params __Usual[] args) => oSurface.Visible;
		public virtual __Usual ValidateControl(params __Usual[] args) => oSurface.IsHandleCreated;
		public virtual __Usual SetFocus(params __Usual[] args) { unsafe { Win32.SetFocus(Handle()); } return __Usual._NIL; }
		public virtual __Usual Timer(params __Usual[] args) => __Usual._NIL;

		public override __Usual Destroy(params __Usual[] args)
		{
			oSurface.Parent?.Controls.Remove(oSurface);
			oSurface.Dispose();
			return __Usual._NIL;
		}

		// the stand-in's own handling of the Win32 messages that Windows Forms controls don't know
		internal virtual bool __Default(ref Message m) => false;
		internal VerticalSpinner __UpDown;
	}

	// a Windows Forms control whose messages go through the VO object first
	internal class EditSurface : TextBox, ISurface
	{
		public EventContext VOObject { get; }
		public EditSurface(EventContext oOwner) { VOObject = oOwner; }
		public void Deliver(ref Message m) => WndProc(ref m);
		protected override void WndProc(ref Message m)
		{
			// the up-down control whose buddy this is takes Up and Down first (UDS_ARROWKEYS)
			if (m.Msg == EventContext.WM_KEYDOWN && ((Control)VOObject).__UpDown?.__ArrowKey((int)m.WParam) == true) return;
			if (!VOObject.__Route(ref m) && !((Control)VOObject).__Default(ref m)) base.WndProc(ref m);
		}
	}

	internal class ButtonSurface : System.Windows.Forms.Button, ISurface
	{
		public EventContext VOObject { get; }
		public ButtonSurface(EventContext oOwner) { VOObject = oOwner; }
		public void Deliver(ref Message m) => WndProc(ref m);
		protected override void WndProc(ref Message m)
		{
			if (!VOObject.__Route(ref m)) base.WndProc(ref m);
		}
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			((Button)VOObject).__Click();
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (VOWin32APILibrary.Gdi.PaintScope(Handle, e.Graphics))
				VOObject.Expose(new __Usual(new Event(EventContext.WM_PAINT, 0, 0, (Control)VOObject)));
		}
	}

	internal class CustomSurface : UserControl, ISurface
	{
		public EventContext VOObject { get; }
		public CustomSurface(EventContext oOwner) { VOObject = oOwner; SetStyle(ControlStyles.Selectable | ControlStyles.StandardDoubleClick, true); }
		public void Deliver(ref Message m) => WndProc(ref m);
		protected override void WndProc(ref Message m)
		{
			if (!VOObject.__Route(ref m)) base.WndProc(ref m);
		}
		// a custom control gets the keys that it asks for with WM_GETDLGCODE
		protected override bool IsInputKey(Keys keyData) =>
			keyData != Keys.Return && keyData != Keys.Tab && (Win32.__Send(this, 0x0087, (uint)(keyData & Keys.KeyCode), 0) & 4) != 0 || base.IsInputKey(keyData);
		protected override void OnMouseDown(MouseEventArgs e) { Focus(); base.OnMouseDown(e); }
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (VOWin32APILibrary.Gdi.PaintScope(Handle, e.Graphics))
				VOObject.Expose(new __Usual(new Event(EventContext.WM_PAINT, 0, 0, (Control)VOObject)));
		}
	}

	public abstract class TextControl : Control
	{
		public TextControl(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle) { }
		public virtual string CurrentText { get => oSurface.Text; set => oSurface.Text = value; }
	}

	public class FixedText : TextControl
	{
		public FixedText(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle) { }
		protected override System.Windows.Forms.Control __CreateSurface() => new Label { AutoSize = false };
	}

	public class Edit : TextControl
	{
		protected int wFocusSel = 2;
		internal EditSurface oEdit => (EditSurface)oSurface;

		public Edit(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle) { }
		protected override System.Windows.Forms.Control __CreateSurface() => new EditSurface(this);

		public virtual __Usual Selection
		{
			get => new __Usual(new Selection(oEdit.SelectionStart, oEdit.SelectionStart + oEdit.SelectionLength));
			set
			{
				var s = (Selection)__Usual.ToObject(value);
				Win32.__Send(oSurface, 0x00B1, (uint)s.Start, s.Finish);
			}
		}

		/// <summary>
		/// The value is only stored in wFocusSel and nothing in this stub applies it; VO uses it to
		/// choose what is selected when the edit gets the focus.
		/// </summary>
		public virtual __Usual FocusSelect { set => wFocusSel = (int)value; }

		public override __Usual ReadOnly
		{
			get => oEdit.ReadOnly;
			set => oEdit.ReadOnly = (bool)value;
		}

		public virtual __Usual Cut(params __Usual[] args) { oEdit.Cut(); return __Usual._NIL; }
		public virtual __Usual Copy(params __Usual[] args) { oEdit.Copy(); return __Usual._NIL; }
		public virtual __Usual Paste(params __Usual[] args) { oEdit.Paste(); return __Usual._NIL; }
		public virtual __Usual Undo(params __Usual[] args) { oEdit.Undo(); return __Usual._NIL; }

		// EM_GETSEL, EM_SETSEL and EM_SETREADONLY as an edit control answers them
		internal override unsafe bool __Default(ref Message m)
		{
			switch (m.Msg)
			{
				case 0x00B0:
					int nStart = oEdit.SelectionStart, nEnd = nStart + oEdit.SelectionLength;
					if (m.WParam != IntPtr.Zero) *(int*)m.WParam = nStart;
					if (m.LParam != IntPtr.Zero) *(int*)m.LParam = nEnd;
					m.Result = (IntPtr)(nStart & 0xFFFF | nEnd << 16);
					return true;
				case 0x00B1:
					int nFrom = (int)(long)m.WParam, nTo = (int)(long)m.LParam, nLen = oEdit.TextLength;
					if (nFrom < 0) { oEdit.SelectionLength = 0; return true; }
					if (nTo < 0 || nTo > nLen) nTo = nLen;
					nFrom = Math.Min(nFrom, nLen);
					oEdit.Select(Math.Min(nFrom, nTo), Math.Abs(nTo - nFrom));
					return true;
				case 0x00CF:
					oEdit.ReadOnly = m.WParam != IntPtr.Zero;
					m.Result = (IntPtr)1;
					return true;
			}
			return false;
		}
	}

	public class SingleLineEdit : Edit
	{
		private const int VK_BACK = 8, VK_DELETE = 0x2E, WM_CHAR = 0x0102;
		protected __FormattedString oEditString;
		protected int wOverWrite;
		protected int wScrMode;
		private bool lSetting;

		public SingleLineEdit(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
		{
			oEdit.TextChanged += (s, e) =>
			{
				if (lSetting) return;
				Modified = true;
				if (oParent is Window w) w.EditChange(new __Usual(new Event(0x0300, 0, 0, this)));
			};
		}

		internal void __SetText(string c)
		{
			lSetting = true;
			try { oEdit.Text = c; } finally { lSetting = false; }
		}

		public override __Usual TextValue
		{
			get => oEdit.Text;
			set
			{
				string c = RT.IsString(value) ? (string)value : RT.AsString(value);
				// an empty formatted field shows its empty template
				__SetText(c == "" && oEditString != null ? oEditString.EmptyValue : c);
				uValue = oEditString != null ? oEditString.UsualValue : oFieldSpec != null ? oFieldSpec.Val(oEdit.Text) : oEdit.Text;
				ValueChanged = true;
			}
		}

		public override string CurrentText { get => oEdit.Text; set => TextValue = value; }
		public virtual int __CurPos { get => oEdit.SelectionStart; set => oEdit.Select(Math.Max(value, 0), 0); }
		public virtual __Usual Length => oEditString != null ? oEditString.__Length : oFieldSpec != null ? oFieldSpec.Length : oEdit.MaxLength;

		public virtual __Usual Picture
		{
			get => oEditString?.Picture ?? "";
			set
			{
				string cPicture = (string)value;
				if (string.IsNullOrEmpty(cPicture))
				{
					oEditString = null;
					return;
				}
				CreateFormattedString(cPicture, oFieldSpec?.ValType ?? (cPicture.ToUpperInvariant().StartsWith("@D") ? "D" : "C"), __Usual._NIL);
				__SetText(RT.Empty(uValue) ? oEditString.EmptyValue : oEditString.__Format(uValue));
			}
		}

		public override __Usual FieldSpec
		{
			get => base.FieldSpec;
			set
			{
				base.FieldSpec = value;
				if (oFieldSpec == null) return;
				string cPicture = (string)oFieldSpec.Picture;
				if (cPicture == "" && oFieldSpec.ValType == "D") cPicture = "@D";
				if (cPicture != "") Picture = cPicture;
			}
		}

		public virtual __Usual CreateFormattedString(params __Usual[] args)
		{
			oEditString = new __FormattedString(new __Usual(this), args[0], args.Length > 1 ? args[1] : __Usual._NIL, wOverWrite, args.Length > 2 ? args[2] : __Usual._NIL, wScrMode);
			return new __Usual(this);
		}

		public override __Usual __Value
		{
			get
			{
				if ((bool)Modified)
				{
					uValue = oEditString != null ? oEditString.UsualValue : oFieldSpec != null ? oFieldSpec.Val(oEdit.Text) : oEdit.Text;
					Modified = false;
				}
				return uValue;
			}
			set
			{
				uValue = value;
				if (oEditString != null)
					oEditString.UsualValue = value;
				else
					__SetText(value.IsNil ? "" : oFieldSpec != null ? (string)oFieldSpec.Transform(value) : RT.AsString(value));
				Modified = false;
			}
		}

		public override __Usual Cut(params __Usual[] args)
		{
			if (oEditString == null) return base.Cut();
			oEditString.Cut();
			return __Usual._NIL;
		}

		public override __Usual Paste(params __Usual[] args)
		{
			if (oEditString == null) return base.Paste();
			foreach (char c in Clipboard.GetText())
				oEditString.__Key(c);
			return __Usual._NIL;
		}

		// a formatted field edits through its __FormattedString
		public override __Usual Dispatch(params __Usual[] args)
		{
			var oEvent = (Event)__Usual.ToObject(args[0]);
			if (oEditString != null && !oEdit.ReadOnly)
			{
				if (oEvent.uMsg == WM_CHAR && oEvent.wParam >= 32 || oEvent.uMsg == WM_CHAR && oEvent.wParam == VK_BACK)
				{
					oEditString.__Key((char)oEvent.wParam);
					return 1;
				}
				if (oEvent.uMsg == WM_KEYDOWN && oEvent.wParam == VK_DELETE)
				{
					oEditString.__Delete();
					return 1;
				}
			}
			return base.Dispatch(args);
		}
	}

	public class __FormattedString
	{
		protected SingleLineEdit oEditOwner;
		protected string sPicture = "";
		protected string sTemplate = "";
		protected int iTemplLen;
		protected string cType = "C";
		protected string sValue = "";
		protected uint wDecSep, wThousSep;
		protected int iDelStart, iDelEnd;
		protected int wOverWrite, wScrMode;

		public __FormattedString(__Usual oOwner, __Usual cPicture, __Usual cValType, __Usual nOverWrite, __Usual cDefTempl, __Usual nScrMode)
		{
			oEditOwner = (SingleLineEdit)__Usual.ToObject(oOwner);
			if (RT.IsString(cValType) && (string)cValType != "") cType = ((string)cValType).ToUpperInvariant();
			wOverWrite = (int)nOverWrite;
			wScrMode = (int)nScrMode;
			wDecSep = Core.SetDecimalSep();
			wThousSep = Core.SetThousandSep();
			Picture = cPicture;
		}

		internal int __Length => iTemplLen;
		public virtual __Usual Template => sTemplate;
		public virtual string Type { get => cType; set => cType = value; }

		public virtual __Usual Picture
		{
			get => sPicture;
			set
			{
				sPicture = (string)value;
				string cTempl = sPicture;
				if (sPicture.StartsWith("@"))
				{
					int nSpace = sPicture.IndexOf(' ');
					cTempl = nSpace < 0 ? "" : sPicture.Substring(nSpace + 1);
					if (cTempl == "" && sPicture.ToUpperInvariant().Contains("D"))
					{
						cType = "D";
						cTempl = new string(RT.DToC(default).Select(c => c == ' ' ? '9' : c).ToArray());
					}
				}
				sTemplate = cTempl;
				iTemplLen = sTemplate.Length;
			}
		}

		// the template with blanks in its edit positions
		public virtual string EmptyValue => new string(sTemplate.Select((c, i) => IsEditPos(i + 1) ? ' ' : c).ToArray());

		public virtual __Usual UsualValue
		{
			get
			{
				__Sync();
				if (cType == "N") return RT.Unformat(sValue, sPicture, "N");
				if (cType == "D") return RT.CToD(sValue);
				return RT.Unformat(sValue, sPicture, "C");
			}
			set
			{
				sValue = RT.Empty(value) && cType != "N" ? EmptyValue : __Format(value);
				UpdateEditOwner();
			}
		}

		internal string __Format(__Usual u)
		{
			string c = cType == "D" ? RT.DToC(RT.IsDate(u) ? (__Date)u : RT.CToD((string)u)) : cType == "N" ? RT.Transform(u, sPicture) : RT.Transform(RT.IsString(u) ? u : (__Usual)RT.AsString(u), "@R " + sTemplate);
			return c.Length >= iTemplLen ? c.Substring(0, iTemplLen) : c.PadRight(iTemplLen);
		}

		private void __Sync()
		{
			sValue = oEditOwner.oEdit.Text;
			if (sValue.Length < iTemplLen) sValue = sValue.PadRight(iTemplLen);
		}

		public bool IsEditPos(int nPos) => nPos >= 1 && nPos <= iTemplLen && "9#ANX!LY".IndexOf(sTemplate[nPos - 1]) >= 0 || cType == "N" && nPos >= 1 && nPos <= iTemplLen && "$*".IndexOf(sTemplate[nPos - 1]) >= 0;

		private int NextEditPos(int nPos)
		{
			for (int i = Math.Max(nPos, 1); i <= iTemplLen; i++)
				if (IsEditPos(i)) return i;
			return 0;
		}

		public int PrevEditPos(int nPos)
		{
			for (int i = Math.Min(nPos - 1, iTemplLen); i >= 1; i--)
				if (IsEditPos(i)) return i;
			return 0;
		}

		public void PutChar(string c, int nPos)
		{
			if (nPos >= 1 && nPos <= sValue.Length)
				sValue = sValue.Substring(0, nPos - 1) + c[0] + sValue.Substring(nPos);
		}

		// removes the character at nPos: the following edit positions move left (right-aligned: the preceding move right)
		public void DeleteChar(int nPos, bool lRightAligned, bool lUpdate)
		{
			if (!lRightAligned)
			{
				int p = nPos, n;
				for (; (n = NextEditPos(p + 1)) != 0; p = n)
					PutChar(Core.CharPos(sValue, (uint)n), p);
				PutChar(" ", p);
			}
			else
			{
				int p = nPos, n;
				for (; (n = PrevEditPos(p)) != 0; p = n)
					PutChar(Core.CharPos(sValue, (uint)n), p);
				PutChar(" ", p);
			}
			if (lUpdate) UpdateEditOwner();
		}

		public virtual void DeleteSelection(int iStart, int iEnd)
		{
			for (int i = iEnd - 1; i >= iStart; i--)
				if (IsEditPos(i)) DeleteChar(i, false, false);
			UpdateEditOwner();
		}

		public void UpdateEditOwner()
		{
			int nCaret = oEditOwner.oEdit.SelectionStart;
			oEditOwner.__SetText(sValue);
			oEditOwner.__CurPos = nCaret;
			oEditOwner.Modified = true;
		}

		private bool Accepts(char t, char c)
		{
			switch (t)
			{
				case '9': return char.IsDigit(c) || cType == "N" && (c == '-' || c == '+');
				case '#': return char.IsDigit(c) || c == ' ' || c == '-' || c == '+';
				case 'A': return char.IsLetter(c);
				case 'N': return char.IsLetterOrDigit(c);
				case 'L': case 'Y': return "YNTFynft".IndexOf(c) >= 0;
				default: return true;
			}
		}

		// a key typed into the template: Backspace, or a character at the next edit position
		internal void __Key(char c)
		{
			__Sync();
			var oSel = (Selection)__Usual.ToObject(oEditOwner.Selection);
			if (oSel.Finish > oSel.Start)
			{
				DeleteSelection(oSel.Start + 1, oSel.Finish + 1);
				oEditOwner.__CurPos = oSel.Start;
				if (c == '\b') return;
			}
			int nCaret = oEditOwner.__CurPos;
			if (c == '\b')
			{
				int p = PrevEditPos(nCaret + 1);
				if (p == 0) return;
				DeleteChar(p, false, true);
				oEditOwner.__CurPos = p - 1;
				return;
			}
			int nPos = NextEditPos(nCaret + 1);
			if (nPos == 0 || !Accepts(sTemplate[nPos - 1], c))
			{
				Win32.MessageBeep(0xFFFFFFFF);
				return;
			}
			if (wOverWrite == 0)
			{
				// insert: the following edit positions move right, the last one drops out
				int nLast = PrevEditPos(iTemplLen + 1);
				for (int p = nLast, q; (q = PrevEditPos(p)) >= nPos && q != 0; p = q)
					PutChar(Core.CharPos(sValue, (uint)q), p);
			}
			PutChar(sTemplate[nPos - 1] == '!' ? char.ToUpperInvariant(c).ToString() : c.ToString(), nPos);
			UpdateEditOwner();
			int nNext = NextEditPos(nPos + 1);
			oEditOwner.__CurPos = nNext == 0 ? iTemplLen : nNext - 1;
		}

		internal void __Delete()
		{
			__Sync();
			var oSel = (Selection)__Usual.ToObject(oEditOwner.Selection);
			int nCaret = oSel.Start;
			if (oSel.Finish > oSel.Start)
				DeleteSelection(oSel.Start + 1, oSel.Finish + 1);
			else if (NextEditPos(nCaret + 1) is int p && p != 0)
				DeleteChar(p, false, true);
			oEditOwner.__CurPos = nCaret;
		}

		public virtual void Cut()
		{
			__Sync();
			var oSel = (Selection)__Usual.ToObject(oEditOwner.Selection);
			if (oSel.Finish <= oSel.Start) return;
			Clipboard.SetText(sValue.Substring(oSel.Start, oSel.Finish - oSel.Start));
			DeleteSelection(oSel.Start + 1, oSel.Finish + 1);
		}
	}

	public class Button : Control
	{
		private object oImage;
		public Button(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle) { }
		protected override System.Windows.Forms.Control __CreateSurface() => new ButtonSurface(this);

		public virtual object Image
		{
			get => oImage;
			set
			{
				oImage = value;
				((System.Windows.Forms.Button)oSurface).Image = (value as Bitmap)?.oImage ?? (value as Icon)?.oImage;
			}
		}

		// a click runs the owner's method named by the button's HyperLabel
		internal void __Click()
		{
			object oOwner = oParent;
			string cName = oHyperLabel?.NameSym ?? "";
			if (cName != "" && RT.IsMethod(oOwner, cName))
				RT.Send(new __Usual(oOwner), cName);
		}
	}

	public class PushButton : Button
	{
		public PushButton(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle) { }
	}

	public class CustomControl : Control
	{
		public CustomControl(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle) { }
		protected override System.Windows.Forms.Control __CreateSurface() => new CustomSurface(this);
	}

	public abstract class ScrollBar : Control
	{
		public ScrollBar(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle) { }
		/// <summary>
		/// Range and Position are plain stored values in this stub, and the bar built by
		/// VerticalSpinner keeps its own range of -1 to 1; VO's ScrollBar sets the control's range
		/// and thumb from them.
		/// </summary>
		public virtual Range Range { get; set; } = new Range(0, 100);
		public virtual __Usual Position { get; set; } = 0;
	}

	public abstract class Spinner : ScrollBar
	{
		public Spinner(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle) { }
		public virtual Control Client { get; set; }
	}

	// its clicks reach the owner as WM_NOTIFY with an NM_UPDOWN delta, as an up-down control's do: one step
	// a click, the focus left in the buddy (Client), which with UDS_ARROWKEYS steps on Up and Down
	public class VerticalSpinner : Spinner
	{
		private const uint UDS_ARROWKEYS = 0x0020;
		private const int VK_UP = 0x26, VK_DOWN = 0x28;
		public VerticalSpinner(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle) { }

		private class SpinnerSurface : VScrollBar
		{
			public SpinnerSurface() { SetStyle(ControlStyles.Selectable, false); }
		}

		protected override System.Windows.Forms.Control __CreateSurface()
		{
			var oBar = new SpinnerSurface { Minimum = -1, Maximum = 1, Value = 0, SmallChange = 1, LargeChange = 1 };
			oBar.Scroll += (s, e) =>
			{
				int nDelta = e.Type == ScrollEventType.SmallDecrement ? 1 : e.Type == ScrollEventType.SmallIncrement ? -1 : 0;
				oBar.Value = 0;
				if (nDelta != 0) __Spin(nDelta);
			};
			return oBar;
		}

		public override Control Client
		{
			get => base.Client;
			set
			{
				base.Client = value;
				if (value != null && (dwStyle & UDS_ARROWKEYS) != 0) value.__UpDown = this;
			}
		}

		internal bool __ArrowKey(int nKey)
		{
			if (nKey != VK_UP && nKey != VK_DOWN) return false;
			__Spin(nKey == VK_UP ? 1 : -1);
			return true;
		}

		internal unsafe void __Spin(int nDelta)
		{
			int nPos = Math.Max(Range.Min, Math.Min(Range.Max, (int)Position + nDelta));
			var nm = new _winNM_UPDOWN { iPos = (int)Position, iDelta = nPos - (int)Position };
			nm.hdr.hwndFrom = Handle();
			nm.hdr.idFrom = (uint)nID;
			nm.hdr.code = -722;
			Position = nPos;
			Win32.__Send(((EventContext)oParent).oSurface, 0x004E, (uint)nID, (long)(IntPtr)(&nm));
		}
	}
}
