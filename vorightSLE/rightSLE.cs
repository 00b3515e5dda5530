/*
 * Extends a single-line edit control with an optional side button, focus movement on Enter and the
 * arrow keys, digit-by-digit numeric editing, date shortcut keys and the locale currency symbol.
 * Dispatch sees each window event first. It sends Ctrl+X, C, V and Z to the clipboard helpers,
 * Enter and Up/Down to ProcessEnter and ProcessArrow, date-picture keys to CalKeyDown or a context
 * menu, and numeric-picture keys to ProcessNum, which rebuilds the text and reformats it through
 * SetField. The button built by AssignImage is kept in ButtonControl, and the position, alignment,
 * read-only, enable, hide, show and destroy members forward their changes to it when it exists.
 * The static Default values reach an instance only when SetDefaults copies them.
 */
using System;
using System.Runtime.InteropServices;
using XSharp;
using RT = XSharp.RT.Functions;
using Core = XSharp.Core.Functions;
using Win32 = VOWin32APILibrary.Functions;

public unsafe partial class rightSLE : VO.SingleLineEdit
{
    /// <summary>
    /// Windows message and virtual-key codes that Dispatch and ProcessNum compare against the
    /// event's umsg and wParam.
    /// </summary>
    private const uint WM_KEYDOWN = 0x0100;
    private const uint WM_KEYUP = 0x0101;
    private const uint WM_CHAR = 0x0102;
    private const uint WM_COMMAND = 0x0111;
    private const uint WM_GETDLGCODE = 0x0087;
    private const uint WM_LBUTTONDBLCLK = 0x0203;
    private const uint WM_RBUTTONDOWN = 0x0204;
    private const uint WM_RBUTTONUP = 0x0205;
    private const uint EM_GETSEL = 0x00B0;
    private const uint EM_SETSEL = 0x00B1;
    private const uint EM_SETREADONLY = 0x00CF;
    private const uint ES_READONLY = 0x0800;
    private const uint VK_BACK = 8;
    private const uint VK_TAB = 9;
    private const uint VK_RETURN = 13;
    private const uint VK_SHIFT = 16;
    private const uint VK_CONTROL = 17;
    private const uint VK_MENU = 18;
    private const uint VK_END = 35;
    private const uint VK_HOME = 36;
    private const uint VK_LEFT = 37;
    private const uint VK_UP = 38;
    private const uint VK_RIGHT = 39;
    private const uint VK_DOWN = 40;
    private const uint VK_INSERT = 45;
    private const uint VK_DELETE = 46;
    private const uint VK_ADD = 107;
    private const uint VK_SUBTRACT = 109;
    /// <summary>
    /// The SWP flags let AssignImage change only the width of the edit window through SetWindowPos,
    /// without moving it, changing its z-order or activating it.
    /// </summary>
    private const uint SWP_NOMOVE = 0x0002;
    private const uint SWP_NOZORDER = 0x0004;
    private const uint SWP_NOACTIVATE = 0x0010;
    /// <summary>
    /// CF_TEXT is the clipboard format rslePaste requests; the LOCALE values choose what
    /// GetLocaleInfo returns in CurrencySymbol.
    /// </summary>
    private const uint CF_TEXT = 1;
    private const uint LOCALE_USER_DEFAULT = 0x0400;
    private const uint LOCALE_SCURRENCY = 20;
    private const uint LOCALE_ICURRENCY = 27;

    /// <summary>
    /// Class-wide defaults that SetDefaults copies into an instance. Changing them afterwards does
    /// not affect an instance that has already copied them. DefaultFocusBehavior becomes wFocusSel,
    /// whose values 0 to 3 pick the caret placement in FocusChange.
    /// </summary>
    private static bool DefaultTurnOffEnter = false;
    private static bool DefaultTurnOffArrows = true;
    private static bool DefaultOBeyFocusRules = false;
    private static int DefaultFocusBehavior = 2;
    private static bool DefaultNumericFocus = false;

    /// <summary>
    /// Holds the button created by AssignImage, or null when no image has been assigned. Every
    /// member that forwards to the button checks for null first.
    /// </summary>
    protected object ButtonControl;
    /// <summary>
    /// Set when '-' is typed while the value is zero, so that the next digit produces a negative
    /// number. SetField clears it once it has formatted a non-zero value.
    /// </summary>
    protected bool lTurnNegative;
    /// <summary>
    /// True while the whole text is selected; ProcessNum then replaces the entire value with the
    /// key instead of inserting it.
    /// </summary>
    protected bool lAllSelected;
    protected bool lObeyFocusRuleAlways;
    protected bool lTurnOffEnter;
    protected bool lturnOffArrows;
    protected bool lAllowcutandPaste;
    protected bool lAllowNumericFocus;
    /// <summary>
    /// Characters that SetField strips before it parses the text and that rslePaste does not send
    /// on. CurrencySymbol appends the locale currency symbol here.
    /// </summary>
    protected string cTemplateChar;
    protected bool lTruePicture;
    protected bool lDoubleAsToday;
    /// <summary>
    /// Caret start saved by FocusChange when focus is lost, and restored on the next focus gain
    /// when lRememberPosition is set.
    /// </summary>
    protected int nLastPosition;
    protected bool lUseResourcesforIcons;
    protected __Symbol symImageType;
    protected bool lUseOldButtons;
    /// <summary>
    /// Currency symbol read by CurrencySymbol; ProcessNum replaces it with blanks before it parses
    /// the text.
    /// </summary>
    protected string cCurSymbol;
    protected int nCurrencyPos;
    protected wmDateRange oDateRange;
    /// <summary>
    /// Last alignment accepted by OwnerAlignment, or 0 when neither the form surface nor the parent
    /// is a Window. Origin and AssignImage set it to 0 for a moment and then restore it.
    /// </summary>
    protected int nOwneralignment;
    /// <summary>
    /// When set, assigning a picture that looks numeric also forces the edit string type to "N".
    /// </summary>
    protected bool lTurnNumericPictureNumeric;
    protected __Array aCalendarHoliday;
    public bool lAlignCalendarLeft;
    public uint FirstDayoftheWeek;
    /// <summary>
    /// Direction for Enter in ProcessEnter: 1 moves to the next tab stop, 2 to the previous one,
    /// any other value leaves Enter unhandled.
    /// </summary>
    public int nDirection;
    /// <summary>
    /// Name of a method on this object that is sent on a date double-click or from the Calendar
    /// menu item. Dispatch checks with IsMethod before it sends it.
    /// </summary>
    public __Symbol symMethod;
    public __Symbol symCalcMethod;
    public bool lSendFromButton;
    public bool lRememberPosition;
    public __Symbol symCalcClass;
    public __Symbol symCalandarClass;

    /// <summary>
    /// Value read from the user locale by CurrencySymbol; it stays 0 until that method has run.
    /// </summary>
    public virtual int CurrencyPosition
    {
        get { return nCurrencyPos; }
    }

    public virtual wmDateRange DateRange
    {
        get { return oDateRange; }
        set { oDateRange = value; }
    }

    /// <summary>
    /// ProcessNum does not read this flag, but Dispatch clears it for as long as the Calendar menu
    /// item runs symMethod and then restores it.
    /// </summary>
    public virtual bool DoubleAsToday
    {
        set
        {
            if (!RT.IsNil(value))
            {
                lDoubleAsToday = value;
            }
        }
    }

    public override __Usual FieldSpec
    {
        set
        {
            // The text is reset only when a spec or an edit string is already in place; a control
            // that has neither is left alone.
            if ((object)oFieldSpec != null || !RT.Empty(new __Usual(oEditString)))
            {
                // necessary before switch fieldspec types.
                this.TextValue = "";
            }
            // Assigning Picture goes through this class's Picture setter, so the outgoing field
            // spec also gets an empty picture before it is replaced.
            Picture = "";
            base.FieldSpec = value;
        }
    }

    public virtual __Array Holiday
    {
        get { return aCalendarHoliday; }
        set { aCalendarHoliday = value; }
    }

    public virtual bool ObeyFocus
    {
        set
        {
            if (!RT.IsNil(value))
            {
                lObeyFocusRuleAlways = value;
            }
        }
    }

    public override __Usual Origin
    {
        set
        {
            int nDX, nDY;
            int nAlignment = nOwneralignment;
            VO.Point oP;

            // Alignment is set to 0 for the move and assigned again at the end. Reassigning it
            // sends __AddAlign again for this control and for its button.
            if (nAlignment != 0)
            {
                this.OwnerAlignment = 0;
            }
            if (ButtonControl != null)
            {
                // The button moves by the same offset as the edit so it stays beside it. Moving
                // from (100,50) to (120,40) gives nDX -20 and nDY 10, so a button at (300,49) goes
                // to (320,39).
                nDX = (int)(RT.IVarGet(__Usual.ToObject(base.Origin), "X") - RT.IVarGet(__Usual.ToObject(value), "X"));
                nDY = (int)(RT.IVarGet(__Usual.ToObject(base.Origin), "Y") - RT.IVarGet(__Usual.ToObject(value), "Y"));
                oP = (VO.Point)__Usual.ToObject(RT.IVarGet(ButtonControl, "Origin"));
                oP.X = checked(oP.X - nDX);
                oP.Y = checked(oP.Y - nDY);
                RT.IVarPut(ButtonControl, "Origin", new __Usual(oP));
            }
            base.Origin = value;
            // now restore
            if (nAlignment != 0)
            {
                this.OwnerAlignment = nAlignment;
            }
        }
    }

