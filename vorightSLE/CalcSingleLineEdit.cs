/*
 * Subclasses SingleLineEdit so that keystrokes are routed to the owner window through SendMessage
 * on the owner's Handle. Message 135 with wParam 13 and the operator characters are sent to the
 * owner as message 258 with lParam 1, then consumed here. Message 273 with WParam 27 becomes
 * message 273 with wParam 2 on the owner. Digits, period, comma and character code 8 are sent to
 * the owner with lParam 0 and still reach the base edit, while any other character is swallowed.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;

public class CalcSingleLineEdit : SingleLineEdit
{
    public CalcSingleLineEdit(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
    {
    }

    public override unsafe __Usual Dispatch(params __Usual[] args)
    {
        // Only the first argument is read as the event; with no arguments it is NIL.
        int nArgs = args?.Length ?? 0;
        __Usual oEvent = nArgs >= 1 ? args[0] : __Usual._NIL;
        // Returning 1 skips base.Dispatch, so the edit itself never processes this event.
        if (IVarGet(__Usual.ToObject(oEvent), "Message") == 135 && IVarGet(__Usual.ToObject(oEvent), "wParam") == 13)
        {
            VOWin32APILibrary.Functions.SendMessage((void*)__InternalSend(Owner, "Handle"), 258, (uint)IVarGet(__Usual.ToObject(oEvent), "wParam"), 1);
            return 1;
        }
        else
        {
            if (IVarGet(__Usual.ToObject(oEvent), "Message") == 273 && IVarGet(__Usual.ToObject(oEvent), "WParam") == 27)
            {
                VOWin32APILibrary.Functions.SendMessage((void*)__InternalSend(Owner, "Handle"), 273, 2, 0);
                return 1;
            }
            else
            {
                if (IVarGet(__Usual.ToObject(oEvent), "Message") == 258)
                {
                    // Accepted characters are forwarded and then fall through to base.Dispatch
                    // below, so they also appear in the edit.
                    if (XSharp.Core.Functions.Instr(XSharp.Core.Functions.Chr((uint)IVarGet(__Usual.ToObject(oEvent), "wParam")), "\u00080123456789.,"))
                    {
                        VOWin32APILibrary.Functions.SendMessage((void*)__InternalSend(Owner, "Handle"), 258, (uint)IVarGet(__Usual.ToObject(oEvent), "wParam"), 0);
                    }
                    else
                    {
                        // Operator characters go only to the owner; every other character ends at
                        // the return 1 below without reaching the control.
                        if (XSharp.Core.Functions.Instr(XSharp.Core.Functions.Chr((uint)IVarGet(__Usual.ToObject(oEvent), "wParam")), "cC+*-/="))
                        {
                            VOWin32APILibrary.Functions.SendMessage((void*)__InternalSend(Owner, "Handle"), 258, (uint)IVarGet(__Usual.ToObject(oEvent), "wParam"), 1);
                            return 1;
                        }
                        return 1;
                    }
                }
                return base.Dispatch(oEvent);
            }
        }
    }

}
