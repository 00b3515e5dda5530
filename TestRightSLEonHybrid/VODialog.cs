/*
 * Defines a VO dialog with labelled numeric and date entry fields and an End button. The
 * constructor sets the caption and size and creates each control with its DialogIds id, position
 * and size. It gives the two numeric fields a GEN_NUMERIC field spec and finally calls PostInit
 * itself to load the starting values. pbEndDialog closes the hosting WinForm before it ends the
 * dialog.
 */
using XSharp;
using XSharp.Internal;

public class VODialog : TestRightSLEonHybrid.dlgWindow
{
	protected VO.PushButton oCCpbEndDialog;
	protected rightSLE FirstNumericSle;
	protected DateSle oDCdDate;
	protected pbCalcSlE SecondNumericSle;
	protected VO.FixedText oDCFixedText3;
	protected VO.FixedText oDCFixedText2;
	protected VO.FixedText oDCFixedText1;

	public VODialog(object oOwner, __Usual uExtra) : base(oOwner, uExtra)
	{
		this.Caption = "VO Dialog";
		this.Size = new __Usual(new VO.Dimension(360, 190));

		oDCFixedText1 = new VO.FixedText(this, TestRightSLEonHybrid.Exe.DialogIds.VODIALOG_FIXEDTEXT1, new VO.Point(10, 120), new VO.Dimension(120, 20));
		oDCFixedText1.HyperLabel = new VO.HyperLabel(DialogSymbols._fixedtext1, "First numeric:");
		oDCFixedText1.Caption = "First numeric:";
		FirstNumericSle = new rightSLE(this, TestRightSLEonHybrid.Exe.DialogIds.VODIALOG_NSLE1, new VO.Point(140, 120), new VO.Dimension(160, 22));
		FirstNumericSle.HyperLabel = new VO.HyperLabel(DialogSymbols._nsle1);
		FirstNumericSle.FieldSpec = new __Usual(new GEN_NUMERIC());

		oDCFixedText2 = new VO.FixedText(this, TestRightSLEonHybrid.Exe.DialogIds.VODIALOG_FIXEDTEXT2, new VO.Point(10, 90), new VO.Dimension(120, 20));
		oDCFixedText2.HyperLabel = new VO.HyperLabel(DialogSymbols._fixedtext2, "Date:");
		oDCFixedText2.Caption = "Date:";
		oDCdDate = new DateSle(this, TestRightSLEonHybrid.Exe.DialogIds.VODIALOG_DDATE, new VO.Point(140, 90), new VO.Dimension(160, 22));
		oDCdDate.HyperLabel = new VO.HyperLabel(DialogSymbols._ddate);

		oDCFixedText3 = new VO.FixedText(this, TestRightSLEonHybrid.Exe.DialogIds.VODIALOG_FIXEDTEXT3, new VO.Point(10, 60), new VO.Dimension(120, 20));
		oDCFixedText3.HyperLabel = new VO.HyperLabel(DialogSymbols._fixedtext3, "Second numeric:");
		oDCFixedText3.Caption = "Second numeric:";
		SecondNumericSle = new pbCalcSlE(this, TestRightSLEonHybrid.Exe.DialogIds.VODIALOG_NSLE2, new VO.Point(140, 60), new VO.Dimension(160, 22));
		SecondNumericSle.HyperLabel = new VO.HyperLabel(DialogSymbols._nsle2);
		SecondNumericSle.FieldSpec = new __Usual(new GEN_NUMERIC());

		oCCpbEndDialog = new VO.PushButton(this, TestRightSLEonHybrid.Exe.DialogIds.VODIALOG_PBENDDIALOG, new VO.Point(250, 15), new VO.Dimension(80, 26));
		oCCpbEndDialog.HyperLabel = new VO.HyperLabel(DialogSymbols._pbenddialog, "End");
		oCCpbEndDialog.Caption = "End";

		// Called last, so every control already exists when PostInit assigns their values.
		this.PostInit(this.Owner, uExtra);
	}

	[ClipperCallingConvention(new string[] { "oParent", "uExtra" })]
	public override __Usual PostInit(params __Usual[] args)
	{
		// The starting values are 0 in the first numeric field and 5 in the second. The args
		// passed in are not read.
		FirstNumericSle.Value = 0;
		SecondNumericSle.Value = 5;

		return __Usual._NIL;
	}

	/// <summary>
	/// NetHost must already be set, as ShowVODialogWindow does. On a dialog shown without it,
	/// NetHost is null, and Close throws before EndDialog runs.
	/// </summary>
	public __Usual pbEndDialog()
	{
		NetHost.Close();

		EndDialog(0);
		return __Usual._NIL;
	}
}
