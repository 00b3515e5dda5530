// Stand-in for the VO GUI classes' windows (App, Window, DataWindow, DialogWindow, the standard dialogs)
// on Windows Forms forms, and for X#'s Windows Forms hosting of a VO window (WinFormVOWindow, WinFormVOWindowHost).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using XSharp;
using RT = XSharp.RT.Functions;
using Win32 = VOWin32APILibrary.Functions;

namespace VO
{
	internal class WindowSurface : Form, ISurface
	{
		public EventContext VOObject { get; }
		public WindowSurface(EventContext oOwner) { VOObject = oOwner; KeyPreview = false; }
		public void Deliver(ref Message m) => WndProc(ref m);
		protected override void WndProc(ref Message m)
		{
			if (!VOObject.__Route(ref m)) base.WndProc(ref m);
		}

		// Enter: the focused control gets WM_GETDLGCODE with VK_RETURN, as from Win32's dialog manager;
		// a window hosted in another form gets its Enter and Escape from the host
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Return && TopLevel)
			{
				unsafe
				{
					// handled when the control's Dispatch takes it
					if (System.Windows.Forms.Control.FromHandle((IntPtr)Win32.GetFocus()) is ISurface s)
					{
						var m = Message.Create(((System.Windows.Forms.Control)s).Handle, 0x0087, (IntPtr)13, IntPtr.Zero);
						if (s.VOObject.__Route(ref m)) return true;
					}
				}
			}
			// Escape: a dialog gets WM_COMMAND with IDCANCEL (a control that asks for the key has it before)
			if (keyData == Keys.Escape && TopLevel && VOObject is DialogWindow)
			{
				var m = Message.Create(Handle, 0x0111, (IntPtr)2, IntPtr.Zero);
				if (VOObject.__Route(ref m)) return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		// the first control that takes the focus gets it, as in a Win32 dialog
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			unsafe
			{
				var h = Win32.GetNextDlgTabItem((void*)Handle, null, false);
				if (h != null) Win32.SetFocus(h);
			}
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			(((Window)VOObject).oParent as App)?.__Closed((Window)VOObject);
			((Window)VOObject).Close(new __Usual(new Event(EventContext.WM_CLOSE, 0, 0)));
		}
	}

	// Exec runs until the windows that the App owns are closed
	public class App
	{
		internal readonly List<Window> aWindows = new List<Window>();
		private ApplicationContext oContext;

		public virtual __Usual Exec(params __Usual[] args)
		{
			if (aWindows.Count > 0)
			{
				oContext = new ApplicationContext();
				Application.Run(oContext);
				oContext = null;
			}
			return __Usual._NIL;
		}

		internal void __Closed(Window oWindow)
		{
			aWindows.Remove(oWindow);
			if (aWindows.Count == 0) oContext?.ExitThread();
		}
	}

	public class Window : EventContext
	{
		internal Form oForm => (Form)oSurface;
		private readonly List<KeyValuePair<object, __Usual>> aAlignes = new List<KeyValuePair<object, __Usual>>();
		private __Usual uBackground;

		public Window(object oOwner)
		{
			oParent = __Unwrap(oOwner);
			oSurface = new WindowSurface(this) { StartPosition = FormStartPosition.Manual, Text = "" };
			_ = oSurface.Handle;
		}

		public virtual __Usual PostInit(params __Usual[] args) => __Usual._NIL;

		public virtual string Caption { get => oForm.Text; set => oForm.Text = value; }
		public virtual __Usual Size
		{
			get => new __Usual(new Dimension(oForm.Width, oForm.Height));
			set { var d = (Dimension)__Usual.ToObject(value); oForm.Size = new System.Drawing.Size(d.Width, d.Height); }
		}

		// the owner window's canvas, from its bottom-left (the screen when there is none)
		private System.Windows.Forms.Control Canvas => (oParent as Window)?.oSurface;
		public virtual __Usual Origin
		{
			get
			{
				var p = Canvas == null ? oForm.Location : Canvas.PointToClient(oForm.Location);
				return new __Usual(__FromTop(Canvas, p, oForm.Height));
			}
			set
			{
				var p = __ToTop(Canvas, (Point)__Usual.ToObject(value), oForm.Height);
				oForm.Location = Canvas == null ? p : Canvas.PointToScreen(p);
			}
		}

		public virtual __Usual Background
		{
			get => uBackground;
			set
			{
				uBackground = value;
				if (__Usual.ToObject(value) is Brush b && b.oColor != null) oForm.BackColor = b.oColor.oColor;
			}
		}

		public virtual __Usual Show(params __Usual[] args)
		{
			if (oParent is App oApp && !oApp.aWindows.Contains(this)) oApp.aWindows.Add(this);
			oForm.Show();
			return __Usual._NIL;
		}

		public virtual __Usual Close(params __Usual[] args) => __Usual._NIL;
		public virtual __Usual EditChange(params __Usual[] args) => __Usual._NIL;

		public virtual __Usual EndWindow(params __Usual[] args)
		{
			oForm.Close();
			return __Usual._NIL;
		}

		// OwnerAlignment: the controls that follow the window's size
		public virtual void __AddAlign(__Usual oControl, __Usual uType)
		{
			// The stub only keeps this list and nothing reads it, so aligned controls do not
			// follow the form's size as they do in VO.
			aAlignes.RemoveAll(x => x.Key == __Usual.ToObject(oControl));
			if (!RT.Empty(uType)) aAlignes.Add(new KeyValuePair<object, __Usual>(__Usual.ToObject(oControl), uType));
		}
	}

	public class DataWindow : Window
	{
		protected Dimension oMinSize;
		public DataWindow(object oOwner) : base(oOwner) { }
	}

	// modal: Show returns after EndDialog
	public class DialogWindow : Window
	{
		public int Result;
		/// <summary>
		/// uExtra is ignored and Show below is always modal; VO's DialogWindow loads the dialog
		/// resource named by its second argument and can also run modeless.
		/// </summary>
		public DialogWindow(object oOwner, __Usual uExtra) : base(oOwner)
		{
			oForm.FormBorderStyle = FormBorderStyle.FixedDialog;
			oForm.ShowInTaskbar = false;
		}

		public override __Usual Show(params __Usual[] args)
		{
			oForm.ShowDialog((oParent as Window)?.oForm.TopLevelControl as Form);
			return Result;
		}

		public virtual __Usual EndDialog(params __Usual[] args)
		{
			Result = args != null && args.Length > 0 ? (int)args[0] : 0;
			oForm.Close();
			return __Usual._NIL;
		}
	}

	public abstract class StandardDialog
	{
		protected readonly object oOwner;
		protected StandardDialog(__Usual oOwnerWindow) { oOwner = __Usual.ToObject(oOwnerWindow); }
		protected IWin32Window OwnerForm => (oOwner as EventContext)?.oSurface;
	}

	public class StandardFolderDialog : StandardDialog
	{
		private readonly FolderBrowserDialog oDialog = new FolderBrowserDialog();
		public string FolderName { get; private set; } = "";
		/// <summary>
		/// nFlags is ignored here, while VO passes it to the folder browser as its option flags.
		/// </summary>
		public StandardFolderDialog(__Usual oOwnerWindow, string cTitle, string cStartFolder, __Usual nFlags) : base(oOwnerWindow)
		{
			oDialog.Description = cTitle ?? "";
			if (System.IO.Directory.Exists(cStartFolder)) oDialog.SelectedPath = cStartFolder;
		}
		public __Usual Show(params __Usual[] args)
		{
			bool lOK = oDialog.ShowDialog(OwnerForm) == DialogResult.OK;
			FolderName = lOK ? oDialog.SelectedPath : "";
			return lOK;
		}
	}

	public abstract class StandardFileDialog : StandardDialog
	{
		protected readonly FileDialog oDialog;
		public string FileName { get; private set; } = "";
		protected StandardFileDialog(__Usual oOwnerWindow, string cFileName, FileDialog oFileDialog) : base(oOwnerWindow)
		{
			oDialog = oFileDialog;
			oDialog.FileName = cFileName ?? "";
		}
		public string InitialDirectory { set => oDialog.InitialDirectory = value; }
		public string Caption { set => oDialog.Title = value; }
		public void SetFilter(__Usual xFilter, __Usual xFilterDesc)
		{
			string[] aFilter = __Strings(xFilter), aDesc = __Strings(xFilterDesc);
			var aParts = new List<string>();
			for (int i = 0; i < aFilter.Length; i++)
				aParts.Add((i < aDesc.Length ? aDesc[i] : aFilter[i]) + "|" + aFilter[i]);
			oDialog.Filter = string.Join("|", aParts);
		}
		private static string[] __Strings(__Usual u)
		{
			if (RT.IsNil(u)) return new string[0];
			if (RT.IsString(u)) return new[] { (string)u };
			var a = (__Array)u;
			var aList = new string[a.Length];
			for (int i = 0; i < a.Length; i++) aList[i] = (string)a[i];
			return aList;
		}
		public __Usual Show(params __Usual[] args)
		{
			bool lOK = oDialog.ShowDialog(OwnerForm) == DialogResult.OK;
			FileName = lOK ? oDialog.FileName : "";
			return lOK;
		}
	}

	public class OpenDialog : StandardFileDialog
	{
		public OpenDialog(__Usual oOwnerWindow, string cFileName) : base(oOwnerWindow, cFileName, new OpenFileDialog()) { }
	}

	public class SaveAsDialog : StandardFileDialog
	{
		public SaveAsDialog(__Usual oOwnerWindow, string cFileName) : base(oOwnerWindow, cFileName, new SaveFileDialog()) { }
	}
}

