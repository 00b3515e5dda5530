/*
 * A pop-up calculator dialog that keeps its working number as text in the oDCDisplayZ control.
 * Button handlers and typed characters (through Dispatch) all go through DoOperation, which is a
 * small state machine driven by nOpLevel and nEditLevel. StringToFloat and FloatToString convert
 * between the display text and __Float, and both change the global decimal setting as a side
 * effect. PostInit must run first: it clears memory, calls initcalc, can load a starting value,
 * and saves the fixed-decimals setting that Close later restores. SaveExitButton finishes any
 * pending operation, copies the display into sExport and ends the dialog with 1.
 */
using System;
using XSharp;
using VO;
using Core = XSharp.Core.Functions;
using RT = XSharp.RT.Functions;

public class PopUpCalc : _PopUpCalc
{
    /// <summary>
    /// Standard Win32 message and command ids, checked in Dispatch.
    /// </summary>
    private const int WM_COMMAND = 0x0111;
    private const int WM_CHAR = 0x0102;
    private const int IDCANCEL = 2;

    /// <summary>
    /// Text handed back to the caller. Only SaveExitButton fills it, and initcalc empties it.
    /// </summary>
    public string sExport;
    /// <summary>
    /// OperandX is the left operand and OperandY the right. Both are parsed from the display text,
    /// so they hold the value as displayed.
    /// </summary>
    protected __Float OperandX;
    protected __Float OperandY;
    protected __Float Result;
    protected int nDecimals;
    /// <summary>
    /// One-character operator that is applied when "=", "%" or a chained operator arrives at
    /// nOpLevel 2.
    /// </summary>
    protected string PendingOperator;
    /// <summary>
    /// 0 means the next digit replaces the display (AutoClear wipes it first); 1 means digits are
    /// appended.
    /// </summary>
    protected int nEditLevel;
    /// <summary>
    /// 1 means the first operand is being entered; 2 means an operator is pending and the second
    /// operand is being entered.
    /// </summary>
    protected int nOpLevel;
    /// <summary>
    /// SetFixed value saved by PostInit and restored by Close.
    /// </summary>
    protected bool OldFixed;
    /// <summary>
    /// Memory register. It is mirrored as text in oDCMemText, and BMemRecall reads that text back.
    /// </summary>
    protected __Float fMemory;
    protected object oOwner;
    /// <summary>
    /// Set on divide by zero or overflow. While it is set, DoOperation skips all arithmetic and
    /// StringToFloat returns 0.
    /// </summary>
    protected bool lError;

    public PopUpCalc(object oOwner, __Usual uExtra) : base(oOwner, uExtra)
    {
    }

    /// <summary>
    /// Runs before each digit. After a result, an operator or an error, nEditLevel is 0, so the
    /// display is wiped and lError is reset. This is how typing a digit recovers from "Error".
    /// </summary>
    public virtual void AutoClear(params __Usual[] args)
    {
        if (nEditLevel == 0)
        {
            oDCDisplayZ.TextValue = "";
            nEditLevel = 1;
            lError = false;
        }
    }

    /// <summary>
    /// Every DigitN handler follows this pattern. The empty key sent to DoOperation is used here
    /// for its trailing step: refocus the display and put the caret at the end.
    /// </summary>
    public virtual void Digit0(params __Usual[] args)
    {
        AutoClear();
        oDCDisplayZ.TextValue += "0";
        DoOperation("");
    }

    public virtual void Digit1(params __Usual[] args)
    {
        AutoClear();
        oDCDisplayZ.TextValue += "1";
        DoOperation("");
    }

    public virtual void Digit2(params __Usual[] args)
    {
        AutoClear();
        oDCDisplayZ.TextValue += "2";
        DoOperation("");
    }

    public virtual void Digit3(params __Usual[] args)
    {
        AutoClear();
        oDCDisplayZ.TextValue += "3";
        DoOperation("");
    }

    public virtual void Digit4(params __Usual[] args)
    {
        AutoClear();
        oDCDisplayZ.TextValue += "4";
        DoOperation("");
    }

    public virtual void Digit5(params __Usual[] args)
    {
        AutoClear();
        oDCDisplayZ.TextValue += "5";
        DoOperation("");
    }