    public override __Usual OwnerAlignment
    {
        set
        {
            // Alignment is registered with the form surface when that is a Window, otherwise with
            // the parent. When neither is a Window nothing is registered and the stored value
            // falls back to 0.
            if (!RT.IsInstanceOf(oFormSurface, "Window") && !RT.IsInstanceOf(oParent, "Window"))
            {
                nOwneralignment = 0;
            }
            else
            {
                if (RT.IsInstanceOf(oFormSurface, "Window"))
                {
                    RT.Send(new __Usual(oFormSurface), "__AddAlign", new __Usual(this), value);
                    // The button gets the same alignment value so that the owner moves or resizes
                    // both controls together.
                    if (ButtonControl != null)
                    {
                        RT.Send(new __Usual(oFormSurface), "__AddAlign", new __Usual(ButtonControl), value);
                    }
                }
                else
                {
                    RT.Send(new __Usual(oParent), "__AddAlign", new __Usual(this), value);
                    if (ButtonControl != null)
                    {
                        RT.Send(new __Usual(oParent), "__AddAlign", new __Usual(ButtonControl), value);
                    }
                }
                nOwneralignment = (int)value;
            }
        }
    }

    public virtual object ButtonObject
    {
        get { return ButtonControl; }
    }

    public override __Usual Picture
    {
        set
        {
            // The existing picture is cleared first, so the new one builds its template from
            // scratch.
            if ((object)oFieldSpec != null || !RT.Empty(new __Usual(oEditString)))
            {
                base.Picture = "";
            }
            // The picture is also written into the field spec, which keeps the two in step for
            // later Transform calls in SetField.
            if (RT.IsInstanceOf(oFieldSpec, "FieldSpec") && (object)oFieldSpec != null)
            {
                RT.IVarPut(oFieldSpec, "picture", value);
            }
            base.Picture = value;
            // A picture counts as numeric when it has a '9' anywhere, or a '.' without a leading
            // "@R" (case-insensitive). "999.99" and "@R 99.99" qualify through the '9', "XX.XX"
            // qualifies through the '.', and "@R XX.XX" does not.
            if (Core.Instr("9", (string)value) || (Core.Instr(".", (string)value) && Core.Upper(Core.Left((string)value, 2)) != "@R"))
            {
                if (lTurnNumericPictureNumeric)
                {
                    oEditString.Type = "N";
                }
            }
        }
    }

    public virtual bool ProcessArrowKeys
    {
        set
        {
            if (!RT.IsNil(value))
            {
                // Stored inverted: assigning true clears lturnOffArrows, so Dispatch sends Up and
                // Down to ProcessArrow.
                lturnOffArrows = !value;
            }
        }
    }

    public virtual bool ProcessNumericFocus
    {
        set
        {
            if (!RT.IsNil(value))
            {
                lAllowNumericFocus = value;
            }
        }
    }

    public virtual bool ProcessEnterKey
    {
        set
        {
            if (!RT.IsNil(value))
            {
                // Stored inverted: assigning true clears lTurnOffEnter, so Dispatch sends Return
                // to ProcessEnter.
                lTurnOffEnter = !value;
            }
        }
    }

    public override __Usual ReadOnly
    {
        set
        {
            // When ValidateControl succeeds, the window's read-only state is changed by message.
            // Otherwise only the style bits change, which are taken up when the window is created.
            if ((bool)this.ValidateControl())
            {
                // make it readonly dynamically
                Win32.SendMessage(this.Handle(), EM_SETREADONLY, (uint)value, 0);
            }
            else
            {
                if ((bool)value)
                {
                    dwStyle = dwStyle | ES_READONLY;
                }
                else
                {
                    dwStyle = dwStyle & ~ES_READONLY;
                }
            }
            // The button follows the read-only state: it is disabled while the edit is read-only
            // and enabled again when that is cleared.
            if ((bool)value)
            {
                if (ButtonControl != null)
                {
                    RT.Send(new __Usual(ButtonControl), "disable");
                }
            }
            else
            {
                if (ButtonControl != null)
                {
                    RT.Send(new __Usual(ButtonControl), "enable");
                }
            }
        }
    }

    public static bool DefaultProcessEnter
    {
        // The public defaults use the opposite sense of the private ones: DefaultProcessEnter true
        // means DefaultTurnOffEnter false.
        get { return !DefaultTurnOffEnter; }
        set { DefaultTurnOffEnter = !value; }
    }

    public static bool DefaultProcessArrows
    {
        get { return !DefaultTurnOffArrows; }
        set { DefaultTurnOffArrows = !value; }
    }

    public static int DefaultSelectionOnFocus
    {
        get { return DefaultFocusBehavior; }
        set { DefaultFocusBehavior = value; }
    }

    public static bool DefaultObeyFocusRulesAlways
    {
        get { return DefaultOBeyFocusRules; }
        set { DefaultOBeyFocusRules = value; }
    }

    public static bool DefaultAllowNumericFocus
    {
        get { return DefaultNumericFocus; }
        set { DefaultNumericFocus = value; }
    }

    public override __Usual Selection
    {
        set
        {
            // Only applied when ValidateControl succeeds; otherwise the assignment is ignored.
            // Start goes into wParam and Finish into lParam of EM_SETSEL.
            if ((bool)this.ValidateControl())
            {
                Win32.SendMessage(this.Handle(), EM_SETSEL, (uint)RT.IVarGet(__Usual.ToObject(value), "Start"), (int)RT.IVarGet(__Usual.ToObject(value), "Finish"));
            }
        }
    }

    public virtual string TrimValue
    {
        get
        {
            string cValue = "";
            // An empty value gives "", a character value is trimmed on both sides, and any other
            // type is converted with NTrim.
            if (RT.Empty(this.Value))
            {
                cValue = "";
            }
            else if (RT.ValType(this.Value) == "C")
            {
                cValue = Core.AllTrim((string)this.Value);
            }
            else
            {
                cValue = RT.NTrim(this.Value);
            }
            return cValue;
        }
    }

    public virtual string TYPE
    {
        set { oEditString.Type = value; }
    }

    public override __Usual Value
    {
        get
        {
            // With a numeric field spec the value is parsed from the displayed text through the
            // spec's Val method. This means it reflects digits that ProcessNum wrote into
            // TextValue while it kept uValue unchanged.
            if (__Usual.ToObject(this.FieldSpec) != null && RT.IVarGet(__Usual.ToObject(this.FieldSpec), "Valtype") == (__Usual)"N")
            {
                return RT.Send(this.FieldSpec, "Val", this.TextValue);
            }
            else
            {
                return base.Value;
            }
        }
    }

    public virtual string ZeroPad
    {
        get
        {
            // A character value is converted with Val first, then zero-padded to the control's
            // Length; for example, "42" with Length 5 gives "00042".
            return RT.ValType(this.Value) == "C" ? RT.StrZero(RT.Val((string)this.Value), (int)this.Length) : RT.StrZero(this.Value, (int)this.Length);
        }
    }

    public virtual void AssignImage(string xImage)
    {
        VO.Point oPoint;
        VO.Dimension oDim;
        string cTmp = "";
        __Psz pszName;
        // Instance handle of this module, used to load the old-style button bitmaps by resource
        // name.
        void* hInstance = (void*)Marshal.GetHINSTANCE(typeof(rightSLE).Module);

        // This only assign an image in the right section of the SLE
        oPoint = new VO.Point(RT.IVarGet(__Usual.ToObject(this.Origin), "X"), RT.IVarGet(__Usual.ToObject(this.Origin), "Y"));
        // Position and size are read before the alignment is cleared and the edit is narrowed, so
        // the button is placed against the original full width.
        oDim = new VO.Dimension(RT.IVarGet(__Usual.ToObject(this.Size), "width"), RT.IVarGet(__Usual.ToObject(this.Size), "height"));

        int nAlignment = nOwneralignment;
        if (nAlignment != 0)        // so that AssignIcon() code works
        {
            this.OwnerAlignment = 0;
        }

        if (lUseOldButtons)
        {
            // we omit the last 2 digit of the image and add "UP"
            cTmp = Core.Left(xImage, checked(RT.Len(xImage) - 2u));

            // Old-style button: it takes the last 28 pixels of the edit, starting one pixel higher
            // and one pixel taller. An edit at X 10 that is 200 wide gets a button at X 182, and
            // the edit shrinks to 172.
            oPoint.Y = checked(oPoint.Y - 1);
            oPoint.X = checked(oPoint.X + oDim.Width - 28);
            oDim.Width = 28;  // button width
            oDim.Height = checked(oDim.Height + 1);     //height +1 (gives an ok look)

            ButtonControl = new SLEButtonOld(this.Owner, -1, new __Usual(oPoint), new __Usual(oDim), new __Usual(this));

            // Each bitmap name is built as the image name without its last two characters plus
            // "UP" or "DN", so "CALUP" loads "CALUP" and "CALDN". Each native string is freed
            // right after its load, and the handles are stored on the button.
            pszName = RT.StringAlloc(cTmp + "UP");
            RT.IVarPut(ButtonControl, "hBitmapUp", (__Usual)(IntPtr)Win32.LoadBitmap(hInstance, pszName));
            RT.MemFree((IntPtr)pszName);
            pszName = RT.StringAlloc(cTmp + "DN");
            RT.IVarPut(ButtonControl, "hBitmapDown", (__Usual)(IntPtr)Win32.LoadBitmap(hInstance, pszName));
            RT.MemFree((IntPtr)pszName);
            Win32.SetWindowPos(this.Handle(), null, 0, 0, (int)(RT.IVarGet(__Usual.ToObject(this.Size), "width") - 28), (int)RT.IVarGet(__Usual.ToObject(this.Size), "height"), SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE);
        }
        else
        {
            oPoint.Y = checked(oPoint.Y - 1);
            // New-style button: it starts at the edit's right edge with a provisional width of 33.
            // Its final width is set further down from the loaded image.
            oPoint.X = checked(oPoint.X + oDim.Width);
            oDim.Width = 33;  // button width
            oDim.Height = checked(oDim.Height + 1);     //height +1

            ButtonControl = new SLEButton(this.Owner, -1, new __Usual(oPoint), new __Usual(oDim), new __Usual(this));
            // the Owner, idItem parameters are not important, because we never reparent the button

            if (lUseResourcesforIcons)
            {
                RT.IVarPut(ButtonControl, "UseResource", true);
            }

            // Only the BITMAP symbol loads a bitmap; any other image type is loaded as an icon.
            if (symImageType == new __Symbol("BITMAP"))
            {
                RT.Send(new __Usual(ButtonControl), "AssignBitmap", xImage);
            }
            else
            {
                RT.Send(new __Usual(ButtonControl), "AssignIcon", xImage);
            }
            // Final width is the image width plus 8. The button is shifted left by that width and
            // the edit narrowed by the same amount. With a 16-pixel icon on an edit at X 10 that
            // is 200 wide, the button is 24 wide at X 186 and the edit becomes 176 wide.
            oDim.Width = (int)(RT.IVarGet(__Usual.ToObject(RT.IVarGet(__Usual.ToObject(RT.IVarGet(ButtonControl, "Image")), "Size")), "Width") + 8);

            // we calculate how much space we have for the button
            oPoint.X = checked(oPoint.X - oDim.Width);
            RT.IVarPut(ButtonControl, "Origin", new __Usual(oPoint));
            RT.IVarPut(ButtonControl, "Size", new __Usual(oDim));

            // we resize the SLE window so that the SLE+button
            Win32.SetWindowPos(this.Handle(), null, 0, 0, (int)(RT.IVarGet(__Usual.ToObject(this.Size), "width") - oDim.Width), (int)RT.IVarGet(__Usual.ToObject(this.Size), "height"), SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE);
        }

        // Reassigning the saved alignment also registers the newly created button with the owner.
        if (nAlignment != 0)
        {
            // restoring the ownerAlignment of the sle
            this.OwnerAlignment = nAlignment;
        }

        // Shows the new button if the edit is visible, and disables it if the edit is read-only or
        // disabled.
        Showpb();
    }

