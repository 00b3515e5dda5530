using System.Globalization;
using XSharp;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Win32 = VOWin32APILibrary.Functions;

public unsafe partial class rightSLE
{
    /// <summary>
    /// Sets defaults first; the assignments below then override some of them.
    /// </summary>
    public rightSLE(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
    {
        SetDefaults();
        nDirection = 1;     // Enter moves to the next field
        symMethod = new __Symbol("ShowCalendar");
        symCalcMethod = new __Symbol("ShowCalc");
        symCalcClass = new __Symbol("PopUpCalc");
        symCalandarClass = new __Symbol("dlgPECalendar");
        symImageType = new __Symbol("ICON");
        // The template character follows the current thousands separator setting, not a fixed
        // character.
        cTemplateChar = Core.Chr(Core.SetThousandSep());
        // .NET counts Sunday as 0, so adding 1 gives the 1 to 7 range with Sunday as 1, as DoW
        // does; Monday (1) becomes 2.
        FirstDayoftheWeek = (uint)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 1;
        lAllowcutandPaste = true;
    }

    public virtual void ShowCalendar(params __Usual[] args)
    {
        dlgPECalendar oCalendar;

        // Without a button press, lDoubleAsToday fills in today's date instead of opening the
        // calendar.
        if (lDoubleAsToday && !lSendFromButton)
        {
            this.Value = RT.Today();
            this.Modified = true;
        }
        else
        {
            // The calendar needs a Window as its owner; otherwise the owner's own Owner is used.
            if (RT.IsInstanceOf(__Usual.ToObject(this.Owner), "Window"))
            {
                oCalendar = (dlgPECalendar)RT.CreateInstance(symCalandarClass, this.Owner, new __Usual(this));
            }
            else
            {
                oCalendar = (dlgPECalendar)RT.CreateInstance(symCalandarClass, RT.IVarGet(__Usual.ToObject(this.Owner), "Owner"), new __Usual(this));
            }
            oCalendar.Show();
            // An empty selected date means the calendar was left without a choice, so Value stays
            // unchanged.
            if (!oCalendar.dSelected.IsEmpty)
            {
                this.Value = oCalendar.dSelected;
                this.Modified = true;
            }
            Win32.SetFocus(this.Handle());
        }
        // Reset on every path, so a button press only affects this one call.
        lSendFromButton = false;
    }

    public virtual void SetOrigin(VO.Window oDlg)
    {
        // the popup opens below the field
        VO.Point oPoint = (VO.Point)__Usual.ToObject(this.Origin);
        // Example: field origin Y 200 and dialog height 150 give dialog origin Y 50.
        oDlg.Origin = new __Usual(new VO.Point(oPoint.X, oPoint.Y - (int)RT.IVarGet(__Usual.ToObject(oDlg.Size), "Height")));
    }
}
