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

	[ClipperCallingConvention(new string[] { "oParent", "uExtra" })]
	public override __Usual PostInit(params __Usual[] args)
	{
		FirstNumericSle.Value = 0;
		SecondNumericSle.Value = 5;

		return __Usual._NIL;
	}

	public __Usual pbEndDialog()
	{
		NetHost.Close();

		EndDialog(0);
		return __Usual._NIL;
	}
}
