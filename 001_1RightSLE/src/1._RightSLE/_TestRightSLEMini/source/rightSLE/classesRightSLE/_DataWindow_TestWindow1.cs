using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Microsoft.Win32;
using XSharp;
using VO;
using TestRightSLEMini.Exe;
public class MainWindow : DataWindow
{
	protected SingleLineEdit oDCslenTest1;
	protected rightSLE oDCslentest2;
	protected pbCalcSlE oDCslenTest3;
	protected DateSle oDCsledTest1;
	protected rightSLE oDCslecPhone;
	protected pbFolderSLE oDCSingleLineEdit8;
	protected rightSLE oDCSingleLineEdit6;
	protected rightSLE oDCSingleLineEdit7;
	protected PushButton oCCEndWindow;
	protected FixedText oDCFixedText1;
	protected FixedText oDCFixedText2;
	protected FixedText oDCFixedText3;
	protected FixedText oDCFixedText4;
	protected FixedText oDCFixedText5;
	protected FixedText oDCFixedText6;
	protected FixedText oDCFixedText7;
	protected FixedText oDCFixedText8;
	[XSharp.Internal.ClipperCallingConventionAttribute(new string[]{"dNewDate"})]
	public virtual __Usual onDayMove([System.Runtime.CompilerServices.CompilerGeneratedAttribute()] params __Usual[] args)
	{
		Int32 argCount=args?.Length??0;
		__Usual dNewDate=(argCount>=1?args[0]:__Usual._NIL);
		return __Usual._NIL;
	}
	[XSharp.Internal.ClipperCallingConventionAttribute(new string[]{"oDlg", "dMouseDate"})]
	public virtual __Usual onHolidayDateRightClick([System.Runtime.CompilerServices.CompilerGeneratedAttribute()] params __Usual[] args)
	{
		Int32 argCount=args?.Length??0;
		__Usual oDlg=(argCount>=1?args[0]:__Usual._NIL);
		__Usual dMouseDate=(argCount>=2?args[1]:__Usual._NIL);
		return __Usual._NIL;
	}
	[XSharp.Internal.ClipperCallingConventionAttribute(new string[]{"dNewDate"})]
	public virtual __Usual onMonthYearMove([System.Runtime.CompilerServices.CompilerGeneratedAttribute()] params __Usual[] args)
	{
		Int32 argCount=args?.Length??0;
		__Usual dNewDate=(argCount>=1?args[0]:__Usual._NIL);
		__Array aNewHolidays=null;
	   if (XSharp.RT.Functions.Month((__Date)dNewDate) == 1)
	   {
		   aNewHolidays = new __Array(new __Usual[]{ (__Usual)new __Array(new __Usual[]{ (__Usual)XSharp.RT.Functions.CToD("1/1/2009") , (__Usual)"New Years" , (__Usual)"50,204,153" })});
	   }
	   else
	   {
		   if (XSharp.RT.Functions.Month((__Date)dNewDate) == 11)
		   {
			   aNewHolidays = new __Array(new __Usual[]{ (__Usual)new __Array(new __Usual[]{ (__Usual)XSharp.RT.Functions.CToD("11/11/2009") , (__Usual)"Sam's birthday" })});
		   }
		   else
		   {
			   aNewHolidays = null;
		   }
	   }
	   
	   return (__Usual)aNewHolidays;
	}
	[XSharp.Internal.ClipperCallingConventionAttribute(new string[]{"oWindow", "iCtlID", "oServer", "uExtra"})]
	public override __Usual PostInit([System.Runtime.CompilerServices.CompilerGeneratedAttribute()] params __Usual[] args)
	{
		Int32 argCount=args?.Length??0;
		__Usual oWindow=(argCount>=1?args[0]:__Usual._NIL);
		__Usual iCtlID=(argCount>=2?args[1]:__Usual._NIL);
		__Usual oServer=(argCount>=3?args[2]:__Usual._NIL);
		__Usual uExtra=(argCount>=4?args[3]:__Usual._NIL);
		oMinSize=(VO.Dimension)(object)__Usual.ToObject(this.Size);
		this.oDCslenTest1.Value=(__Usual)0;
		this.oDCslentest2.Value=(__Usual)0;
		this.oDCSingleLineEdit6.Value=(__Usual)0;
		this.oDCsledTest1.Value=(__Usual)__Date.NullDate();
		return __Usual._NIL;
	}
}
