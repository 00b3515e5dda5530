/*
 * An edit field that, unless read-only, answers message 515 by calling the owner's method named by
 * symMethod with itself and its current text. If the owner has that method, the base handling is
 * skipped.
 */
using XSharp;
using XSharp.Internal;
using static XSharp.RT.Functions;

public class SearchSLE : rightSLE
{
	public SearchSLE(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
	{
	}

	[ClipperCallingConvention(new string[] { "oEvent" })]
	public override __Usual Dispatch(params __Usual[] args)
	{
		__Usual oEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

		if ((bool)this.ReadOnly != true)
		{
			if (IVarGet(__Usual.ToObject(oEvent), "Message") == 515)
			{
				if (IsMethod(__Usual.ToObject(this.Owner), (string)symMethod))
				{
					Send(this.Owner, (__Usual)symMethod, new __Usual[] { new __Usual((object)this), this.CurrentText });
					return 1;
				}
			}
		}

		return base.Dispatch(oEvent);
	}
}
