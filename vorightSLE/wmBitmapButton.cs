/*
 * Draws a push button from two bitmap handles, showing hBitmapDown while lDown is set and
 * hBitmapUp otherwise. Dispatch updates lDown from message 243, with an optional two-state mode
 * that latches the down image, and then invalidates the control so Expose repaints it. Expose
 * copies the selected bitmap onto the client area through a memory DC. Destroy deletes both
 * handles, so they are assigned before painting and must not be deleted elsewhere.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;

public class wmBitmapButton : PushButton
{
    public wmBitmapButton(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
    {
    }

    /// <summary>
    /// Chooses which bitmap Expose paints.
    /// </summary>
    public bool lDown;

    public unsafe void* hBitmapUp;

    public unsafe void* hBitmapDown;

    /// <summary>
    /// When set, a press keeps lDown true across one release instead of following wParam directly.
    /// </summary>
    public bool lTwoState;

    /// <summary>
    /// Set by the press that latches lDown, so the next release only clears this flag and a later
    /// release clears lDown.
    /// </summary>
    public bool lInState;

    public override unsafe __Usual Destroy(params __Usual[] args)
    {
        VOWin32APILibrary.Functions.DeleteObject(hBitmapUp);
        VOWin32APILibrary.Functions.DeleteObject(hBitmapDown);
        // Cleared after deletion so the deleted handles are not reused.
        hBitmapUp = null;
        hBitmapDown = null;
        return base.Destroy();
    }

    public override unsafe __Usual Dispatch(params __Usual[] args)
    {
        int nArgs = args?.Length ?? 0;
        __Usual oEvent = nArgs >= 1 ? args[0] : __Usual._NIL;
        // Message 7 sets focus and still continues to base.Dispatch.
        if (IVarGet(__Usual.ToObject(oEvent), "Message") == 7)
        {
            SetFocus();
        }
        else
        {
            if (IVarGet(__Usual.ToObject(oEvent), "Message") == 243)
            {
                // Two-state trace: wParam 1 sets lInState and lDown; wParam 0 clears only
                // lInState; wParam 1 again changes nothing; wParam 0 then clears lDown.
                if (lTwoState)
                {
                    if (IVarGet(__Usual.ToObject(oEvent), "wParam") == 1 && !(lDown))
                    {
                        lInState = true;
                        lDown = true;
                    }
                    else
                    {
                        if (IVarGet(__Usual.ToObject(oEvent), "wParam") != 1 && lInState)
                        {
                            lInState = false;
                        }
                        else
                        {
                            if (IVarGet(__Usual.ToObject(oEvent), "wParam") != 1)
                            {
                                lDown = false;
                            }
                        }
                    }
                }
                else
                {
                    lDown = IVarGet(__Usual.ToObject(oEvent), "wParam") == 1;
                }
                // The whole client area is invalidated so Expose redraws with the current bitmap.
                VOWin32APILibrary.Functions.InvalidateRect(Handle(), null, true);
            }
            else
            {
                if (IVarGet(__Usual.ToObject(oEvent), "Message") == 135)
                {
                    // Message 135 is answered with 1 without base handling.
                    return 1;
                }
            }
        }
        return base.Dispatch(oEvent);
    }

    public override unsafe __Usual Expose(params __Usual[] args)
    {
        int nArgs = args?.Length ?? 0;
        __Usual oEvent = nArgs >= 1 ? args[0] : __Usual._NIL;
        // The window DC is drawn into directly and released at the end, and the memory DC is
        // deleted after the copy.
        void* hDC = VOWin32APILibrary.Functions.GetDC(Handle());
        _winRECT rcClient;
        VOWin32APILibrary.Functions.GetClientRect(Handle(), &rcClient);
        void* hMemDC = VOWin32APILibrary.Functions.CreateCompatibleDC(hDC);
        if (lDown)
        {
            VOWin32APILibrary.Functions.SelectObject(hMemDC, hBitmapDown);
        }
        else
        {
            VOWin32APILibrary.Functions.SelectObject(hMemDC, hBitmapUp);
        }
        // The client rect starts at 0,0, so right and bottom serve as the copy width and height.
        VOWin32APILibrary.Functions.BitBlt(hDC, rcClient.left, rcClient.top, rcClient.right, rcClient.bottom, hMemDC, 0, 0, 13369376u);
        VOWin32APILibrary.Functions.DeleteDC(hMemDC);
        VOWin32APILibrary.Functions.ReleaseDC(Handle(), hDC);
        // Marks the client area as painted so no further paint is requested for it.
        VOWin32APILibrary.Functions.ValidateRect(Handle(), null);
        return __Usual._NIL;
    }

}