    public virtual void Digit6(params __Usual[] args)
    {
        AutoClear();
        oDCDisplayZ.TextValue += "6";
        DoOperation("");
    }

    public virtual void Digit7(params __Usual[] args)
    {
        AutoClear();
        oDCDisplayZ.TextValue += "7";
        DoOperation("");
    }

    public virtual void Digit8(params __Usual[] args)
    {
        AutoClear();
        oDCDisplayZ.TextValue += "8";
        DoOperation("");
    }

    public virtual void Digit9(params __Usual[] args)
    {
        AutoClear();
        oDCDisplayZ.TextValue += "9";
        DoOperation("");
    }

    /// <summary>
    /// Full reset through initcalc. It calls initcalc directly, not DoOperation, so it works even
    /// while lError is set.
    /// </summary>
    public virtual void BClear(params __Usual[] args)
    {
        initcalc();
        nEditLevel = 0;
        oDCDisplayZ.SetFocus();
    }

    /// <summary>
    /// Resets only the display. Operands and PendingOperator are kept, and nEditLevel 0 makes the
    /// next digit replace the "0.0".
    /// </summary>
    public virtual void BClearEntry(params __Usual[] args)
    {
        oDCDisplayZ.TextValue = "0.0";
        nEditLevel = 0;
        oDCDisplayZ.SetFocus();
    }

    public virtual void Bdivide(params __Usual[] args)
    {
        DoOperation("/");
    }

    public virtual void BDot(params __Usual[] args)
    {
        AutoClear();
        // Appends a dot only when none is present, so repeated presses do not give "1..".
        if (!Core.Instr(".", (string)oDCDisplayZ.TextValue))
        {
            oDCDisplayZ.TextValue = oDCDisplayZ.TextValue + (__Usual)".";
        }
        DoOperation(".");
    }

    public virtual void BEquals(params __Usual[] args)
    {
        DoOperation("=");
    }

    public virtual void BInvert(params __Usual[] args)
    {
        DoOperation("I");
    }

    public virtual void BMemClear(params __Usual[] args)
    {
        fMemory = 0;
        oDCMemText.TextValue = "";
        DoOperation("");
    }

    public virtual void BMemMinus(params __Usual[] args)
    {
        // Subtracts the displayed value from memory. A result of exactly zero goes through
        // BMemClear, which blanks the label instead of showing "M=0".
        fMemory -= StringToFloat((string)oDCDisplayZ.TextValue);
        if (fMemory == 0)
        {
            BMemClear();
        }
        else
        {
            // Right-aligns the value: ten spaces plus the value, then the last 18 characters. For
            // "12.5" that is 14 characters, so the label becomes "M=" followed by the padded text.
            // Values longer than 18 characters lose their leftmost characters.
            oDCMemText.TextValue = "M=" + Core.Right(Core.Space(10) + FloatToString(fMemory), 18);
            DoOperation("");
        }
    }

    public virtual void BMemPlus(params __Usual[] args)
    {
        fMemory += StringToFloat((string)oDCDisplayZ.TextValue);
        if (fMemory == 0)
        {
            BMemClear();
        }
        else
        {
            oDCMemText.TextValue = "M=" + Core.Right(Core.Space(10) + FloatToString(fMemory), 18);
            DoOperation("");
        }
    }

    public virtual void BMemRecall(params __Usual[] args)
    {
        if (!RT.Empty(fMemory))
        {
            // Copies the label from its third character on, skipping "M=". The padding spaces come
            // along, so recall depends on the label text, not on fMemory.
            oDCDisplayZ.TextValue = Core.SubStr2((string)oDCMemText.TextValue, 3);
        }
        DoOperation("");
    }

    public virtual void BMemTimes(params __Usual[] args)
    {
        fMemory *= StringToFloat((string)oDCDisplayZ.TextValue);
        if (fMemory == 0)
        {
            BMemClear();
        }
        else
        {
            oDCMemText.TextValue = "M=" + Core.Right(Core.Space(10) + FloatToString(fMemory), 18);
            DoOperation("");
        }
    }

    public virtual void BMinus(params __Usual[] args)
    {
        DoOperation("-");
    }

