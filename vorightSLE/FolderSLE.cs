/*
 * A double-click opens a folder-browse dialog that starts from the current text, the configured
 * start folder, or the current drive's root. A chosen folder is written to Value and TextValue and
 * kept as the next start folder. Focus then returns to the edit.
 */
using System;

using XSharp;
using VO;
using static XSharp.RT.Functions;
using Xs = global::XSharp;

public class FolderSLE : rightSLE
{
	public FolderSLE(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
	{
	}

	private const int WM_LBUTTONDBLCLK = 0x0203;

	public string xStartFolder;
	public string xTitle;

	public virtual string InitialDirectory { set { xStartFolder = value; } }
	public virtual string Title { set { xTitle = value; } }

	public override __Usual Dispatch(params __Usual[] args)
	{
		__Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;

		if (IVarGet(__Usual.ToObject(oEvent), "Message") == (__Usual)WM_LBUTTONDBLCLK)
		{
			this.ShowFolderDialog();

			return 1;
		}

		return base.Dispatch(oEvent);
	}

	public virtual unsafe void ShowFolderDialog(params __Usual[] args)
	{
		// Precedence: the current text wins. Otherwise xStartFolder is kept. If both are empty,
		// the root of the current drive is used, e.g. drive "C" gives "C:\".
		if (Empty(this.TextValue) && Empty(xStartFolder))
		{
			xStartFolder = XSharp.Core.Functions.DiskName() + ":\\";
		}
		else if (!Empty(this.TextValue))
		{
			xStartFolder = (string)this.TextValue;
		}

		StandardFolderDialog oFD;

		// The start folder is trimmed first, because text taken from the edit may carry trailing
		// spaces.
		oFD = new StandardFolderDialog(this.Owner, xTitle, XSharp.Core.Functions.Trim(xStartFolder), 1);
		oFD.Show();

		if (!Empty(oFD.FolderName))
		{
			this.Value = oFD.FolderName;
			this.TextValue = oFD.FolderName;
			// Keeping the choice means that if the text is cleared later, the next dialog still
			// opens here.
			xStartFolder = (string)oFD.FolderName;
		}
		VOWin32APILibrary.Functions.SetFocus(this.Handle());
	}
}
