using System.Windows.Forms;                              
using XSharp;



public class _dlgPECalendar : VO.DialogWindow {
	protected PECalendar oDCCalendar;
}