    /// <summary>
    /// Steps a date text by key: '+' adds a day, '-' subtracts one, and 'T' or 't' puts in today.
    /// For '+' and '-' the text must parse with CToD; an empty or unparseable date leaves
    /// everything unchanged. uValue is saved and restored around each TextValue write, so only the
    /// displayed text and Modified change, and EventReturnValue marks the key as handled.
    /// </summary>
    public virtual void CalKeyDown(params __Usual[] args)
    {
        __Usual oEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        __Date dDate;
        __Usual uOldValue;

        if (RT.IVarGet(__Usual.ToObject(oEvent), "wParam") == (__Usual)VK_ADD)
        {
            if (!RT.CToD((string)this.TextValue).IsEmpty)
            {
                dDate = RT.CToD((string)this.TextValue);
                uOldValue = uValue;
                this.TextValue = RT.DToC(dDate + 1);
                this.Modified = true;
                uValue = uOldValue;
                EventReturnValue = 1;
            }
        }
        else if (RT.IVarGet(__Usual.ToObject(oEvent), "wParam") == (__Usual)VK_SUBTRACT)
        {
            if (!RT.CToD((string)this.TextValue).IsEmpty)
            {
                dDate = RT.CToD((string)this.TextValue);
                uOldValue = uValue;
                this.TextValue = RT.DToC(dDate - 1);
                this.Modified = true;
                uValue = uOldValue;
                EventReturnValue = 1;
            }
        }
        else if (RT.IVarGet(__Usual.ToObject(oEvent), "wParam") == (__Usual)(uint)'T' || RT.IVarGet(__Usual.ToObject(oEvent), "wParam") == (__Usual)(uint)'t')
        {
            uOldValue = uValue;
            this.TextValue = RT.DToC(RT.Today());
            this.Modified = true;
            uValue = uOldValue;
            EventReturnValue = 1;
        }
    }

    /// <summary>
    /// Installs this class's formatted-string type as the edit string, passing the instance's
    /// overwrite and scroll modes, and returns the control itself.
    /// </summary>
    public override __Usual CreateFormattedString(params __Usual[] args)
    {
        int nArgs = args != null ? args.Length : 0;
        __Usual cPicture = nArgs >= 1 ? args[0] : __Usual._NIL;
        __Usual cType = nArgs >= 2 ? args[1] : __Usual._NIL;
        __Usual cDefTempl = nArgs >= 3 ? args[2] : __Usual._NIL;

        this.oEditString = new rightSLEFormattedString(new __Usual(this), cPicture, cType, wOverWrite, cDefTempl, wScrMode);

        return new __Usual(this);
    }

    /// <summary>
    /// Reads the user locale currency symbol into a 128-character native buffer. On success it
    /// stores the symbol and appends it to cTemplateChar so SetField and rslePaste skip it. A
    /// second lookup reads the currency position into nCurrencyPos. The buffer is freed before
    /// returning, and the returned symbol is the previous one if the first lookup returns 0.
    /// </summary>
    public virtual string CurrencySymbol(params __Usual[] args)
    {
        uint dwLen;
        __Psz ptrMem;
        uint nResult;

        dwLen = 128;
        ptrMem = RT.StringAlloc(Core.Replicate(" ", dwLen));
        nResult = (uint)Win32.GetLocaleInfo(LOCALE_USER_DEFAULT, LOCALE_SCURRENCY, ptrMem, (int)dwLen);
        if (nResult > 0)
        {
            cCurSymbol = Core.Left(RT.Psz2String(ptrMem), nResult);
            cTemplateChar += cCurSymbol;
        }
        nResult = (uint)Win32.GetLocaleInfo(LOCALE_USER_DEFAULT, LOCALE_ICURRENCY, ptrMem, (int)dwLen);
        if (nResult >= 0)
        {
            nCurrencyPos = (int)RT.Val(Core.Left(RT.Psz2String(ptrMem), nResult));
        }
        RT.MemFree((IntPtr)ptrMem);
        return cCurSymbol;
    }

    /// <summary>
    /// The button is destroyed before the edit, so it does not remain on the owner by itself.
    /// </summary>
    public override __Usual Destroy(params __Usual[] args)
    {
        // remove also the ownerdrawn button...
        if (ButtonControl != null)
        {
            RT.Send(new __Usual(ButtonControl), "Destroy");
        }
        return base.Destroy();
    }

    public override __Usual Disable(params __Usual[] args)
    {
        // simple trick, make it readonly, then the user can't do anything except
        // not be able to modify it.
        this.ReadOnly = true;

        if (ButtonControl != null)
        {
            RT.Send(new __Usual(ButtonControl), "disable");
        }
        return base.Disable();
    }

