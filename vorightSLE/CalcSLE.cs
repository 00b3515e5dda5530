/*
 * Adds calculator hooks to a single-line edit, but only when its FieldSpec reports value type "N"
 * and the control is not read-only. A left double-click, or choosing the "Calculator" item from a
 * right-click context menu, sends the method named by symCalcMethod to the control if it has that
 * method. Events it does not consume fall through to the base Dispatch.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;
using Xs = global::XSharp;

public class CalcSLE : rightSLE
{
	public CalcSLE(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
	{
	}

	private const int WM_COMMAND = 0x0111;
	private const int WM_LBUTTONUP = 0x0202;
	private const int WM_LBUTTONDBLCLK = 0x0203;
	private const int WM_RBUTTONUP = 0x0205;

	public override __Usual Dispatch(params __Usual[] args)
	{
		// The event is the first argument. With no arguments it is NIL.
		__Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;
		__Usual uMessage;

		if (!IsNil(FieldSpec) && IVarGet(__Usual.ToObject(FieldSpec), "Valtype") == (__Usual)"N")
		{
			if (!(bool)ReadOnly)
			{
				uMessage = IVarGet(__Usual.ToObject(oEvent), "Message");

				if (uMessage == (__Usual)WM_LBUTTONUP)
				{
					lAllSelected = false;
				}
				else if (uMessage == (__Usual)WM_LBUTTONDBLCLK)
				{
					if (IsMethod(this, symCalcMethod))
					{
						XSharp.RT.Functions.Send(new __Usual(this), symCalcMethod);
						return 1;
					}
				}
				else if (uMessage == (__Usual)WM_RBUTTONUP)
				{
					unsafe
					{
						// lParam of the right-button release is passed on to TrackContextMenu. The
						// menu has a single "Calculator" entry.
						vorightSLE.Functions.TrackContextMenu(this.Handle(), (int)IVarGet(__Usual.ToObject(oEvent), "lParam"), new __Array(new __Usual[] {
							new __Array(new __Usual[] { vorightSLE.Functions.IDM_CalcSLEContextMenu_File_Calculator_ID, "Calculator" }) }));
					}
					return 1;
				}
				else if (uMessage == (__Usual)WM_COMMAND)
				{
					// Choosing the menu item arrives as WM_COMMAND with that item's ID in wParam.
					// Any other command ID goes to the base.
					if (IVarGet(__Usual.ToObject(oEvent), "wParam") == (__Usual)vorightSLE.Functions.IDM_CalcSLEContextMenu_File_Calculator_ID && IsMethod(this, symCalcMethod))
					{
						XSharp.RT.Functions.Send(new __Usual(this), symCalcMethod);
						return 1;
					}
				}
			}
		}

		// Only the event is forwarded, so any further arguments are dropped.
		return base.Dispatch(oEvent);
	}
}