namespace XSharp
{
	// a Windows Forms form that shows a VO window inside it
	public class WinFormVOWindow : Form
	{
		public WinFormVOWindowHost VOWindowHost { get; set; }
		public static void Initialize() => VOGUIClasses.Functions.Init1();

		protected override bool ProcessDialogKey(Keys keyData) =>
			VOWindowHost != null && VOWindowHost.ProcessDialogKey(keyData) || base.ProcessDialogKey(keyData);
	}

	public class WinFormVOWindowHost
	{
		private global::VO.Window oVOWindow;
		public System.Windows.Forms.Control HostingControl { get; set; }

		// puts the VO window's surface into the hosting control
		public global::VO.Window VOWindow
		{
			get => oVOWindow;
			set
			{
				oVOWindow = value;
				var oForm = value.oForm;
				oForm.TopLevel = false;
				oForm.FormBorderStyle = FormBorderStyle.None;
				oForm.Dock = DockStyle.Fill;
				HostingControl.Controls.Add(oForm);
				oForm.Show();
			}
		}

		public virtual bool ProcessDialogKey(Keys keyData) => false;
	}
}

namespace VOGUIClasses
{
	public static class Functions
	{
		public static void Init1() => VOWin32APILibrary.NativeShim.Register();
		public static void Init3() { }
		public static void Exit() { }
	}
}

namespace VORDDClasses
{
	public static class Functions
	{
		public static void Init1() { }
		public static void Exit() { }
	}
}

namespace VOSystemClasses
{
	public static class Functions
	{
		public static void Init1() { }
		public static void Exit() { }
	}
}