    /// <summary>
    /// Routes each event. A handled case returns 1, or ProcessEnter's or ProcessArrow's result, and
    /// does not reach base.Dispatch; every other case falls through to the base at the end.
    /// </summary>
    public override __Usual Dispatch(params __Usual[] args)
    {
        // I included undo (ctrl-z)
        __Usual oEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        bool lFFilter = false;
        int nTmp;
        uint dwFinish;
        bool lShiftIsDown = false;
        string cChar = "";
        string cTemp = "";
        bool lAlt = false;
        bool lCtrl = false;
        bool lTemp;

        uint umsg;
        uint wParam;

        // Message id and wParam are read once from the event and reused by every branch below.
        umsg = (uint)RT.IVarGet(__Usual.ToObject(oEvent), "umsg");
        wParam = (uint)RT.IVarGet(__Usual.ToObject(oEvent), "wParam");

        if (umsg == WM_KEYDOWN ||
            umsg == WM_KEYUP ||
            umsg == WM_CHAR)
        {
            // Modifier state is read only for keyboard messages; the high bit of GetKeyState means
            // the key is down at the moment.
            lShiftIsDown = (Win32.GetKeyState((int)VK_SHIFT) & 0x8000) != 0;
            lCtrl = (Win32.GetKeyState((int)VK_CONTROL) & 0x8000) != 0;
            lAlt = (Win32.GetKeyState((int)VK_MENU) & 0x8000) != 0;
        }
        // On key-down, letter keys arrive as their upper-case codes, so converting wParam to an
        // upper-case character lets "X" match Ctrl+X. Values above 256 give an empty cChar.
        if (wParam <= 256)
        {
            cChar = Core.Upper(Core.Chr(wParam));
        }
        else
        {
            cChar = "";
        }

        if (lAllowcutandPaste)
        {
            // Clipboard shortcuts are taken only on key-down, with Ctrl held, Alt not held, and
            // only when the control is not read-only; returning 1 keeps the base control from
            // running its own handling.
            if (RT.InList(cChar, "X", "C", "V", "Z") & lCtrl && !lAlt && !(bool)this.ReadOnly &&
                umsg == WM_KEYDOWN)
            {
                if (cChar == "X")
                {
                    // With a numeric picture, cutting goes through the edit string. The rest of
                    // the text is reformatted with SetField and the caret is put at the old
                    // selection end.
                    if (!RT.Empty(Picture) &&
                        oEditString.Type == "N")
                    {
                        oEditString.Cut();
                        dwFinish = (uint)RT.IVarGet(__Usual.ToObject(this.Selection), "Finish");
                        cTemp = (string)this.TextValue;
                        this.TextValue = SetField(cTemp, 1);
                        this.Modified = true;
                        EventReturnValue = 1;
                        this.Selection = new __Usual(new VO.Selection(dwFinish, dwFinish));
                    }
                    else
                    {
                        this.Cut();
                    }
                }
                else if (cChar == "C")
                {
                    this.Copy();
                }
                else if (cChar == "V")
                {
                    // Numeric pictures paste through rslePaste, which replays the clipboard as
                    // typed characters so ProcessNum handles each one. Character, date and
                    // unformatted controls use the plain paste.
                    if (!RT.Empty(Picture) &&
                        (oEditString.Type == "C" ||
                         oEditString.Type == "D"))
                    {
                        this.Paste();
                    }
                    else if (!RT.Empty(Picture) &&
                             oEditString.Type == "N")
                    {
                        rslePaste();
                    }
                    else
                    {
                        this.Paste();
                    }
                }
                else if (cChar == "Z")
                {
                    this.Undo();
                }
                return 1;
            }
        }

        // Everything below applies only to editable controls; a read-only control passes each
        // event straight to the base.
        if (!(bool)this.ReadOnly)
        {
            if (umsg == WM_GETDLGCODE)
            {
                // Ctrl+Return posts a double-click, which comes back into Dispatch and is handled
                // by the picture branch below. Otherwise ProcessEnter's result is returned as is,
                // so a 0 from it also skips the base dispatch.
                if (wParam == VK_RETURN)
                {
                    if (lCtrl && RT.IsMethod(this, (string)symMethod))
                    {
                        Win32.PostMessage(this.Handle(), WM_LBUTTONDBLCLK, 0, 0);
                        return 1;
                    }
                    if (!lTurnOffEnter)
                    {
                        nTmp = ProcessEnter();
                        return nTmp;
                    }
                }
            }
            else if (umsg == WM_KEYDOWN && (wParam == VK_UP || wParam == VK_DOWN))
            {
                // ProcessArrow returns 1 for Up and Down, so these keys never reach the base
                // control while arrow processing is on.
                if (!lturnOffArrows)
                {
                    nTmp = ProcessArrow(wParam);
                    return nTmp;
                }
            }
            else if (!RT.Empty(Picture) && oEditString.Type == "D")
            {
                // Date pictures: a double-click sends symMethod when that method exists; otherwise
                // it falls through to the base.
                if (umsg == WM_LBUTTONDBLCLK)
                {
                    if (RT.IsMethod(this, (string)symMethod))
                    {
                        RT.Send(new __Usual(this), symMethod);
                        return 1;
                    }
                }
                else if (umsg == WM_KEYDOWN && (wParam == VK_ADD || wParam == VK_SUBTRACT))
                {
                    CalKeyDown(oEvent);
                    return 1;
                }
                else if (umsg == WM_CHAR)
                {
                    if (wParam == 'T' || wParam == 't')
                    {
                        CalKeyDown(oEvent);
                        return 1;
                    }
                    // The '+' and '-' characters that follow those key-downs are always consumed
                    // so they never appear in the text. A beep signals that the text is not a
                    // date.
                    if (Core.Chr(wParam) == "+" ||
                        Core.Chr(wParam) == "-")
                    {
                        if (RT.CToD((string)this.TextValue).IsEmpty)
                        {
                            Win32.MessageBeep(uint.MaxValue);
                        }
                        return 1;
                    }
                }
                else if (umsg == WM_RBUTTONUP)
                {
                    // Right-button release opens a two-item menu at the position in lParam; the
                    // choice comes back as WM_COMMAND and is handled in the next branch.
                    vorightSLE.Functions.TrackContextMenu(this.Handle(), (int)RT.IVarGet(__Usual.ToObject(oEvent), "lParam"), new __Array(new __Usual[] {
                        new __Array(new __Usual[] { vorightSLE.Functions.IDM_PEDateSleContextMenu_File_Today_ID, "Today" }),
                        new __Array(new __Usual[] { vorightSLE.Functions.IDM_PEDateSleContextMenu_File_Calendar_ID, "Calendar" }) }));
                    return 1;
                }
                else if (umsg == WM_COMMAND)
                {
                    if (wParam == vorightSLE.Functions.IDM_PEDateSleContextMenu_File_Calendar_ID)
                    {
                        if (RT.IsMethod(this, (string)symMethod))
                        {
                            // lDoubleAsToday is cleared while the calendar method runs and
                            // restored afterwards, whatever it held before.
                            lTemp = lDoubleAsToday;
                            lDoubleAsToday = false;
                            RT.Send(new __Usual(this), symMethod);
                            lDoubleAsToday = lTemp;
                            EventReturnValue = 1;
                            return 1;
                        }
                    }
                    else if (wParam == vorightSLE.Functions.IDM_PEDateSleContextMenu_File_Today_ID)
                    {
                        // Unlike the 'T' key, the Today menu item assigns Value directly rather
                        // than only the displayed text.
                        this.Value = RT.Today();
                        EventReturnValue = 1;
                        return 1;
                    }
                }
            }
            else if (!RT.Empty(Picture) && (oEditString.Type == "N" ||
                     (oEditString.Type == "C" &&
                      Core.Instr("99:99", (string)Picture))))
            {
                if (umsg == WM_LBUTTONDBLCLK)
                {
                    // A double-click focuses the edit and selects everything; lAllSelected makes
                    // the next digit replace the value.
                    this.SetFocus();
                    this.Selection = new __Usual(new VO.Selection(0, -1));
                    lAllSelected = true;
                    return 1;
                }
                if (umsg == WM_KEYDOWN)
                {
                    // Navigation and delete keys go to ProcessNum. Only Backspace and Delete are
                    // consumed; Home, End, Left and Right still reach the base, so the caret moves
                    // normally.
                    if (wParam == VK_BACK ||
                        wParam == VK_END ||
                        wParam == VK_HOME ||
                        wParam == VK_LEFT ||
                        wParam == VK_RIGHT ||
                        wParam == VK_DELETE)
                    {
                        if (lAllowcutandPaste)
                        {
                            // When clipboard handling is on, Shift with Left or Right skips
                            // ProcessNum so the base control can extend the selection.
                            if (!(RT.InList(cChar, "X", "C", "V", "Z") & lCtrl) &&
                                (!lShiftIsDown ||
                                 (wParam != VK_RIGHT &&
                                  wParam != VK_LEFT)))
                            {
                                ProcessNum(__Usual.ToObject(oEvent));
                                if (wParam == VK_BACK ||
                                    wParam == VK_DELETE)
                                {
                                    lFFilter = true;
                                }
                            }
                        }
                        else
                        {
                            ProcessNum(__Usual.ToObject(oEvent));
                            if (wParam == VK_BACK ||
                                wParam == VK_DELETE)
                            {
                                lFFilter = true;
                            }
                        }
                        if (lFFilter)
                        {
                            return 1;
                        }
                    }
                }
                else if (umsg == WM_CHAR)
                {
                    if (lAllowcutandPaste)
                    {
                        // Characters that arrive with Ctrl held are consumed without being typed,
                        // since the key-down already ran the clipboard action. Every other
                        // character is handed to ProcessNum and consumed.
                        if (RT.InList(wParam, 3, 22, 24, 26) & lCtrl ||
                            RT.InList(cChar, "X", "C", "V", "Z") & lCtrl)
                        {
                            return 1;
                        }
                        ProcessNum(__Usual.ToObject(oEvent));
                        lFFilter = true;
                    }
                    else
                    {
                        ProcessNum(__Usual.ToObject(oEvent));
                        lFFilter = true;
                    }
                    if (lFFilter)
                    {
                        return 1;
                    }
                }
            }
            else if (umsg == WM_RBUTTONDOWN)
            {
                // A right-button press on other pictures only moves focus to the edit and then
                // continues to the base handler.
                Win32.SetFocus(this.Handle());
            }
            else if (umsg == WM_CHAR)
            {
                if (lAllowcutandPaste)
                {
                    // Without a picture, the characters that follow Ctrl clipboard keys are
                    // dropped here as well.
                    if (RT.InList(wParam, 3, 22, 24, 26) & lCtrl ||
                        RT.InList(cChar, "X", "C", "V", "Z") & lCtrl)
                    {
                        return 1;
                    }
                }
            }
        }
        return base.Dispatch(oEvent);
    }

    public override __Usual Enable(params __Usual[] args)
    {
        this.ReadOnly = false;

        if (ButtonControl != null)
        {
            RT.Send(new __Usual(ButtonControl), "enable");
        }
        return base.Enable();
    }