    public virtual void BPercent(params __Usual[] args)
    {
        DoOperation("%");
    }

    public virtual void BPlus(params __Usual[] args)
    {
        DoOperation("+");
    }

    public virtual void BPlusMinus(params __Usual[] args)
    {
        // Toggles a leading minus sign as text rather than negating a number. An empty display is
        // left unchanged.
        if (!RT.Empty(oDCDisplayZ.TextValue))
        {
            if (Core.Left((string)oDCDisplayZ.TextValue, 1) == "-")
            {
                oDCDisplayZ.TextValue = RT.SubStr(oDCDisplayZ.TextValue, 2);
            }
            else
            {
                oDCDisplayZ.TextValue = (__Usual)"-" + oDCDisplayZ.TextValue;
            }
            DoOperation("");
        }
    }

    public virtual void BPower(params __Usual[] args)
    {
        DoOperation("^");
    }

    public virtual void BSquareRoot(params __Usual[] args)
    {
        DoOperation("S");
    }

    public virtual void BTimes(params __Usual[] args)
    {
        DoOperation("*");
    }

    public override __Usual Close(params __Usual[] args)
    {
        __Usual oEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        __Usual uRetVal;

        // Restores the fixed-decimals setting before the base window closes.
        Core.SetFixed(OldFixed);

        uRetVal = base.Close(oEvent);
        return uRetVal;
    }

    public override __Usual Dispatch(params __Usual[] args)
    {
        __Usual oEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        string sChar;

        // A cancel command (IDCANCEL in the low word of wParam) ends the dialog with 0, the same
        // result as QuitButton.
        if (RT.IVarGet(__Usual.ToObject(oEvent), "Message") == WM_COMMAND && Core.LoWord((uint)RT.IVarGet(__Usual.ToObject(oEvent), "wParam")) == IDCANCEL)
        {
            EndDialog(0);
            return 1;
        }
        else if (RT.IVarGet(__Usual.ToObject(oEvent), "Message") == WM_CHAR)
        {
            // A WM_CHAR with lParam 0 only triggers AutoClear and then falls through to
            // base.Dispatch.
            if (RT.IVarGet(__Usual.ToObject(oEvent), "lParam") == 0)
            {
                AutoClear();
            }
            else
            {
                // Any other character is converted from the low word of wParam. Enter ("\r") is
                // mapped to "=". The character goes to DoOperation and the event is consumed by
                // returning 1.
                sChar = Core.Chr(Core.LoWord((uint)RT.IVarGet(__Usual.ToObject(oEvent), "wParam")));
                if (sChar == "\r")
                {
                    sChar = "=";
                }

                DoOperation(sChar);

                return 1;
            }
        }

        return base.Dispatch(oEvent);
    }

