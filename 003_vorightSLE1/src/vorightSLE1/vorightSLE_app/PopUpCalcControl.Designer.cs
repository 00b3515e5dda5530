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
}
