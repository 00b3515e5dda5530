using System.Windows.Forms;                              
using XSharp;



public class _dlgPECalendar : VO.DialogWindow {
	protected PECalendar oDCCalendar;

	public _dlgPECalendar(object oOwner, __Usual uExtra) : base(oOwner, uExtra)
	{
		this.Caption = "Calendar";
		this.Size = new __Usual(new VO.Dimension(226, 214));

		oDCCalendar = new PECalendar(this, -1, new VO.Point(4, 4), new VO.Dimension(210, 170));

		this.PostInit(this.Owner, uExtra);
	}
}
