/*
 * Hosts VO dialog windows inside WinForms MDI child forms. ShowVODialogWindow builds a fixed-size
 * WinFormVOWindow that holds a panel filling the form, and links the dialog to that form through
 * NetHost. It then attaches an MDWinFormVOWindowHost whose HostingControl is that panel and whose
 * VOWindow is the dialog. That host consumes the Return key itself and passes every other key to
 * the base host. DialogSymbols supplies the symbols used by the dialog's hyperlabels.
 */
using XSharp;

internal static class DialogSymbols
{
	internal static readonly __Symbol _gen_numeric = new __Symbol("GEN_NUMERIC");
	internal static readonly __Symbol _pbenddialog = new __Symbol("PBENDDIALOG");
	internal static readonly __Symbol _nsle1       = new __Symbol("NSLE1");
	internal static readonly __Symbol _ddate       = new __Symbol("DDATE");
	internal static readonly __Symbol _nsle2       = new __Symbol("NSLE2");
	internal static readonly __Symbol _fixedtext3  = new __Symbol("FIXEDTEXT3");
	internal static readonly __Symbol _fixedtext2  = new __Symbol("FIXEDTEXT2");
	internal static readonly __Symbol _fixedtext1  = new __Symbol("FIXEDTEXT1");
	internal static readonly __Symbol _vodialog    = new __Symbol("VODIALOG");
}

namespace TestRightSLEonHybrid
{
	public static class VOTools
	{
		/// <summary>
		/// oParent must be an MDI container, because it becomes the new form's MdiParent. Size is
		/// read late-bound through IVarGet, and the height is reduced by 22, so VODialog's 360 by
		/// 190 gives a client area of 360 by 168.
		/// </summary>
		public static void ShowVODialogWindow(System.Windows.Forms.Form oParent, dlgWindow oDlg)
		{
			XSharp.WinFormVOWindow oVOWin;
			System.Windows.Forms.Panel oPanel;

			oPanel = new System.Windows.Forms.Panel();
			oPanel.Dock = System.Windows.Forms.DockStyle.Fill;

			oVOWin = new XSharp.WinFormVOWindow();
			oVOWin.Text = (string)oDlg.Caption;
			oVOWin.Controls.Add(oPanel);
			oVOWin.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			oVOWin.MaximizeBox     = false;           // to disable maximize button
			oVOWin.MdiParent       = oParent;         // Set VOWindow.. OrphanForm Container as Parent/Owner WinForm
			oVOWin.ClientSize      = new System.Drawing.Size(
				(int)XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oDlg.Size), "Width"),
				(int)(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oDlg.Size), "Height") - 22));

			// This lets the dialog reach its hosting WinForm, and pbEndDialog in VODialog closes
			// the form through it.
			oDlg.NetHost           = oVOWin;          // Make availabe the WinForm given a VO Window/...
			oVOWin.VOWindowHost    = new MDWinFormVOWindowHost();
			oVOWin.VOWindowHost.HostingControl = oPanel;
			oVOWin.VOWindowHost.VOWindow = oDlg;

			oVOWin.Show();
		}
	}

	public class dlgWindow : VO.DialogWindow
	{
		protected System.Windows.Forms.Form oNetHost;

		public dlgWindow(object oOwner, __Usual uExtra) : base(oOwner, uExtra)
		{
		}

		public System.Windows.Forms.Form NetHost
		{
			get
			{
				return oNetHost;
			}
			set
			{
				oNetHost = value;
			}
		}
	}

	public class MDWinFormVOWindowHost : XSharp.WinFormVOWindowHost
	{
		/// <summary>
		/// With no VO window attached, every key returns false. Return is always reported as
		/// handled: WM_GETDLGCODE is sent to the focused window with VK_RETURN as wParam, its reply
		/// is dropped, and Return never reaches the base host.
		/// </summary>
		public override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
		{
			bool lResult = false;
			VO.Window oWin;
			oWin = VOWindow;
			if (oWin != null)
			{
				if (keyData == System.Windows.Forms.Keys.Return)
				{
					lResult = true;
					global::TestRightSLEonHybrid.Exe.Functions.SendMessage(
						global::TestRightSLEonHybrid.Exe.Functions.GetFocus(),
						(uint)global::TestRightSLEonHybrid.Exe.Functions.WM_GETDLGCODE,
						(uint)global::TestRightSLEonHybrid.Exe.Functions.VK_RETURN,
						0);
				}
				else
				{
					lResult = base.ProcessDialogKey(keyData);
				}
			}

			return lResult;
		}
	}
}
