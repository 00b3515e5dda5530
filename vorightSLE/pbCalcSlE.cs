// a CalcSLE with its calculator button
public class pbCalcSlE : CalcSLE
{
	public pbCalcSlE(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
	{
		// AssignImage creates the button and shrinks this field, so it needs the window the base
		// constructor built.
		this.AssignImage("CALC16");
	}
}