    /// <summary>
    /// Worked trace for 7 + 3 =: Digit7 clears the display and shows "7". "+" at nOpLevel 1 stores
    /// OperandX 7 and pending "+", then moves to nOpLevel 2 with nEditLevel 0. Digit3 replaces the
    /// display with "3". "=" at nOpLevel 2 sets OperandY 3 and Result 10, shows "10", and returns
    /// to nOpLevel 1.
    /// </summary>
    public virtual void DoOperation(string sKey)
    {
        if (!lError)
        {
            // "C" or "c" (typed) clears everything.
            if (Core.Instr(sKey, "Cc")) // Clear /EC
            {
                BClear();
            }
            else if (Core.Instr(sKey, "S") && nOpLevel == 1) // sqrt first time
            {
                // CurrentText is the live edit text, so an unfinished typed entry is used as the
                // operand.
                OperandX = StringToFloat((string)oDCDisplayZ.CurrentText);
                Result = RT.SQrt(OperandX);
                oDCDisplayZ.TextValue = FloatToString(Result);
                nEditLevel = 0;
                nOpLevel = 1;
            }
            else if (Core.Instr(sKey, "S") && nOpLevel == 2) // sqrt second time
            {
                OperandY = StringToFloat((string)oDCDisplayZ.CurrentText);
                Result = RT.SQrt(OperandY);
                oDCDisplayZ.TextValue = FloatToString(Result);
                nEditLevel = 0;
                nOpLevel = 2;
            }
            else if (Core.Instr(sKey, "I") && nOpLevel == 1)
            {
                OperandX = StringToFloat((string)oDCDisplayZ.CurrentText);
                Result = MyDiv(1.0, OperandX);
                oDCDisplayZ.TextValue = FloatToString(Result);
                nEditLevel = 0;
                nOpLevel = 1;
            }
            else if (Core.Instr(sKey, "I") && nOpLevel == 2)
            {
                OperandY = StringToFloat((string)oDCDisplayZ.CurrentText);
                Result = MyDiv(1.0, OperandY);
                oDCDisplayZ.TextValue = FloatToString(Result);

                nEditLevel = 0;
                nOpLevel = 2;
            }
            else if (Core.Instr(sKey, "^%*+/-") && nOpLevel == 1) // operator
            {
                nOpLevel = 2;
                nEditLevel = 0;
                PendingOperator = sKey;
                OperandX = StringToFloat((string)oDCDisplayZ.CurrentText);
            }
            else if (Core.Instr(sKey, "=") && nOpLevel == 1) // equals
            {
                OperandY = StringToFloat((string)oDCDisplayZ.CurrentText);

                if (PendingOperator == "%")
                    Result = OperandY * (OperandX / 100.0);
                else if (PendingOperator == "^")
                    Result = Math.Pow((double)OperandX, (double)OperandY);
                else if (PendingOperator == "+")
                    Result = OperandX + OperandY;
                else if (PendingOperator == "/")
                    Result = MyDiv(OperandX, OperandY);
                else if (PendingOperator == "-")
                    Result = OperandX - OperandY;
                else if (PendingOperator == "*")
                    Result = OperandX * OperandY;
                oDCDisplayZ.TextValue = FloatToString(Result);
                nEditLevel = 0;
                nOpLevel = 1;
            }
            else if (Core.Instr(sKey, "=") && nOpLevel == 2) // equals
            {
                OperandY = StringToFloat((string)oDCDisplayZ.CurrentText);
                if (PendingOperator == "%")
                    Result = OperandY * (OperandX / 100.0);
                else if (PendingOperator == "^")
                    Result = Math.Pow((double)OperandX, (double)OperandY);
                else if (PendingOperator == "+")
                    Result = OperandX + OperandY;
                else if (PendingOperator == "/")
                    Result = MyDiv(OperandX, OperandY);
                else if (PendingOperator == "-")
                    Result = OperandX - OperandY;
                else if (PendingOperator == "*")
                    Result = OperandX * OperandY;
                oDCDisplayZ.TextValue = FloatToString(Result);
                nEditLevel = 0;
                nOpLevel = 1;
            }
            else if (Core.Instr(sKey, "^+/-*") && nOpLevel == 2) // operator
            {
                OperandY = StringToFloat((string)oDCDisplayZ.CurrentText);
                if (PendingOperator == "%")
                    Result = OperandY * (OperandX / 100.0);
                else if (PendingOperator == "^")
                    Result = Math.Pow((double)OperandX, (double)OperandY);
                else if (PendingOperator == "+")
                    Result = OperandX + OperandY;
                else if (PendingOperator == "/")
                    Result = MyDiv(OperandX, OperandY);
                else if (PendingOperator == "-")
                    Result = OperandX - OperandY;
                else if (PendingOperator == "*")
                    Result = OperandX * OperandY;
                oDCDisplayZ.TextValue = FloatToString(Result);

                // Re-parsing the display means OperandX carries the formatted, trimmed value, not
                // the raw Result.
                OperandX = StringToFloat((string)oDCDisplayZ.CurrentText);
                nEditLevel = 0;
                nOpLevel = 2;
                PendingOperator = sKey;
            }
            else if (Core.Instr(sKey, "%") && nOpLevel == 2) // equals
            {
                OperandY = (OperandX / 100.0) * StringToFloat((string)oDCDisplayZ.CurrentText);
                if (PendingOperator == "%")
                    Result = OperandY * (OperandX / 100.0);
                else if (PendingOperator == "^")
                    Result = Math.Pow((double)OperandX, (double)OperandY);
                else if (PendingOperator == "+")
                    Result = OperandX + OperandY;
                else if (PendingOperator == "/")
                    Result = MyDiv(OperandX, OperandY);
                else if (PendingOperator == "-")
                    Result = OperandX - OperandY;
                else if (PendingOperator == "*")
                    Result = OperandX * OperandY;
                oDCDisplayZ.TextValue = FloatToString(Result);
                nEditLevel = 0;
                nOpLevel = 1;
            }
        }

        // Runs for every key, including while lError is set, so focus and caret position are
        // always restored.
        oDCDisplayZ.SetFocus();
        // A zero-length selection at the text length places the caret after the last character.
        oDCDisplayZ.Selection = new __Usual(new Selection(RT.Len(oDCDisplayZ.CurrentText), RT.Len(oDCDisplayZ.CurrentText)));
    }

