using XSharp;
using XSharp.RT;

public class PECalendarSLE : rightSLE
{
    [XSharp.Internal.ClipperCallingConventionAttribute(new string[] { })]
    public override unsafe int ProcessEnter(
        params __Usual[] b
    )
    {
            VOWin32APILibrary.Functions.SetFocus((void*)XSharp.RT.Functions.__InternalSend(this.Owner, "handle", new __Usual[0]));
		return 1;
        }
}
