using System.Windows.Forms;                              
using XSharp;


public class _PopUpCalc : VO.DialogWindow {
	protected CalcSingleLineEdit oDCDisplayZ;
	protected VO.PushButton oCCSaveExitButton;
	protected VO.PushButton oCCQuitButton;
	protected VO.PushButton Button7;
	protected VO.PushButton Button8;
	protected VO.PushButton Button9;
	protected VO.PushButton Button4;
	protected VO.PushButton Button5;
	protected VO.PushButton Button6;
	protected VO.PushButton Button1;
	protected VO.PushButton Button2;
	protected VO.PushButton Button3;
	protected VO.PushButton Button0;
	protected VO.PushButton oCCBDot;
	protected VO.PushButton oCCBPower;
	protected VO.PushButton oCCBPercent;
	protected VO.PushButton oCCBPlusMinus;
	protected VO.PushButton oCCBSquareRoot;
	protected VO.PushButton oCCBInvert;
	protected VO.PushButton oCCBtimes;
	protected VO.PushButton oCCBdivide;
	protected VO.PushButton oCCBMinus;
	protected VO.PushButton oCCBPlus;
	protected VO.PushButton oCCBMemRecall;
	protected VO.PushButton oCCBMemPlus;
	protected VO.PushButton oCCBMemMinus;
	protected VO.PushButton oCCBMemTimes;
	protected VO.PushButton oCCBMemClear;
	protected VO.PushButton oCCBClearEntry;
	protected VO.PushButton oCCBClear;
	protected VO.PushButton oCCBEquals;
	protected VO.FixedText oDCMemText;

	public _PopUpCalc(object oOwner, __Usual uExtra) : base(oOwner, uExtra)
	{
		this.Caption = "Calculator";
		this.Size = new __Usual(new VO.Dimension(236, 318));

		oDCDisplayZ = new CalcSingleLineEdit(this, PopUpCalcControlIds._POPUPCALC_DISPLAYZ, new VO.Point(8, 248), new VO.Dimension(212, 24));
		oDCDisplayZ.HyperLabel = new VO.HyperLabel(ResourceSymbols._displayz);
		oDCMemText = new VO.FixedText(this, PopUpCalcControlIds._POPUPCALC_MEMTEXT, new VO.Point(8, 222), new VO.Dimension(212, 20));

		oCCBMemRecall = NewButton(PopUpCalcControlIds._POPUPCALC_BMEMRECALL, 0, 6, "MR", "BMemRecall");
		oCCBMemPlus = NewButton(PopUpCalcControlIds._POPUPCALC_BMEMPLUS, 1, 6, "M+", "BMemPlus");
		oCCBMemMinus = NewButton(PopUpCalcControlIds._POPUPCALC_BMEMMINUS, 2, 6, "M-", "BMemMinus");
		oCCBMemTimes = NewButton(PopUpCalcControlIds._POPUPCALC_BMEMTIMES, 3, 6, "M*", "BMemTimes");
		oCCBMemClear = NewButton(PopUpCalcControlIds._POPUPCALC_BMEMCLEAR, 4, 6, "MC", "BMemClear");
		Button7 = NewButton(PopUpCalcControlIds._POPUPCALC_B7, 0, 5, "7", "Digit7");
		Button8 = NewButton(PopUpCalcControlIds._POPUPCALC_B8, 1, 5, "8", "Digit8");
		Button9 = NewButton(PopUpCalcControlIds._POPUPCALC_B9, 2, 5, "9", "Digit9");
		oCCBdivide = NewButton(PopUpCalcControlIds._POPUPCALC_BDIVIDE, 3, 5, "/", "Bdivide");
		oCCBClearEntry = NewButton(PopUpCalcControlIds._POPUPCALC_BCLEARENTRY, 4, 5, "CE", "BClearEntry");
		Button4 = NewButton(PopUpCalcControlIds._POPUPCALC_B4, 0, 4, "4", "Digit4");
		Button5 = NewButton(PopUpCalcControlIds._POPUPCALC_B5, 1, 4, "5", "Digit5");
		Button6 = NewButton(PopUpCalcControlIds._POPUPCALC_B6, 2, 4, "6", "Digit6");
		oCCBtimes = NewButton(PopUpCalcControlIds._POPUPCALC_BTIMES, 3, 4, "*", "BTimes");
		oCCBClear = NewButton(PopUpCalcControlIds._POPUPCALC_BCLEAR, 4, 4, "C", "BClear");
		Button1 = NewButton(PopUpCalcControlIds._POPUPCALC_B1, 0, 3, "1", "Digit1");
		Button2 = NewButton(PopUpCalcControlIds._POPUPCALC_B2, 1, 3, "2", "Digit2");
		Button3 = NewButton(PopUpCalcControlIds._POPUPCALC_B3, 2, 3, "3", "Digit3");
		oCCBMinus = NewButton(PopUpCalcControlIds._POPUPCALC_BMINUS, 3, 3, "-", "BMinus");
		oCCBPercent = NewButton(PopUpCalcControlIds._POPUPCALC_BPERCENT, 4, 3, "%", "BPercent");
		Button0 = NewButton(PopUpCalcControlIds._POPUPCALC_B0, 0, 2, "0", "Digit0");
		oCCBDot = NewButton(PopUpCalcControlIds._POPUPCALC_BDOT, 1, 2, ".", "BDot");
		oCCBPlusMinus = NewButton(PopUpCalcControlIds._POPUPCALC_BPLUSMINUS, 2, 2, "+/-", "BPlusMinus");
		oCCBPlus = NewButton(PopUpCalcControlIds._POPUPCALC_BPLUS, 3, 2, "+", "BPlus");
		oCCBPower = NewButton(PopUpCalcControlIds._POPUPCALC_BPOWER, 4, 2, "^", "BPower");
		oCCBSquareRoot = NewButton(PopUpCalcControlIds._POPUPCALC_BSQUAREROOT, 0, 1, "sqrt", "BSquareRoot");
		oCCBInvert = NewButton(PopUpCalcControlIds._POPUPCALC_BINVERT, 1, 1, "1/x", "BInvert");
		oCCBEquals = NewButton(PopUpCalcControlIds._POPUPCALC_BEQUALS, 2, 1, "=", "BEquals");
		oCCSaveExitButton = NewButton(PopUpCalcControlIds._POPUPCALC_SAVEEXITBUTTON, 0, 0, "Save&Exit", "SaveExitButton");
		oCCQuitButton = NewButton(PopUpCalcControlIds._POPUPCALC_QUITBUTTON, 3, 0, "Quit", "QuitButton");

		this.PostInit(this.Owner, uExtra);
	}

	// a button in column nCol and row nRow (counted from the bottom) that runs the method cMethod
	private VO.PushButton NewButton(int nID, int nCol, int nRow, string cCaption, string cMethod)
	{
		VO.PushButton oButton = new VO.PushButton(this, nID, new VO.Point(8 + nCol * 43, 8 + nRow * 30), new VO.Dimension(nRow == 0 ? 83 : 40, 26));
		oButton.HyperLabel = new VO.HyperLabel(new __Symbol(cMethod), cCaption);
		oButton.Caption = cCaption;
		return oButton;
	}
}
