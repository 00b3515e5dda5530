/*
 * Push button that clears its caption and shows an image instead. AssignBitmap accepts an existing
 * bitmap object, a resource name or a file base name, choosing between the last two by the
 * UseResource flag. Because the flag is read at that call, UseResource must be set before
 * AssignBitmap. AssignIcon loads an icon resource from the module of vorightSLE.Functions, and
 * Dispatch answers message 135 itself.
 */
using System;
using XSharp;
using VO;
using static XSharp.RT.Functions;

public class wmNewBitmapButton : PushButton
{
    public wmNewBitmapButton(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
    {
    }

    protected bool lUseResource;

    public virtual bool UseResource
    {
        set
        {
            lUseResource = value;
        }
    }

    public virtual __Usual AssignBitmap(__Usual xImage)
    {
        object oImage = default;
        string cFileName = "";
        // Empty input leaves the button unchanged and returns a usual wrapping null.
        if (!Empty(xImage))
        {
            if (IsInstanceOfUsual(xImage, (string)ResourceSymbols._bitmap))
            {
                oImage = __Usual.ToObject(xImage);
            }
            else
            {
                if (lUseResource)
                {
                    // The resource is looked up in this module's instance, and 4096 is passed
                    // through unchanged.
                    oImage = new Bitmap(new ResourceID(xImage, System.Runtime.InteropServices.Marshal.GetHINSTANCE(typeof(vorightSLE.Functions).Module)), 4096);
                }
                else
                {
                    // Trim drops trailing blanks, so "Logo " becomes "Logo.bmp".
                    cFileName = XSharp.Core.Functions.Trim((string)xImage) + ".bmp";
                    oImage = new wmBitmapFromDisk(cFileName);
                }
            }
            Caption = "";
            ((Button)this).Image = oImage;
        }
        return new __Usual(oImage);
    }

    public virtual __Usual AssignIcon(string sResourceName)
    {
        object oIcon = new Icon(new ResourceID(sResourceName, System.Runtime.InteropServices.Marshal.GetHINSTANCE(typeof(vorightSLE.Functions).Module)));
        // The icon is applied only when its handle is non-zero, but the object is returned either
        // way.
        if (__InternalSend(oIcon, "Handle") != System.IntPtr.Zero)
        {
            Caption = "";
            ((Button)this).Image = oIcon;
        }
        return new __Usual(oIcon);
    }

    public override __Usual Dispatch(params __Usual[] args)
    {
        int nArgs = args?.Length ?? 0;
        __Usual oEvent = nArgs >= 1 ? args[0] : __Usual._NIL;
        // Message 135 returns 1 and bypasses base.Dispatch.
        if (IVarGet(__Usual.ToObject(oEvent), "Message") == 135)
        {
            return 1;
        }
        return base.Dispatch(oEvent);
    }

}
