/*
 * A bitmap button tied to an edit field: pressing and releasing it sets the field's
 * lSendFromButton flag and posts nMessage to the field's window.
 */
using XSharp;
using XSharp.Internal;
using static XSharp.RT.Functions;
using static VOWin32APILibrary.Functions;

public class SLEButton : wmNewBitmapButton
{
	protected object oJoinedSLE;
	protected bool lInEvent;
	public uint nMessage;

	public SLEButton(object oOwner, object xID, object oPoint, object oDimension, __Usual oSLE) : base(oOwner, xID, oPoint, oDimension)
	{
		oJoinedSLE = __Usual.ToObject(oSLE);
		nMessage = 0x0203;	// WM_LBUTTONDBLCLK: a click opens the field's popup as a double-click does
	}

	[ClipperCallingConvention(new string[] { "oE" })]
	public override unsafe __Usual Dispatch(params __Usual[] args)
	{
		__Usual oE = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

		// Message 514 acts only after a 513 has set lInEvent, and it clears the flag so that one
		// press posts once. It then returns 1 without calling the base Dispatch.
		if (IVarGet(__Usual.ToObject(oE), "Message") == 514 && lInEvent)
		{
			lInEvent = false;
			EventReturnValue = 1;
			IVarPut(oJoinedSLE, "lSendFromButton", true);
			PostMessage((void*)__InternalSend(new __Usual(oJoinedSLE), "handle", new __Usual[0]), nMessage, 0u, 0);

			return 1;
		}
		else if (IVarGet(__Usual.ToObject(oE), "Message") == 513)
		{
			lInEvent = true;
		}
		return base.Dispatch(oE);
	}
}
