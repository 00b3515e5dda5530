/*
 * A double-click on this edit opens a file dialog: the open dialog when DialogType is 1, otherwise
 * a save-as dialog. The filter, description, start folder and caption are set beforehand through
 * write-only properties. A chosen file name is written to both Value and TextValue, and focus then
 * returns to the edit.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;
using Xs = global::XSharp;

public class FileSLE : rightSLE
{
	public FileSLE(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
	{
	}

	private const int WM_LBUTTONDBLCLK = 0x0203;

	protected int nDialogType;
	public __Usual xFilter, xFilterDesc;
	public string sInitdir, sTitle;

	public virtual int DialogType { get { return nDialogType; } set { nDialogType = value; } }
	public virtual __Usual Filter { set { xFilter = value; } }
	public virtual __Usual FilterDescription { set { xFilterDesc = value; } }
	public virtual string InitialDirectory { set { sInitdir = value; } }
	public virtual string Title { set { sTitle = value; } }

	public override __Usual Dispatch(params __Usual[] args)
	{
		__Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;

		if (IVarGet(__Usual.ToObject(oEvent), "Message") == (__Usual)WM_LBUTTONDBLCLK)
		{
			this.showFileDialog();
			return 1;
		}

		return base.Dispatch(oEvent);
	}

	public virtual unsafe void showFileDialog(params __Usual[] args)
	{
		// Any value other than 1, including the default 0, shows the save-as branch.
		if (nDialogType == 1)
		{
			OpenDialog oFD;

			// The current text is passed as the dialog's starting file name.
			oFD = new OpenDialog(this.Owner, this.CurrentText);
			if (!IsNil(xFilter))
			{
				oFD.SetFilter(xFilter, xFilterDesc);
			}
			else
			{
				// With no filter set, the dialog lists all files (*.*).
				oFD.SetFilter("*.*", "All Files");
			}
			// The start folder applies only while the edit is empty, so an existing entry takes
			// precedence.
			if (!Empty(sInitdir) && Empty(this.CurrentText))
			{
				oFD.InitialDirectory = sInitdir;
			}
			if (!Empty(sTitle))
			{
				oFD.Caption = sTitle;
			}

			oFD.Show();

			// A cancelled dialog leaves FileName empty, so the field keeps its old text.
			if (!Empty(oFD.FileName))
			{
				this.Value = oFD.FileName;
				this.TextValue = oFD.FileName;
			}
			// Focus is restored whether or not a file was chosen.
			VOWin32APILibrary.Functions.SetFocus(this.Handle());
		}
		else
		{
			SaveAsDialog oFD;

			oFD = new SaveAsDialog(this.Owner, this.CurrentText);
			if (!IsNil(xFilter))
			{
				oFD.SetFilter(xFilter, xFilterDesc);
			}
			else
			{
				oFD.SetFilter("*.*", "All Files");
			}
			if (!Empty(sInitdir) && Empty(this.CurrentText))
			{
				oFD.InitialDirectory = sInitdir;
			}
			if (!Empty(sTitle))
			{
				oFD.Caption = sTitle;
			}

			oFD.Show();

			if (!Empty(oFD.FileName))
			{
				this.Value = oFD.FileName;
				this.TextValue = oFD.FileName;
			}
			VOWin32APILibrary.Functions.SetFocus(this.Handle());
		}
	}
}
