/*
 * Overrides ProcessEnter on rightSLE so that, when it runs, keyboard focus moves to the owner's
 * window.
 */
using XSharp;
using XSharp.RT;

public class PECalendarSLE : rightSLE
{
    public PECalendarSLE(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
    {
    }

    [XSharp.Internal.ClipperCallingConventionAttribute(new string[] { })]
    public override unsafe int ProcessEnter(
        params __Usual[] b
    )
    {
            // The owner's handle comes from a late-bound, argument-free "handle" call and is cast
            // to a pointer for the Win32 SetFocus call.
            VOWin32APILibrary.Functions.SetFocus((void*)XSharp.RT.Functions.__InternalSend(this.Owner, "handle", new __Usual[0]));
		return 1;
        }
}
