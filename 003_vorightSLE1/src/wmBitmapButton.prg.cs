using XSharp;
using VO;
using static XSharp.RT.Functions;

public class wmBitmapButton : PushButton
{
    public wmBitmapButton(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
    {
    }

    public bool lDown;

    public unsafe void* hBitmapUp;

    public unsafe void* hBitmapDown;

    public bool lTwoState;

    public bool lInState;

    public override unsafe __Usual Destroy(params __Usual[] b)
    {
        VOWin32APILibrary.Functions.DeleteObject(hBitmapUp);
        VOWin32APILibrary.Functions.DeleteObject(hBitmapDown);
        hBitmapUp = null;
        hBitmapDown = null;
        return base.Destroy();
    }

    public override unsafe __Usual Dispatch(params __Usual[] b)
    {
        int l = b?.Length ?? 0;
        __Usual n = l >= 1 ? b[0] : __Usual._NIL;
        if (IVarGet(__Usual.ToObject(n), "Message") == 7)
        {
            SetFocus();
        }
        else
        {
            if (IVarGet(__Usual.ToObject(n), "Message") == 243)
            {
                if (lTwoState)
                {
                    if (IVarGet(__Usual.ToObject(n), "wParam") == 1 && !(lDown))
                    {
                        lInState = true;
                        lDown = true;
                    }
                    else
                    {
                        if (IVarGet(__Usual.ToObject(n), "wParam") != 1 && lInState)
                        {
                            lInState = false;
                        }
                        else
                        {
                            if (IVarGet(__Usual.ToObject(n), "wParam") != 1)
                            {
                                lDown = false;
                            }
                        }
                    }
                }
                else
                {
                    lDown = IVarGet(__Usual.ToObject(n), "wParam") == 1;
                }
                VOWin32APILibrary.Functions.InvalidateRect(Handle(), null, true);
            }
            else
            {
                if (IVarGet(__Usual.ToObject(n), "Message") == 135)
                {
                    return 1;
                }
            }
        }
        return base.Dispatch(n);
    }

    public override unsafe __Usual Expose(params __Usual[] b)
    {
        int l = b?.Length ?? 0;
        __Usual n = l >= 1 ? b[0] : __Usual._NIL;
        void* r = VOWin32APILibrary.Functions.GetDC(Handle());
        _winRECT t;
        VOWin32APILibrary.Functions.GetClientRect(Handle(), &t);
        void* u = VOWin32APILibrary.Functions.CreateCompatibleDC(r);
        if (lDown)
        {
            VOWin32APILibrary.Functions.SelectObject(u, hBitmapDown);
        }
        else
        {
            VOWin32APILibrary.Functions.SelectObject(u, hBitmapUp);
        }
        VOWin32APILibrary.Functions.BitBlt(r, t.left, t.top, t.right, t.bottom, u, 0, 0, 13369376u);
        VOWin32APILibrary.Functions.DeleteDC(u);
        VOWin32APILibrary.Functions.ReleaseDC(Handle(), r);
        VOWin32APILibrary.Functions.ValidateRect(Handle(), null);
        return __Usual._NIL;
    }

}