    public override __Usual FocusChange(params __Usual[] args)
    {
        __Usual oFocusChangeEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        int nTmp;
        // The base focus handling runs first, and its result is what this method returns.
        __Usual uResult = base.FocusChange(oFocusChangeEvent);

        if ((bool)RT.IVarGet(__Usual.ToObject(oFocusChangeEvent), "GotFocus"))
        {
            // In select-all mode the flag is set on every focus gain, even when the placement
            // rules below do not run.
            if (wFocusSel == 0)
            {
                lAllSelected = true;
            }
            // The caret is placed only for an empty value, or when focus rules are always obeyed,
            // or when the position is remembered. Posting EM_SETSEL queues the selection rather
            // than setting it at once.
            if (RT.Empty(this.Value) || lObeyFocusRuleAlways || lRememberPosition)
            {
                // A remembered position wins unless lObeyFocusRuleAlways is set; a negative
                // nLastPosition skips it.
                if (lRememberPosition && nLastPosition >= 0 && !lObeyFocusRuleAlways)
                {
                    Win32.PostMessage(this.Handle(), EM_SETSEL, (uint)nLastPosition, nLastPosition);
                }
                else if (wFocusSel == 2)    //select all but spacers/decimals
                {
                    // Mode 2 puts the caret just before the decimal separator for numeric text
                    // when numeric focus is allowed. With "  12.50", At2 returns 5 and the caret
                    // goes to 4, before the '.'. Text without a separator puts the caret at the
                    // end; any other case puts it at 0.
                    nTmp = 0;
                    if ((object)oEditString != null)
                    {
                        if (oEditString.Type == "N" && lAllowNumericFocus)
                        {
                            nTmp = (int)Core.At2(Core.Chr(Core.SetDecimalSep()), (string)this.CurrentText);
                            if (nTmp > 0)
                            {
                                nTmp--;
                            }
                            else
                            {
                                nTmp = (int)RT.Len(this.CurrentText);
                            }
                        }
                    }
                    Win32.PostMessage(this.Handle(), EM_SETSEL, (uint)nTmp, nTmp);
                }
                else if (wFocusSel == 3)    //select all but string spacers
                {
                    // Mode 3 asks the edit string for the last editable position at or before the
                    // end of the text.
                    nTmp = oEditString.PrevEditPos((int)RT.Len(this.CurrentText));
                    Win32.PostMessage(this.Handle(), EM_SETSEL, (uint)nTmp, nTmp);
                }
                else if (wFocusSel == 1)    //select only from last non-space
                {
                    // With "abc   " the length after RTrim is 3, so the selection covers "abc".
                    nTmp = (int)RT.Len(Core.RTrim((string)this.CurrentText));
                    Win32.PostMessage(this.Handle(), EM_SETSEL, 0, nTmp);
                }
                else if (wFocusSel == 0)    //select all
                {
                    Win32.PostMessage(this.Handle(), EM_SETSEL, 0, -1);
                    lAllSelected = true;
                }
            }
        }
        else
        {
            // On focus loss the selection start is kept for the next focus gain.
            nLastPosition = (int)RT.IVarGet(__Usual.ToObject(this.Selection), "Start");
        }

        return uResult;
    }

    public override __Usual Hide(params __Usual[] args)
    {
        if (ButtonControl != null)
        {
            RT.Send(new __Usual(ButtonControl), "hide");
        }

        return base.Hide();
    }

    /// <summary>
    /// Called by ProcessNum whenever a key would overflow the field or produce an invalid value.
    /// </summary>
    public virtual void InvalidAction(params __Usual[] args)
    {
        Win32.MessageBeep(uint.MaxValue);
    }

    /// <summary>
    /// Down moves focus to the next tab stop in the parent dialog and Up to the previous one; both
    /// return 1, and any other key returns 0 without moving.
    /// </summary>
    public virtual int ProcessArrow(uint nMessage)
    {
        void* hNext;
        int nHandled;

        nHandled = 1;
        if (nMessage == VK_DOWN)
        {
            hNext = Win32.GetNextDlgTabItem(Win32.GetParent(this.Handle()), this.Handle(), false);
            Win32.SetFocus(hNext);
        }
        else if (nMessage == VK_UP)
        {
            hNext = Win32.GetNextDlgTabItem(Win32.GetParent(this.Handle()), this.Handle(), true);
            Win32.SetFocus(hNext);
        }
        else
        {
            nHandled = 0;
        }
        return nHandled;
    }

    /// <summary>
    /// Same tab-order movement as ProcessArrow, but the direction comes from nDirection. Returning
    /// 0 when nDirection is neither 1 nor 2 leaves Enter unhandled.
    /// </summary>
    public virtual int ProcessEnter(params __Usual[] args)
    {
        void* hNext;
        int nHandled;

        nHandled = 1;
        if (nDirection == 1)
        {
            hNext = Win32.GetNextDlgTabItem(Win32.GetParent(this.Handle()), this.Handle(), false);
            Win32.SetFocus(hNext);
        }
        else if (nDirection == 2)
        {
            hNext = Win32.GetNextDlgTabItem(Win32.GetParent(this.Handle()), this.Handle(), true);
            Win32.SetFocus(hNext);
        }
        else
        {
            nHandled = 0;
        }
        return nHandled;
    }