    /// <summary>
    /// Normalises typed text in the display after the base handler has run.
    /// </summary>
    public override __Usual EditChange(params __Usual[] args)
    {
        __Usual uEvent = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
        Control oControl;
        uint i;
        oControl = RT.IsNil(uEvent) ? null : (Control)__Usual.ToObject(RT.IVarGet(__Usual.ToObject(uEvent), "Control"));

        base.EditChange(uEvent);

        if ((__Symbol)oControl.NameSym == ResourceSymbols._displayz)
        {
            // With two dots, the first one is removed unless it is leading. "1.2." becomes "12.",
            // with the caret at the removed position.
            if (Core.Occurs(".", (string)oDCDisplayZ.TextValue) > 1) // Remove extra "."
            {
                i = Core.At(".", (string)oDCDisplayZ.TextValue);
                if (Core.Left((string)oDCDisplayZ.TextValue, 1) == ".")
                {
                    oDCDisplayZ.TextValue = RT.SubStr(oDCDisplayZ.TextValue, 2);
                }
                else
                {
                    oDCDisplayZ.TextValue = RT.SubStr(oDCDisplayZ.TextValue, 1, i - 1) + RT.SubStr(oDCDisplayZ.TextValue, i + 1);
                    oDCDisplayZ.Selection = new __Usual(new Selection(i, i));
                }
            }
            // A leading dot gets a zero prefix: ".5" becomes "0.5".
            if (Core.Left((string)oDCDisplayZ.TextValue, 1) == ".")
            {
                oDCDisplayZ.TextValue = (__Usual)"0" + oDCDisplayZ.TextValue;
                DoOperation("");
            }
            else if (Core.Left((string)oDCDisplayZ.TextValue, 2) == "00")
            {
                oDCDisplayZ.TextValue = RT.SubStr(oDCDisplayZ.TextValue, 2);
            }
        }
        return __Usual._NIL;
    }

    public virtual string FloatToString(__Float fFloatVal)
    {
        string sDisplay;
        __Float fTemp;
        uint dFloatLength;

        sDisplay = "";

        // Uses up to 18 characters in total. Subtract the integer part's digits plus one for the
        // dot to get the number of decimals. For 123.456: "123" gives 3+1=4, so 14 decimals.
        dFloatLength = (uint)Core.LTrim(RT.Str3((__Float)RT.Integer(fFloatVal), 15, 0)).Length + 1;
        dFloatLength = (uint)(18 - (int)dFloatLength);

        fTemp = (__Float)RT.Abs(fFloatVal);
        // An absolute value above the project's numeric limit counts as overflow.
        if (fTemp > vorightSLE.Functions.nCONST_MAX_NUMERIC_NUMBER) // Over flow
        {
            lError = true;
        }

        // The error path leaves nEditLevel at 0, so the next digit's AutoClear resets lError.
        if (lError)
        {
            sDisplay = "Error";
            nEditLevel = 0;
            nOpLevel = 1;
        }
        else
        {
            // With 17 integer digits no decimals remain, and the number is formatted as an
            // integer.
            if (dFloatLength != 0)
            {
                sDisplay = Core.LTrim(RT.Str3(fFloatVal, 18, dFloatLength));
            }
            else
            {
                sDisplay = Core.LTrim(RT.Str3(fFloatVal, 15, 0));
            }

            // Trimming happens only when a dot exists, so zeros in integers like "100" survive.
            // For 10.0 the text trims to "10.", and the loop stops at the dot.
            if (Core.Instr(".", sDisplay)) // Remove trailing zeroes after decimal point
            {
                while (Core.Right(sDisplay, 1) == "0")
                {
                    // Recounts the digits after the dot, so when the loop ends dFloatLength equals
                    // the decimals that remain, for example 3 for "123.456".
                    dFloatLength = (uint)sDisplay.Length - Core.At(".", sDisplay);

                    if (dFloatLength > 0 && Core.Right(sDisplay, 1) == "0")
                    {
                        sDisplay = Core.SubStr3(sDisplay, 1, (uint)sDisplay.Length - 1);
                        dFloatLength--;
                    }
                }
            }

            // Sets the global decimal count to the digits actually shown, which affects later Val
            // and Str conversions.
            Core.SetDecimal(dFloatLength);
        }

        return sDisplay;
    }

