/*
 * Adds two keyboard shortcuts to a date edit. Releasing Space fills in today's date, and releasing
 * F4 opens the calendar through ShowCalendar. Other events go to the base Dispatch.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;
using Xs = global::XSharp;

public class DateSleNoPB : rightSLE
{
    public DateSleNoPB(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
    {
    }

    private const int WM_KEYUP = 0x0101;
    private const int VK_SPACE = 0x20;
    private const int VK_F4 = 0x73;

    public override __Usual Dispatch(params __Usual[] args)
    {
        __Usual oEvent = (args != null && args.Length >= 1) ? args[0] : __Usual._NIL;

        // The message and key are read as "uMsg" and "wparam" here, while the other controls read
        // "Message".
        if (IVarGet(__Usual.ToObject(oEvent), "uMsg") == (__Usual)WM_KEYUP)
        {
            if (IVarGet(__Usual.ToObject(oEvent), "wparam") == (__Usual)VK_SPACE)
            {
                Value = Today();
                // Returning 1 keeps the base Dispatch from also handling the key.
                return 1;
            }
            else if (IVarGet(__Usual.ToObject(oEvent), "wparam") == (__Usual)VK_F4)
            {
                ShowCalendar();
                return 1;
            }
        }

        return base.Dispatch(oEvent);
    }
}