    /// <summary>
    /// Applies one key to numeric or time-like text by hand. It splits the text into whole and
    /// fraction parts at the decimal separator, edits the part the caret is in, reassembles and
    /// reformats it with SetField, then writes it back without touching uValue and collapses the
    /// caret at dwNewStart. lNear means the caret is in the fraction part; nTemp is then the
    /// 1-based insert position within the fraction.
    /// </summary>
    public virtual void ProcessNum(object oEvent)
    {
        uint nMessage;
        uint wParam;
        uint dwStart;
        uint dwEnd;
        bool lFilter;
        bool lSelectionRemoved;
        bool lNear;
        bool lTrueOffset;
        string cText = "";
        string cTestText = "";
        string cDecimalSep = "";
        string cThousandSep = "";
        string cWholeNum = "";
        string cFractionNum = "";
        string cChange = "";
        string cKeyPressed = "";
        uint nDecimals;
        uint nTemp = 0;
        uint dwNewStart;
        uint nCaretOffset;
        uint dwStringLen;
        uint dwPictureLen;
        string cPictureString = "";
        __Usual uOldValue;

        // Any exception, including an overflow inside the checked block, is caught and ignored.
        // TextValue is written only at the end, so a failure before that leaves the text as it
        // was.
        try
        {
            checked
            {
                nMessage = (uint)RT.IVarGet(oEvent, "umsg");
                wParam = (uint)RT.IVarGet(oEvent, "wParam");
                cKeyPressed = Core.Chr(wParam);
                // Selection bounds are zero-based caret positions, while At2, SubStr and Stuff
                // below count from 1.
                dwStart = (uint)RT.IVarGet(__Usual.ToObject(this.Selection), "Start");
                dwEnd = (uint)RT.IVarGet(__Usual.ToObject(this.Selection), "Finish");
                lFilter = true;
                cText = (string)this.TextValue;
                cTestText = (string)this.TextValue;
                dwNewStart = dwStart;
                cDecimalSep = Core.Chr(Core.SetDecimalSep());
                cThousandSep = Core.Chr(Core.SetThousandSep());
                lNear = false;
                lSelectionRemoved = false;
                nCaretOffset = 0;
                lTrueOffset = false;
                // Length is both the digit capacity and the picture length; the capacity may drop
                // by one further down when a currency symbol is present.
                dwStringLen = (uint)this.Length;
                dwPictureLen = (uint)this.Length;
                cPictureString = (string)Picture;
                // Decimals come from the field spec when there is one, otherwise from the
                // characters after the last '.' of the picture: "999.99" gives 2 and "9999" gives
                // 0.
                if (!RT.Empty(this.FieldSpec))
                {
                    nDecimals = (uint)RT.IVarGet(__Usual.ToObject(this.FieldSpec), "decimals");
                }
                else if (Core.At2(".", cPictureString) == 0)
                {
                    nDecimals = 0;
                }
                else
                {
                    nDecimals = RT.Len(Core.Right(cPictureString, RT.Len(cPictureString) - Core.RAt(".", cPictureString)));
                }
                // The select-all flag survives only while the selection still spans the whole
                // text.
                if (lAllSelected)
                {
                    if (!(dwStart == 0 &&
                          dwEnd == RT.Len(cText)))
                    {
                        lAllSelected = false;
                    }
                }
                if (nDecimals != 0)
                {
                    // A non-empty picture without '.' forces decimals to 0. Otherwise the caret
                    // counts as in the fraction when it sits after the separator: in "12.50" the
                    // separator is at 3, so a caret at 3 or later is in the fraction. A selection
                    // that starts just before the separator and goes past it also counts, and its
                    // start moves past the separator.
                    if (Core.At2(".", cPictureString) == 0 &&
                        !RT.Empty(cPictureString))
                    {
                        nDecimals = 0;
                    }
                    else if (Core.At2(cDecimalSep, cText) < dwStart + 1)
                    {
                        lNear = true;
                    }
                    else if (Core.At2(cDecimalSep, cText) == dwStart + 1 &&
                             dwEnd > dwStart + 1)
                    {
                        lNear = true;
                        dwStart += 1;
                    }
                    else
                    {
                        lNear = false;
                    }
                }
                // In overwrite mode, with wOverWrite 1 or 2 and no selection, a typed key widens
                // the selection so that it replaces the next character. A thousands separator next
                // to the caret is taken as well: in "1,234" with the caret at 1, the selection
                // becomes 1 to 3. Navigation and delete keys leave the method here without any
                // change.
                if (IsOverWriteModeEnabled() &&
                    (wOverWrite == 2 ||
                     wOverWrite == 1) && dwStart == dwEnd)
                {
                    if (wParam == VK_HOME || wParam == VK_END ||
                        wParam == VK_LEFT ||
                        wParam == VK_RIGHT ||
                        wParam == VK_RETURN ||
                        wParam == VK_TAB || wParam == VK_BACK ||
                        wParam == VK_DELETE)    // non-printable keys are not okay
                    {
                        return;
                    }
                    nCaretOffset = 1;

                    if (Core.SubStr3(cText, dwStart + nCaretOffset, 1) == cThousandSep)
                    {
                        nCaretOffset += 1;
                    }
                    if (dwStart + nCaretOffset <= RT.Len(cText))
                    {
                        dwEnd += nCaretOffset;
                    }
                    nCaretOffset = 0;
                }
                // A partial selection is removed before the key is applied, except for navigation
                // keys, which keep it.
                if (dwStart != dwEnd && !lAllSelected)
                {
                    if (dwStart == 0 && dwEnd == RT.Len(cText))
                    {
                        lAllSelected = true;
                        lNear = false;
                    }
                    else if (wParam != VK_HOME && wParam != VK_END && wParam != VK_LEFT &&
                             wParam != VK_RIGHT && wParam != VK_RETURN && wParam != VK_TAB)
                    {
                        // When the selection reaches the separator, whole and fraction parts are
                        // cut separately so the separator survives. In "12.345" with selection 1
                        // to 4, "12" becomes "1" and "345" becomes "45", giving "1.45".
                        nTemp = Core.At2(cDecimalSep, cText);
                        if (nTemp > 0 &&
                            nTemp <= dwEnd)
                        {
                            cWholeNum = Core.SubStr3(cText, 1, Core.At2(cDecimalSep, cText) - 1);
                            cFractionNum = Core.SubStr2(cText, Core.At2(cDecimalSep, cText) + 1);
                            cText = Core.Stuff(cWholeNum, dwStart + 1, dwEnd - dwStart, "");
                            cText += cDecimalSep;
                            if (dwEnd > nTemp)
                            {
                                if (dwStart >= nTemp)
                                {
                                    cText += Core.Stuff(cFractionNum,
                                        dwStart - nTemp + 1,
                                        dwEnd - dwStart, "");
                                }
                                else
                                {
                                    cText += Core.Stuff(cFractionNum, 1, dwEnd - nTemp, "");
                                }
                            }
                            else
                            {
                                cText += cFractionNum;
                            }
                            // After reformatting, the caret goes just before the separator, or
                            // stays in the fraction, moving one further for a typed character.
                            cText = SetField(cText, 1);
                            if (!lNear)
                            {
                                dwNewStart = Core.At2(cDecimalSep, cText) - 1;
                                dwStart = dwNewStart;
                                dwEnd = dwNewStart;
                            }
                            else
                            {
                                if (wParam == VK_DELETE || wParam == VK_BACK)
                                {
                                    dwNewStart = dwStart;
                                }
                                else
                                {
                                    dwNewStart = dwStart + 1;
                                }
                            }
                        }
                        else if (nTemp > 0 &&
                                 dwEnd == nTemp &&
                                 (dwEnd - dwStart) == 1)
                        {
                            dwNewStart = dwEnd - 1;
                        }
                        else
                        {
                            // Any other selection is cut out of the text as it stands, and the
                            // caret target is the old selection end.
                            cText = Core.Stuff(cText, dwStart + 1, dwEnd - dwStart, "");
                            dwNewStart = dwEnd;
                        }
                    }
                    // Backspace and Delete are marked as already served by the removal, so the
                    // deletion branch below does not remove another character.
                    if (wParam == VK_DELETE || wParam == VK_BACK)
                    {
                        dwStart += 1;
                        lSelectionRemoved = true;
                    }
                    else if (RT.IVarGet(oEvent, "message") == (__Usual)WM_CHAR)
                    {
                        lSelectionRemoved = true;
                    }
                    else
                    {
                        lSelectionRemoved = false;
                    }
                }

                // The currency symbol is replaced with blanks of the same length so Val sees only
                // digits. Without lTruePicture, the digit capacity drops by one.
                if (!RT.Empty(cCurSymbol))
                {
                    if (Core.Instr(cCurSymbol, cText))
                    {
                        cText = Core.Stuff(cText, Core.At(cCurSymbol, cText), RT.Len(cCurSymbol), Core.Space(RT.Len(cCurSymbol)));
                        if (!lTruePicture)
                        {
                            dwStringLen -= 1;
                        }
                    }
                }
                // Navigation keys with a selection restore the control's text and collapse the
                // selection. Left goes to the start (one further for a real selection) and Right
                // to the end (one back), and then the method returns.
                if ((wParam == VK_HOME || wParam == VK_END || wParam == VK_LEFT ||
                     wParam == VK_RIGHT || wParam == VK_RETURN || wParam == VK_TAB) &&
                    (lAllSelected || dwStart != dwEnd))
                {
                    cText = (string)this.TextValue;
                    lAllSelected = false;
                    if (wParam == VK_LEFT)
                    {
                        if (nMessage == WM_KEYDOWN)
                        {
                            if (dwStart == dwEnd)
                            {
                                this.Selection = new __Usual(new VO.Selection(dwStart, dwStart));
                            }
                            else
                            {
                                this.Selection = new __Usual(new VO.Selection(dwStart + 1, dwStart + 1));
                            }
                        }
                    }
                    if (wParam == VK_RIGHT)
                    {
                        if (nMessage == WM_KEYDOWN)
                        {
                            if (dwStart == dwEnd)
                            {
                                this.Selection = new __Usual(new VO.Selection(dwEnd, dwEnd));
                            }
                            else
                            {
                                this.Selection = new __Usual(new VO.Selection(dwEnd - 1, dwEnd - 1));
                            }
                        }
                    }
                    return;
                }
                if (nDecimals != 0)
                {
                    // Text without a separator, or empty text, is treated as whole "0" and
                    // fraction "0".
                    if (Core.At2(cDecimalSep, cText) == 0 || RT.Len(cText) == 0)
                    {
                        cWholeNum = "0";
                        cFractionNum = "0";
                    }
                    else
                    {
                        cWholeNum = Core.SubStr3(cText, 1, Core.At(cDecimalSep, cText) - 1);
                        cFractionNum = Core.SubStr2(cText, Core.At(cDecimalSep, cText) + 1);
                    }
                    // In the fraction, nTemp is the caret's insert position within the fraction.
                    // In "12.50" a caret at 4 (after the '5') gives 4 - 2 = 2, so the insert goes
                    // before the '0'.
                    if (lNear)
                    {
                        nTemp = dwStart - RT.Len(cWholeNum);
                    }
                }
                else
                {
                    cWholeNum = cText;
                    cFractionNum = "";
                }
                if (lAllSelected)
                {
                    // With everything selected, a separator key starts a fresh "0." with the caret
                    // in the fraction; one already in the fraction is ignored. '-' gives zero
                    // marked negative, and any other key becomes the whole part with a zeroed
                    // fraction, so typing 7 with 2 decimals formats "7.00".
                    if ((cKeyPressed == "." || cKeyPressed == ",") && nMessage != WM_KEYDOWN)
                    {
                        if (lNear)
                        {
                            lFilter = false;
                            EventReturnValue = 1;
                        }
                        else
                        {
                            lNear = true;
                            cWholeNum = "0";
                            cFractionNum = Core.Replicate("0", nDecimals);
                            dwNewStart += 1;
                        }
                    }
                    else if (cKeyPressed == "-")
                    {
                        lTurnNegative = true;
                        cWholeNum = "0";
                        cFractionNum = Core.Replicate("0", nDecimals);
                    }
                    else
                    {
                        cWholeNum = cKeyPressed;
                        cFractionNum = Core.Replicate("0", nDecimals);
                    }
                    if (lFilter)
                    {
                        cText = SetField(cWholeNum + cDecimalSep + cFractionNum, 1);
                        lAllSelected = false;
                        // The caret goes before the separator, or after it for a separator key;
                        // with no decimals it goes to the end.
                        if (nDecimals != 0)
                        {
                            if (!lNear)
                            {
                                dwNewStart = Core.At2(cDecimalSep, cText) - 1;
                            }
                            else
                            {
                                dwNewStart = Core.At2(cDecimalSep, cText);
                            }
                        }
                        else
                        {
                            dwNewStart = RT.Len(cText);
                        }
                    }
                }
                else if ((wParam == VK_BACK || wParam == VK_DELETE) && nMessage == WM_KEYDOWN)
                {
                    if (!lSelectionRemoved)
                    {
                        if (lNear)  //also if a decimal is the next char
                        {
                            if (wParam == VK_BACK)
                            {
                                // Backspace in the fraction removes the digit before the caret and
                                // pads with zeros. The Left call later cuts the fraction back to
                                // nDecimals digits, so "12.50" with the caret after '5' becomes
                                // "12.0", which is then formatted again.
                                nTemp -= 1;
                                if (nTemp == 0)
                                {
                                    cFractionNum = "";
                                }
                                else if (nTemp == 1)
                                {
                                    cFractionNum = Core.Stuff(cFractionNum, nTemp, 1, "");
                                }
                                else
                                {
                                    cFractionNum = Core.Left(cFractionNum, nTemp - 1) +
                                                   Core.SubStr2(cFractionNum, nTemp + 1) +
                                                   Core.Replicate("0", nDecimals - 1);
                                }
                                dwNewStart -= 1;
                            }
                            else if (wParam == VK_DELETE)
                            {
                                // Delete in the fraction removes the digit at nTemp and pads with
                                // zeros, and the caret does not move.
                                if (nTemp - 1 == 0)
                                {
                                    cFractionNum = Core.Stuff(cFractionNum, nTemp - 1, 1, "");
                                }
                                else
                                {
                                    cFractionNum = Core.Left(cFractionNum, nTemp - 1) +
                                                   Core.SubStr2(cFractionNum, nTemp + 1) +
                                                   Core.Replicate("0", nDecimals - 1);
                                }
                            }
                        }
                        else
                        {
                            if (wParam == VK_BACK)
                            {
                                // Backspace in the whole part removes the character before the
                                // caret. A thousands separator takes the digit before it too:
                                // "1,234" with the caret at 2 becomes "234". With the caret at 0
                                // nothing is removed.
                                if (dwStart > 1)
                                {
                                    if (Core.SubStr3(cWholeNum, dwStart, 1) == cThousandSep)
                                    {
                                        cWholeNum = Core.Left(cWholeNum, dwStart - 2) + Core.SubStr2(cWholeNum, dwStart + 1);
                                    }
                                    else
                                    {
                                        cWholeNum = Core.Left(cWholeNum, dwStart - 1) + Core.SubStr2(cWholeNum, dwStart + 1);
                                    }
                                }
                                else
                                {
                                    cWholeNum = Core.SubStr2(cWholeNum, dwStart + 1);
                                }
                            }
                            else if (wParam == VK_DELETE)
                            {
                                // Delete removes the character after the caret and moves the caret
                                // target one position right.
                                cWholeNum = Core.Left(cWholeNum, dwStart) + Core.SubStr2(cWholeNum, dwStart + 2);
                                dwNewStart += 1;
                            }
                        }
                        // Numeric text is reassembled and reformatted. A leading "$" is skipped
                        // for the zero test, and a zero result puts the caret before the
                        // separator, or at the end when there are no decimals.
                        if (oEditString.Type == "N")
                        {
                            cText = SetField(cWholeNum + cDecimalSep + Core.Left(cFractionNum, nDecimals), 1);
                            string cNumber = Core.SubStr3(cText, 1, 1) == "$" ? Core.SubStr2(cText, 2) : cText;
                            if (RT.Val(cNumber) == (__Usual)0)
                            {
                                if (nDecimals != 0)
                                {
                                    dwNewStart = Core.At2(cDecimalSep, cText) - 1;
                                    dwStart = dwNewStart;
                                }
                                else
                                {
                                    dwNewStart = RT.Len(cText);
                                    dwStart = dwNewStart;
                                }
                            }
                        }
                        else if (oEditString.Type == "C")
                        {
                            // Character text such as "99:99" keeps only its whole part when
                            // reformatted.
                            cText = SetField(cWholeNum, 1);
                        }
                    }
                }
                else if (wParam == VK_END)
                {
                    // End moves the editing position into the fraction when there are decimals;
                    // Home without Shift moves it back to the whole part.
                    if (nDecimals != 0)
                    {
                        lNear = true;
                    }
                }
                else if (wParam == VK_HOME)
                {
                    if ((Win32.GetKeyState((int)VK_SHIFT) & 0x8000) == 0)
                    {
                        lNear = false;
                    }
                }
                else if (wParam != VK_LEFT && wParam != VK_RIGHT)
                {
                    // '-' on a value without a minus: a zero value is only flagged, so the sign is
                    // applied with the next digit. Otherwise the value is negated through SetField
                    // if the trimmed text is shorter than the capacity, else it beeps; "123.45"
                    // with capacity 6 is rejected.
                    if (Core.Instr(cKeyPressed, "-") && !Core.Instr("-", cText))
                    {
                        if (RT.Val(Core.LTrim(cWholeNum)) == (__Usual)0 && RT.Val(cFractionNum) == (__Usual)0)
                        {
                            lTurnNegative = true;
                        }
                        else if (nDecimals != 0)
                        {
                            if (RT.Len(Core.LTrim(cWholeNum) + cDecimalSep + Core.Left(cFractionNum, nDecimals)) >= dwStringLen)
                            {
                                InvalidAction();
                            }
                            else
                            {
                                cText = SetField(cWholeNum + cDecimalSep + Core.Left(cFractionNum, nDecimals), -1);
                            }
                        }
                        else if (RT.Len(Core.LTrim(cWholeNum)) >= dwStringLen)
                        {
                            InvalidAction();
                        }
                        else
                        {
                            cText = SetField(cWholeNum, -1);
                        }
                    }
                    else if (Core.Instr(cKeyPressed, "+") && Core.Instr("-", cText))
                    {
                        // '+' on text that holds a minus reformats the value with multiplier -1.
                        cText = SetField(cWholeNum + cDecimalSep + Core.Left(cFractionNum, nDecimals), -1);
                    }
                    else if (Core.Instr(cKeyPressed, ",.1234567890"))
                    {
                        // A separator key already in the fraction does nothing. From the whole
                        // part it moves the caret just after the separator when there are
                        // decimals. Either way the key itself is not inserted.
                        if (cKeyPressed == "," || cKeyPressed == ".")
                        {
                            if (lNear)
                            {
                                lFilter = false;
                            }
                            else
                            {
                                if (nDecimals != 0)
                                {
                                    lNear = true;
                                    dwNewStart = Core.At2(cDecimalSep, cText);
                                }
                                lFilter = false;
                            }
                            EventReturnValue = 1;
                        }
                        if (lFilter)
                        {
                            // A digit in the fraction is inserted at nTemp and the fraction is cut
                            // back to nDecimals, so later digits shift right and the last one
                            // drops. "12.50" with the caret after '.' and 7 typed gives "12.75".
                            if (lNear)
                            {
                                if (nTemp == 1)
                                {
                                    cFractionNum = cKeyPressed + cFractionNum;
                                }
                                else
                                {
                                    cFractionNum = Core.Stuff(cFractionNum, nTemp, 0, cKeyPressed);
                                }
                                if (lTurnNegative)
                                {
                                    cText = SetField(cWholeNum + cDecimalSep + Core.Left(cFractionNum, nDecimals), -1);
                                }
                                else
                                {
                                    cText = SetField(cWholeNum + cDecimalSep + Core.Left(cFractionNum, nDecimals), 1);
                                }
                                if (!lSelectionRemoved)
                                {
                                    dwNewStart += 1;
                                }
                            }
                            else
                            {
                                // When the character before the caret is a blank, the position is
                                // moved forward past blanks, '-' and ':'. The count of skipped
                                // characters, less one, is added to the caret target after the
                                // insert.
                                if (Core.SubStr3(cWholeNum, dwStart, 1) == " ")
                                {
                                    while ((Core.SubStr3(cWholeNum, dwStart, 1) == " " || Core.SubStr3(cWholeNum, dwStart, 1) == "-" || Core.SubStr3(cWholeNum, dwStart, 1) == ":") &&
                                           dwStart <= RT.Len(cWholeNum))
                                    {
                                        dwStart += 1;
                                        nCaretOffset += 1;
                                    }
                                    lTrueOffset = true;
                                    nCaretOffset -= 1;
                                    dwStart -= 1;
                                    dwNewStart = dwStart;
                                }

                                if (nDecimals != 0) // number with decimals
                                {
                                    // A digit in the whole part is accepted while the trimmed text
                                    // is below capacity or the whole part is zero. A zero whole
                                    // part is replaced outright by the digit, with the caret
                                    // target set far past the end of the text.
                                    if (RT.Len(Core.LTrim(cWholeNum) + cDecimalSep + Core.Left(cFractionNum, nDecimals)) < dwStringLen || RT.Val(Core.LTrim(cWholeNum)) == (__Usual)0)
                                    {
                                        if (RT.Val(Core.LTrim(cWholeNum)) == (__Usual)0 &&
                                            (RT.Val(cTestText) == (__Usual)0 || dwEnd >= nTemp))
                                        {
                                            cWholeNum = cKeyPressed;
                                            dwNewStart = 32767;
                                            lSelectionRemoved = false;
                                        }
                                        else
                                        {
                                            cWholeNum = Core.Left(cWholeNum, dwStart) + cKeyPressed +
                                                        Core.SubStr2(cWholeNum, dwStart + 1);
                                            if (lTrueOffset)
                                            {
                                                dwNewStart = dwEnd + nCaretOffset;
                                            }
                                            else
                                            {
                                                dwNewStart = dwEnd;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        InvalidAction();
                                    }
                                    // The rightmost picture-length characters are kept, so a
                                    // rejected key still reformats the unchanged parts.
                                    cChange = Core.Right(cWholeNum + cDecimalSep +
                                        Core.Left(cFractionNum, nDecimals), dwPictureLen);
                                }
                                else
                                {
                                    // Character text inserts at the caret while it fits. Numeric
                                    // text without decimals replaces a zero value with the digit
                                    // and puts the caret at the end of the picture; otherwise it
                                    // inserts at the caret, and a key that does not fit beeps.
                                    if (oEditString.Type == "C" && // Character with nDecimals == 0
                                        RT.Len(Core.LTrim(cWholeNum)) < dwStringLen)
                                    {
                                        cWholeNum = Core.Left(cWholeNum, dwStart) +
                                                    cKeyPressed + Core.SubStr2(cWholeNum, dwStart + 1);
                                        if (lTrueOffset)
                                        {
                                            dwNewStart = dwEnd + nCaretOffset;
                                        }
                                        else
                                        {
                                            dwNewStart = dwEnd;
                                        }
                                    }
                                    else if (RT.Len(Core.LTrim(cWholeNum)) < dwStringLen || RT.Val(Core.LTrim(cWholeNum)) == (__Usual)0)
                                    {
                                        if (RT.Val(Core.LTrim(cWholeNum)) == (__Usual)0 &&
                                            RT.Val(cTestText) == (__Usual)0)
                                        {
                                            cWholeNum = cKeyPressed;
                                            dwNewStart = dwPictureLen;
                                        }
                                        else
                                        {
                                            cWholeNum = Core.Left(cWholeNum, dwStart) +
                                                        cKeyPressed + Core.SubStr2(cWholeNum, dwStart + 1);
                                            if (lTrueOffset)
                                            {
                                                dwNewStart = dwEnd + nCaretOffset;
                                            }
                                            else
                                            {
                                                dwNewStart = dwEnd;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        InvalidAction();
                                    }
                                    cChange = Core.Right(cWholeNum, dwPictureLen);
                                }
                                // The pending negative flag turns into a -1 multiplier here;
                                // SetField then clears the flag once the value is non-zero.
                                if (lTurnNegative)
                                {
                                    cText = SetField(cChange, -1);
                                }
                                else
                                {
                                    cText = SetField(cChange, 1);
                                }
                            }
                        }
                    }
                }
                // Outside the fraction, the caret cannot pass the position before the separator
                // unless a selection was just removed: in "12.50" it stops at 2.
                if (!lNear && nDecimals != 0)
                {
                    nTemp = Core.At2(cDecimalSep, cText) - 1;
                    if (dwNewStart >= nTemp && !lSelectionRemoved)
                    {
                        dwNewStart = nTemp;
                    }
                }
                // A '*' in the formatted text rejects the whole change with a beep and leaves the
                // text as it was.
                if (Core.Instr("*", cText))
                {
                    InvalidAction();
                }
                else
                {
                    // The final text is written while uValue is preserved, the change is marked
                    // Modified and handled, and the caret collapses at the target.
                    cText = SetField(cText, 1);
                    uOldValue = uValue;
                    this.TextValue = cText;
                    uValue = uOldValue;

                    this.Modified = true;
                    EventReturnValue = 1;
                    dwStart = dwNewStart;
                    this.Selection = new __Usual(new VO.Selection(dwStart, dwStart));
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Pastes clipboard text into a numeric picture by posting messages to itself. A selection is
    /// first posted as EM_SETSEL followed by a Delete key-down. Each clipboard character not in
    /// cTemplateChar is then posted as a separate WM_CHAR, so the queue runs the delete first and
    /// feeds every character through Dispatch and ProcessNum. Returns false when the clipboard has
    /// no text or cannot be opened, and true otherwise.
    /// </summary>
    public virtual bool rslePaste(params __Usual[] args)
    {
        void* ptrMem;
        void* ptrLocked;
        string cTextMem = "";
        // see if clipboard contains text:
        if (!Win32.IsClipboardFormatAvailable(CF_TEXT))
        {
            return false;
        }

        // open clipboard for query
        if (!Win32.OpenClipboard(null))
        {
            return false;
        }

        // get a pointer to the clipboard text
        ptrMem = Win32.GetClipboardData(CF_TEXT);
        if (ptrMem != null)
        {
            ptrLocked = Win32.GlobalLock(ptrMem);

            if (ptrLocked != null)
            {
                int nStart = 0, nEnd = 0;
                int nLen, i;
                // EM_GETSEL writes the current selection bounds into the two locals through their
                // addresses.
                Win32.SendMessage(this.Handle(), EM_GETSEL, (IntPtr)(&nStart), (IntPtr)(&nEnd));
                if (checked(nEnd - nStart) > 0)
                {
                    Win32.PostMessage(this.Handle(), EM_SETSEL, checked((uint)nStart), nEnd);
                    Win32.PostMessage(this.Handle(), WM_KEYDOWN, VK_DELETE, 0);
                }
                cTextMem = RT.Psz2String(new __Psz((IntPtr)ptrLocked));
                // only insert valid chars
                nLen = cTextMem == null ? 0 : cTextMem.Length;
                for (i = 1; i <= nLen; i++)
                {
                    if (!Core.Instr(Core.CharPos(cTextMem, (uint)i), cTemplateChar))
                    {
                        Win32.PostMessage(this.Handle(), WM_CHAR, Core.Asc(Core.CharPos(cTextMem, (uint)i)), 0);
                    }
                }
            }

            // The clipboard memory is unlocked whenever it was obtained, and the clipboard is
            // closed on every path that opened it.
            Win32.GlobalUnlock(ptrMem);
        }

        Win32.CloseClipboard();
        return true;
    }

    /// <summary>
    /// Copies the class-wide defaults into this instance; until it is called, the instance keeps
    /// its own field values.
    /// </summary>
    public virtual void SetDefaults(params __Usual[] args)
    {
        wFocusSel = DefaultFocusBehavior;
        lTurnOffEnter = DefaultTurnOffEnter;
        lObeyFocusRuleAlways = DefaultOBeyFocusRules;
        lturnOffArrows = DefaultTurnOffArrows;
        lAllowNumericFocus = DefaultNumericFocus;
    }

    /// <summary>
    /// Reformats edited text. Characters listed in cTemplateChar are stripped (for text with ':'
    /// only the colons are stripped), the rest is parsed with Val, multiplied by nMult, and
    /// formatted by the field spec's Transform or by Picture. Passing -1 flips the sign, so "12.50"
    /// becomes a formatted -12.5. In the colon branch nMult is not applied.
    /// </summary>
    public virtual string SetField(string cText, int nMult)
    {
        string cReturn = "";
        string cTemp = "";
        uint dwScan, dwStringEnd;

        if (Core.Instr(Core.Chr(Core.SetThousandSep()), cText))
        {
            cTemp = "";
            dwStringEnd = RT.Len(cText);
            for (dwScan = 1; dwScan <= dwStringEnd; dwScan = checked(dwScan + 1))
            {
                if (!Core.Instr(Core.SubStr3(cText, dwScan, 1), cTemplateChar))
                {
                    cTemp += Core.SubStr3(cText, dwScan, 1);
                }
            }
            if (!RT.Empty(this.FieldSpec))
            {
                cReturn = (string)RT.Send(this.FieldSpec, "Transform", RT.Val(cTemp) * nMult);
            }
            else
            {
                cReturn = RT.Transform(RT.Val(cTemp) * nMult, (string)Picture);
            }
        }
        else if (Core.Instr(":", cText))
        {
            cTemp = "";
            dwStringEnd = RT.Len(cText);
            for (dwScan = 1; dwScan <= dwStringEnd; dwScan = checked(dwScan + 1))
            {
                if (Core.SubStr3(cText, dwScan, 1) != ":")
                {
                    cTemp += Core.SubStr3(cText, dwScan, 1);
                }
            }
            if (!RT.Empty(this.FieldSpec))
            {
                cReturn = (string)RT.Send(this.FieldSpec, "Transform", RT.Val(cTemp));
            }
            else
            {
                cReturn = RT.Transform(RT.Val(cTemp), (string)Picture);
            }
        }
        else
        {
            cTemp = "";
            dwStringEnd = RT.Len(cText);
            for (dwScan = 1; dwScan <= dwStringEnd; dwScan = checked(dwScan + 1))
            {
                if (!Core.Instr(Core.SubStr3(cText, dwScan, 1), cTemplateChar))
                {
                    cTemp += Core.SubStr3(cText, dwScan, 1);
                }
            }
            if (!RT.Empty(this.FieldSpec))
            {
                cReturn = (string)RT.Send(this.FieldSpec, "Transform", RT.Val(cTemp) * nMult);
            }
            else
            {
                cReturn = RT.Transform(RT.Val(cTemp) * nMult, (string)Picture);
            }
        }

        // The negative flag is cleared once a non-zero value has been formatted with it; a zero
        // value keeps it for the next digit, and text with ':' never clears it.
        if (lTurnNegative && !Core.Instr(":", cText))
        {
            if (RT.Val(cTemp) * nMult != (__Usual)0)
            {
                lTurnNegative = false;
            }
        }

        return cReturn;
    }

    public override __Usual Show(params __Usual[] args)
    {
        // The base shows the edit first, so Showpb sees it as visible and shows the button too.
        base.Show();
        Showpb();
        return __Usual._NIL;
    }

    /// <summary>
    /// Strips the text to a plain number using the field spec's picture, and opens the calculator
    /// class named by symCalcClass with it. The calculator's owner is this control's Owner when
    /// that is a Window, otherwise the Owner's own owner. Once Show returns, a non-empty sExport is
    /// reformatted into the text and the value, and focus goes back to the edit.
    /// </summary>
    public virtual void ShowCalc(params __Usual[] args)
    {
        PopUpCalc oFormCalc;
        string s = "";

        // first we unformat the string to make a clean Value.
        s = RT.Str(RT.Unformat((string)this.TextValue, (string)RT.IVarGet(__Usual.ToObject(this.FieldSpec), "Picture"), "N"));
        if (RT.IsInstanceOf(__Usual.ToObject(this.Owner), "Window"))
        {
            oFormCalc = (PopUpCalc)RT.CreateInstance(symCalcClass, this.Owner, s);
        }
        else
        {
            oFormCalc = (PopUpCalc)RT.CreateInstance(symCalcClass, RT.IVarGet(__Usual.ToObject(this.Owner), "Owner"), s);
        }
        SetOrigin(oFormCalc);
        oFormCalc.Show();
        if (!RT.Empty(oFormCalc.sExport))
        {
            s = SetField(oFormCalc.sExport, 1);
            this.TextValue = s;
            this.Value = RT.Send(this.FieldSpec, "Val", s);
            this.Modified = true;
        }

        Win32.SetFocus(this.Handle());
    }

    /// <summary>
    /// Brings the button in line with the edit: it is shown when the edit is visible and disabled
    /// when the edit is read-only or disabled. Nothing happens without a button.
    /// </summary>
    public virtual __Usual Showpb(params __Usual[] args)
    {
        if (ButtonControl != null)
        {
            if ((bool)this.IsVisible())
            {
                RT.Send(new __Usual(ButtonControl), "show");
            }
            if ((bool)this.ReadOnly || !Win32.IsWindowEnabled(this.Handle()))
            {
                RT.Send(new __Usual(ButtonControl), "disable");
            }
        }
        return __Usual._NIL;
    }

    /// <summary>
    /// Swaps the field spec without losing the typed text. The text is saved, the picture cleared,
    /// the spec assigned (its setter clears the text), the spec's picture set directly on the base,
    /// and the saved text written back and marked modified.
    /// </summary>
    public virtual void updateFieldspec(VO.FieldSpec OFS)
    {
        string s = "";
        string S1 = "";

        S1 = (string)this.TextValue;
        Picture = "";
        this.FieldSpec = new __Usual(OFS);
        s = (string)OFS.Picture;
        base.Picture = s;
        this.TextValue = S1;
        this.Modified = true;
        EventReturnValue = 1;
    }

    public virtual bool IsOverWriteModeEnabled(params __Usual[] args)
    {
        byte[] lpKeyState = new byte[256];

        fixed (byte* pKeyState = &lpKeyState[0])
        {
            Win32.GetKeyboardState(pKeyState);

            // The low bit of a key-state entry is its toggle state; the method returns true when
            // Insert is toggled off, which ProcessNum treats as overwrite typing.
            return (lpKeyState[VK_INSERT] & 1) == 0;
        }
    }
}
