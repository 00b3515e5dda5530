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
            bool b = value;
            lUseResource = b;
        }
    }

    public virtual __Usual AssignBitmap(__Usual xImage)
    {
        object b = default;
        string l = "";
        bool n = !Empty(xImage);
        if (n)
        {
            bool r = IsInstanceOfUsual(xImage, (string)ResourceSymbols._bitmap);
            if (r)
            {
                b = __Usual.ToObject(xImage);
            }
            else
            {
                bool t = lUseResource;
                if (t)
                {
                    b = new Bitmap(new ResourceID(xImage, System.Runtime.InteropServices.Marshal.GetHINSTANCE(typeof(vorightSLE.Functions).Module)), 4096);
                }
                else
                {
                    l = XSharp.Core.Functions.Trim((string)xImage) + ".bmp";
                    b = new wmBitmapFromDisk(l);
                }
            }
            Caption = "";
            ((Button)this).Image = b;
        }
        return new __Usual(b);
    }

    public virtual __Usual AssignIcon(string sResourceName)
    {
        object b = new Icon(new ResourceID(sResourceName, System.Runtime.InteropServices.Marshal.GetHINSTANCE(typeof(vorightSLE.Functions).Module)));
        bool l = __InternalSend(b, "Handle") != System.IntPtr.Zero;
        if (l)
        {
            Caption = "";
            ((Button)this).Image = b;
        }
        return new __Usual(b);
    }

    public override __Usual Dispatch(params __Usual[] b)
    {
        int l = b?.Length ?? 0;
        __Usual n = l >= 1 ? b[0] : __Usual._NIL;
        if (IVarGet(__Usual.ToObject(n), "Message") == 135)
        {
            return 1;
        }
        return base.Dispatch(n);
    }

}
