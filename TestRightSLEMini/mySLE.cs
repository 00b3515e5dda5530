/*
 * A SingleLineEdit that formats its text with rightSLEFormattedString and takes its own path when
 * a value is assigned but no field spec is set.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Microsoft.Win32;
using XSharp;
using VO;
using TestRightSLEMini.Exe;
public class mySLE : VO.SingleLineEdit
{
	public mySLE(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
	{
	}

	public override XSharp.__Usual __Value
	{
		set
		{
			__Usual uNewValue=value;
			// With an edit string but no field spec, the value goes straight into the edit string
			// and uValue, the status is cleared, and the control is marked unmodified but changed.
			// Every other case goes to the base setter.
			if ((object)oEditString != null && (object)oFieldSpec == null)
			{
				oEditString.UsualValue = uNewValue;
				uValue = uNewValue;
				oHlStatus = null;
				this.Modified = (__Usual)false;
				lChanged = true;
			}
			else
			{
				base.__Value = uNewValue;
			}
		}
	}
	[XSharp.Internal.ClipperCallingConventionAttribute(new string[]{"cPicture", "cType", "cDefTempl"})]
	public override XSharp.__Usual CreateFormattedString([System.Runtime.CompilerServices.CompilerGeneratedAttribute()] params __Usual[] args)
	{
		int argCount=args?.Length??0;
		__Usual cPicture=(argCount>=1?args[0]:__Usual._NIL);
		__Usual cType=(argCount>=2?args[1]:__Usual._NIL);
		__Usual cDefTempl=(argCount>=3?args[2]:__Usual._NIL);
		// Replaces the edit string, passing along the current overwrite and scroll modes, and
		// returns the control itself.
		oEditString=new rightSLEFormattedString(new __Usual((object)this), cPicture, cType, new __Usual(this.wOverWrite), cDefTempl, new __Usual(this.wScrMode));
		return new __Usual((object)this);
	}
}
