/*
 * Turns a right-aligned single-line edit bound to a numeric field into a small inline calculator.
 * Dispatch intercepts mouse, menu and character messages: digits pass through to the base edit,
 * while operator keys go to DoOperation and are swallowed. Enter can finish a pending calculation
 * through ProcessEnter. DoOperation is a two-state machine over FirstOperand, PendingOperator and
 * the displayed text, where nOpLevel says which operand is being typed and nEditLevel says whether
 * the next keystroke first clears the display. FloatToString and StringToFloat convert between
 * display text and floats and adjust the runtime's decimals setting, while initcalc, BClear and
 * Destroy save and restore the runtime's fixed-decimal mode.
 */
using System;
using VO;
using XSharp;
using XSharp.Internal;
using XSharp.RT;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;

public class inlineCalcSLE : rightSLE
{
    public inlineCalcSLE(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
    {
        // initcalc leaves nEditLevel at 1, switches fixed-decimal mode off and remembers the
        // previous mode in OldFixed.
        initcalc();
    }

    public string sExport;
    #region Locals
    /// <summary>
    /// The left operand of PendingOperator; it is reloaded from the display after each chained
    /// operator and after "=" pressed at nOpLevel 1.
    /// </summary>
    protected __Float FirstOperand;
    protected __Float SecondOperand;
    protected __Float Result;
    protected int nDecimals;
    protected string PendingOperator;
    /// <summary>
    /// 0 means the next typed character first clears the display through AutoClear; 1 means typing
    /// appends to the current text.
    /// </summary>
    protected int nEditLevel;
    /// <summary>
    /// 1 while the first operand is typed, 2 while an operator is pending and the second operand is
    /// typed.
    /// </summary>
    protected int nOpLevel;
    protected bool OldFixed;
    protected __Float fMemory;
    protected object oOwner;
    /// <summary>
    /// Set by MyDiv on a zero divisor or by FloatToString on overflow; while set, DoOperation does
    /// nothing and StringToFloat returns 0.
    /// </summary>
    protected bool lError;
    /// <summary>
    /// lEnter marks that Enter has just completed a calculation; lSessionChange marks that a
    /// calculator key arrived since the last focus change, and ProcessEnter needs both.
    /// </summary>
    protected bool lEnter;
    protected bool lSessionChange;
    #endregion

    [ClipperCallingConvention(new string[] { })]
    public virtual void AutoClear(params __Usual[] args)
    {
        // This is the only place lError is reset. Showing "Error" sets nEditLevel to 0, so the
        // next keystroke wipes the error before DoOperation sees the key.
        if (nEditLevel == 0)
        {
            this.TextValue = "";
            nEditLevel = 1;
            lError = false;
        }
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void BClear(params __Usual[] args)
    {
        // The saved mode is restored first so that initcalc records the original mode again rather
        // than the false it set last time.
        SetFixed(OldFixed);
        initcalc();
        this.Value = 0.00;

        // initcalc leaves nEditLevel at 1; 0 makes the first key after clearing replace the shown
        // 0 instead of appending to it.
        nEditLevel = 0;
    }

    [ClipperCallingConvention(new string[] { })]
    public override __Usual Destroy(params __Usual[] args)
    {
        // Gives back the fixed-decimal mode captured by initcalc before the control goes away.
        SetFixed(OldFixed);
        return base.Destroy();
    }

    [ClipperCallingConvention(new string[] { "oEvent" })]
    public override __Usual Dispatch(params __Usual[] args)
    {
        int argCount = (args == null ? 0 : args.Length);
        __Usual oEvent = (argCount >= 1 ? args[0] : __Usual._NIL);

        // Calculator handling applies only to an editable control whose field spec has value type
        // N; anything else, and any message not consumed below, goes to the base Dispatch.
        if (this.FieldSpec != __Usual._NIL)
        {
            if (IVarGet(__Usual.ToObject(this.FieldSpec), "Valtype") == (__Usual)"N")
            {
                if ((bool)this.ReadOnly)
                {
                }
                else if (IVarGet(__Usual.ToObject(oEvent), "Message") == (__Usual)0x202)
                {
                    lAllSelected = false;
                }
                else if (IVarGet(__Usual.ToObject(oEvent), "Message") == (__Usual)0x203)
                {
                    // On a double-click the method named by symCalcMethod runs when this object
                    // has one, and returning 1 keeps the base control from also handling it.
                    if (IsMethod(this, (string)symCalcMethod))
                    {
                        Send(new __Usual(this), (__Usual)symCalcMethod);
                        return 1;
                    }
                }
                else if (IVarGet(__Usual.ToObject(oEvent), "Message") == (__Usual)0x111)
                {
                    // The same method is started from the context-menu command whose ID is
                    // compared here.
                    if (IVarGet(__Usual.ToObject(oEvent), "wParam") == (__Usual)vorightSLE.Functions.IDM_CalcSLEContextMenu_File_Calculator_ID)
                    {
                        if (IsMethod(this, (string)symCalcMethod))
                        {
                            Send(new __Usual(this), (__Usual)symCalcMethod);
                            return 1;
                        }
                    }
                }
                else if (IVarGet(__Usual.ToObject(oEvent), "Message") == (__Usual)0x0100)
                {
                }
                else if (IVarGet(__Usual.ToObject(oEvent), "Message") == (__Usual)0x0102)
                {
                    // A non-empty selection makes the next character replace the text, as typing
                    // over a selection would.
                    if (IVarGet(__Usual.ToObject(this.Selection), "Start") != IVarGet(__Usual.ToObject(this.Selection), "Finish"))
                    {
                        nEditLevel = 0;
                    }
                    AutoClear();
                    // Digits, backspace and separators reach DoOperation only to update the
                    // session flags, then fall through to the base Dispatch, which inserts them.
                    if (Instr(Chr((uint)IVarGet(__Usual.ToObject(oEvent), "wParam")), "\b0123456789.,"))
                    {
                        DoOperation(Chr((uint)IVarGet(__Usual.ToObject(oEvent), "wParam")));
                    }
                    else if (Instr(Chr((uint)IVarGet(__Usual.ToObject(oEvent), "wParam")), "cC+*-/=^"))
                    {
                        // Operator keys are consumed so the symbol never enters the text; any
                        // other character is dropped too.
                        DoOperation(Chr((uint)IVarGet(__Usual.ToObject(oEvent), "wParam")));
                        return 1;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }
        return base.Dispatch(oEvent);
    }

    public virtual unsafe void DoOperation(string sKey)
    {
        string sTmp = "";
        _DebOut32("IN DOOperation. The passed operation IS " + sKey);
        // Even "C" is ignored here while lError is set; AutoClear in Dispatch clears the error
        // first.
        if (lError)
        {
            return;
        }

        if (Instr(sKey, "Cc"))
        {
            BClear();
        }
        else if (Instr(sKey, "S") && nOpLevel == 1)
        {
            FirstOperand = StringToFloat(this.CurrentText);

            Result = SQrt(FirstOperand);

            this.TextValue = FloatToString(Result);

            nEditLevel = 0;

            nOpLevel = 1;
        }
        else if (Instr(sKey, "S") && nOpLevel == 2)
        {
            SecondOperand = StringToFloat(this.CurrentText);

            Result = SQrt(SecondOperand);

            this.TextValue = FloatToString(Result);

            nEditLevel = 0;

            nOpLevel = 2;
        }
        else if (Instr(sKey, "I") && nOpLevel == 1)
        {
            FirstOperand = StringToFloat(this.CurrentText);

            Result = MyDiv(1, FirstOperand);

            this.TextValue = FloatToString(Result);

            nEditLevel = 0;

            nOpLevel = 1;
        }
        else if (Instr(sKey, "I") && nOpLevel == 2)
        {
            SecondOperand = StringToFloat(this.CurrentText);

            Result = MyDiv(1, SecondOperand);

            this.TextValue = FloatToString(Result);

            nEditLevel = 0;

            nOpLevel = 2;
        }
        else if (Instr(sKey, "^%*+/-") && nOpLevel == 1)
        {
            nOpLevel = 2;

            nEditLevel = 0;
            PendingOperator = sKey;

            FirstOperand = StringToFloat(this.CurrentText);
        }
        else if (Instr(sKey, "=") && nOpLevel == 1)
        {
            SecondOperand = StringToFloat(this.CurrentText);

            if (PendingOperator == "%")
            {
                Result = SecondOperand * (FirstOperand / 100);
            }
            else if (PendingOperator == "^")
            {
                Result = Math.Pow(FirstOperand, SecondOperand);
            }
            else if (PendingOperator == "+")
            {
                Result = FirstOperand + SecondOperand;
            }
            else if (PendingOperator == "/")
            {
                Result = MyDiv(FirstOperand, SecondOperand);
            }
            else if (PendingOperator == "-")
            {
                Result = FirstOperand - SecondOperand;
            }
            else if (PendingOperator == "*")
            {
                Result = FirstOperand * SecondOperand;
            }

            sTmp = FloatToString(Result);

            // Only "=" commits the result to Value and sets ValueChanged; chained operators change
            // only the displayed text.
            this.TextValue = SetField(sTmp, 1);
            this.Value = Val(sTmp);
            this.ValueChanged = true;

            FirstOperand = StringToFloat(this.CurrentText);

            // With nEditLevel 1 the next digit is appended to the result rather than replacing it.
            nEditLevel = 1;

            nOpLevel = 1;
        }
        else if (Instr(sKey, "=") && nOpLevel == 2)
        {
            // FirstOperand is left unchanged here, which is where the repeated-"=" sequence
            // described above starts from.
            SecondOperand = StringToFloat(this.CurrentText);

            if (PendingOperator == "%")
            {
                Result = SecondOperand * (FirstOperand / 100);
            }
            else if (PendingOperator == "^")
            {
                Result = Math.Pow(FirstOperand, SecondOperand);
            }
            else if (PendingOperator == "+")
            {
                Result = FirstOperand + SecondOperand;
            }
            else if (PendingOperator == "/")
            {
                Result = MyDiv(FirstOperand, SecondOperand);
            }
            else if (PendingOperator == "-")
            {
                Result = FirstOperand - SecondOperand;
            }
            else if (PendingOperator == "*")
            {
                Result = FirstOperand * SecondOperand;
            }

            sTmp = FloatToString(Result);

            this.TextValue = SetField(sTmp, 1);
            this.Value = Val(sTmp);
            this.ValueChanged = true;

            nEditLevel = 1;

            nOpLevel = 1;
        }
        else if (Instr(sKey, "^+/-*") && nOpLevel == 2)
        {
            // The pending operation is evaluated and shown, and the new key becomes pending, so 2
            // + 3 * shows 5 and waits with 5 *.
            SecondOperand = StringToFloat(this.CurrentText);

            if (PendingOperator == "%")
            {
                Result = SecondOperand * (FirstOperand / 100);
            }
            else if (PendingOperator == "^")
            {
                Result = Math.Pow(FirstOperand, SecondOperand);
            }
            else if (PendingOperator == "+")
            {
                Result = FirstOperand + SecondOperand;
            }
            else if (PendingOperator == "/")
            {
                Result = MyDiv(FirstOperand, SecondOperand);
            }
            else if (PendingOperator == "-")
            {
                Result = FirstOperand - SecondOperand;
            }
            else if (PendingOperator == "*")
            {
                Result = FirstOperand * SecondOperand;
            }

            this.TextValue = FloatToString(Result);

            // Reading back from the display means FirstOperand holds the formatted value, or 0
            // after an error.
            FirstOperand = StringToFloat(this.CurrentText);

            nEditLevel = 0;

            nOpLevel = 2;

            PendingOperator = sKey;
        }
        else if (Instr(sKey, "%") && nOpLevel == 2)
        {
            // The typed value becomes that percentage of FirstOperand before the pending operator
            // applies, so 200 + 10 % makes SecondOperand 20 and shows 220, without committing
            // Value.
            SecondOperand = (FirstOperand / 100) * StringToFloat(this.CurrentText);

            if (PendingOperator == "%")
            {
                Result = SecondOperand * (FirstOperand / 100);
            }
            else if (PendingOperator == "^")
            {
                Result = Math.Pow(FirstOperand, SecondOperand);
            }
            else if (PendingOperator == "+")
            {
                Result = FirstOperand + SecondOperand;
            }
            else if (PendingOperator == "/")
            {
                Result = MyDiv(FirstOperand, SecondOperand);
            }
            else if (PendingOperator == "-")
            {
                Result = FirstOperand - SecondOperand;
            }
            else if (PendingOperator == "*")
            {
                Result = FirstOperand * SecondOperand;
            }

            this.TextValue = FloatToString(Result);

            nEditLevel = 0;

            nOpLevel = 1;
        }
        // Any key other than "=" lets the next Enter run a calculation again.
        if (!Instr(sKey, "="))
        {
            lEnter = false;
        }

        if (Instr(sKey, "+/-*=C"))
        {
            string sCurrent = this.CurrentText;
            // At2 is 1-based, so "12.5" gives 3 and i becomes 2. The posted 0xB1 selection message
            // with equal start and end places the caret before the separator, or at the end when
            // there is none, after the current message has been handled.
            uint i = At2(Chr(SetDecimalSep()), sCurrent);
            if (i != 0)
            {
                i = i - 1;
            }
            else
            {
                i = (uint)(sCurrent == null ? 0 : sCurrent.Length);
            }
            VOWin32APILibrary.Functions.PostMessage(this.Handle(), 0x00B1, i, (int)i);
        }

        // Marks calculator input since focus arrived, which ProcessEnter requires.
        lSessionChange = true;
    }

    public virtual string FloatToString(__Float fFloatVal)
    {
        string sStringVal;
        uint nIntSize, nDec;

        sStringVal = "";
        // Sign and integer digits plus one for the point are taken from 18, so the text stays
        // within 18 characters; 123.45 gives nIntSize 4 and nDec 14.
        nIntSize = (uint)LTrim(Str3((__Float)Integer(fFloatVal), 15, 0)).Length + 1;
        nDec = (uint)(18 - (int)nIntSize);
        if ((__Float)Abs(fFloatVal) > vorightSLE.Functions.nCONST_MAX_NUMERIC_NUMBER)
        {
            lError = true;
        }
        if (lError)
        {
            sStringVal = "Error";
            nEditLevel = 0;
            nOpLevel = 1;
        }
        else
        {
            if (nDec != 0)
            {
                sStringVal = LTrim(Str3(fFloatVal, 18, nDec));
            }
            else
            {
                sStringVal = LTrim(Str3(fFloatVal, 15, 0));
            }
            // Fixed point has been set
            if (Instr(".", sStringVal))
            {
                // Trailing zeros are trimmed, so "123.45000000000000" becomes "123.45" with nDec
                // 2; a whole number keeps its point, so 5 becomes "5." with nDec 0.
                while (Right(sStringVal, 1) == "0")
                {
                    // Last character is a 0.
                    nDec = (uint)sStringVal.Length - At(".", sStringVal);
                    // nDec is recomputed each pass as the count of digits after the point and ends
                    // as the decimals left after trimming.
                    if (nDec > 0 && Right(sStringVal, 1) == "0")
                    {
                        sStringVal = SubStr3(sStringVal, 1, (uint)sStringVal.Length - 1);
                        nDec = nDec - 1;
                    }
                }
            }

            // Sets the runtime's global decimals setting to the displayed precision, which later
            // default number formatting uses.
            SetDecimal(nDec);
        }
        return sStringVal;
    }

    [ClipperCallingConvention(new string[] { "oFocusChangeEvent" })]
    public override __Usual FocusChange(params __Usual[] args)
    {
        int argCount = (args == null ? 0 : args.Length);
        __Usual oFocusChangeEvent = (argCount >= 1 ? args[0] : __Usual._NIL);
        base.FocusChange(oFocusChangeEvent);

        lEnter = false;
        // When wFocusSel is 0, the first character typed after focus arrives replaces the text.
        if (wFocusSel == 0)
        {
            nEditLevel = 0;
        }
        // A focus change starts a new session, so Enter behaves normally until a calculator key is
        // pressed.
        lSessionChange = false;

        return __Usual._NIL;
    }

    [ClipperCallingConvention(new string[] { })]
    public virtual void initcalc(params __Usual[] args)
    {
        FirstOperand = 0;
        SecondOperand = 0;
        Result = 0;
        nDecimals = 2;
        PendingOperator = "+";
        fMemory = 0;
        nEditLevel = 1;
        nOpLevel = 1;
        sExport = "";
        lError = false;
        lSessionChange = false;
        // SetFixed returns the previous mode, kept for BClear and Destroy, while fixed mode and
        // scientific notation are switched off.
        OldFixed = SetFixed(false);
        SetScience(false);
    }

    public virtual __Float MyDiv(__Float fInXVal, __Float fInYVal)
    {
        __Float fTemp;

        // A zero divisor sets lError and yields 0, so the following FloatToString shows "Error".
        if (fInYVal == 0)
        {
            lError = true;
            fTemp = 0;
        }
        else
        {
            fTemp = fInXVal / fInYVal;
        }
        return fTemp;
    }

    [ClipperCallingConvention(new string[] { })]
    public override int ProcessEnter(params __Usual[] args)
    {
        // Enter completes a pending calculation once and is consumed; "=" drops nOpLevel to 1, so
        // the next Enter goes to the base ProcessEnter.
        if (!lEnter && lSessionChange && nOpLevel > 1)
        {
            DoOperation("=");
            lEnter = true;
        }
        else
        {
            lEnter = false;
            return base.ProcessEnter();
        }
        return 1;
    }

    public virtual __Float StringToFloat(string sDisplay)
    {
        __Float fTemp;
        uint nComma;

        fTemp = 0.00;
        // While lError is set, the "Error" text is not parsed and 0 is returned.
        if (!lError)
        {
            if (Instr(".", sDisplay))
            {
                // For "3.14159", Len 7 minus At 2 gives 5, raising the decimals setting to 5 if it
                // is lower; it is never lowered here.
                nComma = Len(sDisplay) - At(".", sDisplay);
                if (nComma > SetDecimal())
                {
                    SetDecimal(nComma);
                }
            }

            fTemp = (__Float)Unformat(sDisplay, "999999999999999999.999999", "n");
        }
        return fTemp;
    }
}