    /// <summary>
    /// Leaves fMemory alone, so clearing the calculator keeps the memory register.
    /// </summary>
    public virtual void initcalc(params __Usual[] args)
    {
        OperandX = 0;
        OperandY = 0;
        Result = 0;
        nDecimals = 2;
        // "+" with OperandX 0 makes an early "=" return the display value unchanged.
        PendingOperator = "+";
        nEditLevel = 0;
        nOpLevel = 1;
        sExport = "";
        lError = false;

        oDCDisplayZ.TextValue = "0.0";
    }

    /// <summary>
    /// A zero divisor sets lError and returns 0. The caller's FloatToString then sees lError and
    /// shows "Error".
    /// </summary>
    public virtual __Float MyDiv(__Float fInXVal, __Float fInYVal)
    {
        if (fInYVal == 0) // Divide by zero
        {
            lError = true;
            return 0;
        }
        else
        {
            return fInXVal / fInYVal;
        }
    }

    public override __Usual PostInit(params __Usual[] args)
    {
        // The second argument is the optional starting value for the display.
        __Usual sField = args != null && args.Length >= 2 ? args[1] : __Usual._NIL;

        fMemory = 0;
        initcalc();

        if (!RT.Empty(sField))
        {
            if (RT.IsString(sField))
            {
                // A string is parsed and reformatted, so "5.50" shows as "5.5". A non-empty value
                // that is not a string puts the dialog in its error state.
                oDCDisplayZ.TextValue = FloatToString(StringToFloat((string)sField));
            }
            else
            {
                lError = true;
                oDCDisplayZ.TextValue = "Error";
            }
        }

        Background = new __Usual(new Brush(new __Usual(new Color(190, 220, 190))));
        // SetFixed returns the previous setting, which is kept for Close.
        OldFixed = Core.SetFixed(false);
        Core.SetScience(false);

        return __Usual._NIL;
    }

    public virtual void QuitButton(params __Usual[] args)
    {
        EndDialog(0);
    }

    public virtual void SaveExitButton(params __Usual[] args)
    {
        // If an operator is pending, it is evaluated first, so saving during "5 + 3" exports "8".
        if (Core.Instr(PendingOperator, "^%*+/-") && nOpLevel == 2)
        {
            DoOperation("=");
        }
        // Exports the display text as it stands, which may be "Error".
        sExport = (string)oDCDisplayZ.TextValue;
        EndDialog(1);
    }

    public virtual __Float StringToFloat(string sDisplay)
    {
        __Float fStrToFloat;
        uint dFloatLength;

        fStrToFloat = 0.0;

        if (!lError)
        {
            if (Core.Instr(".", sDisplay))
            {
                // Counts the digits after the dot and raises the global decimal setting (it never
                // lowers it) so Val keeps them. "3.14159" gives 7-2=5 decimals.
                dFloatLength = RT.Len(sDisplay) - Core.At(".", sDisplay);
                if (dFloatLength > Core.SetDecimal())
                {
                    Core.SetDecimal(dFloatLength);
                }
            }
            fStrToFloat = (__Float)RT.Val(sDisplay);
        }

        return fStrToFloat;
    }
}
