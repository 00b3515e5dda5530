/*
 * Builds the test window: eight single-line edits of different kinds, each with a label beside it,
 * plus an End push button. The constructor creates every control, gives it an id from ControlIds
 * and a HyperLabel symbol from WindowSymbols, and attaches field specs to the numeric, phone,
 * currency and zip edits. It then calls PostInit, which records the minimum size and gives some
 * edits their starting values. The three calendar handlers read their arguments by position, and
 * only onMonthYearMove returns data.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Microsoft.Win32;
using XSharp;
using VO;
using TestRightSLEMini.Exe;
public class MainWindow : DataWindow
{
	/// <summary>
	/// Both this plain SingleLineEdit and oDCslentest2, a rightSLE, get a GEN_NUMERIC field spec
	/// and start at zero.
	/// </summary>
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
	/// <summary>
	/// Each row follows the same steps: create the label at x 10, set its HyperLabel and caption,
	/// then create the edit at x 140 on the same y. Rows are 30 units apart, from y 270 down to y
	/// 60.
	/// </summary>
	public MainWindow(object oOwner) : base(oOwner)
	{
		this.Caption = "rightSLE";
		// The size must be set before PostInit runs, because PostInit copies it into oMinSize.
		this.Size = new __Usual(new Dimension(430, 340));

		oDCFixedText1 = new FixedText(this, ControlIds.MAINWINDOW_FIXEDTEXT1, new Point(10, 270), new Dimension(120, 20));
		oDCFixedText1.HyperLabel = new HyperLabel(WindowSymbols._fixedtext1, "SingleLineEdit:");
		oDCFixedText1.Caption = "SingleLineEdit:";
		oDCslenTest1 = new SingleLineEdit(this, ControlIds.MAINWINDOW_SLENTEST1, new Point(140, 270), new Dimension(160, 22));
		oDCslenTest1.HyperLabel = new HyperLabel(WindowSymbols._slentest1);
		oDCslenTest1.FieldSpec = new __Usual(new GEN_NUMERIC());

		oDCFixedText2 = new FixedText(this, ControlIds.MAINWINDOW_FIXEDTEXT2, new Point(10, 240), new Dimension(120, 20));
		oDCFixedText2.HyperLabel = new HyperLabel(WindowSymbols._fixedtext2, "rightSLE:");
		oDCFixedText2.Caption = "rightSLE:";
		oDCslentest2 = new rightSLE(this, ControlIds.MAINWINDOW_SLENTEST2, new Point(140, 240), new Dimension(160, 22));
		oDCslentest2.HyperLabel = new HyperLabel(WindowSymbols._slentest2);
		oDCslentest2.FieldSpec = new __Usual(new GEN_NUMERIC());

		oDCFixedText3 = new FixedText(this, ControlIds.MAINWINDOW_FIXEDTEXT3, new Point(10, 210), new Dimension(120, 20));
		oDCFixedText3.HyperLabel = new HyperLabel(WindowSymbols._fixedtext3, "Calculator:");
		oDCFixedText3.Caption = "Calculator:";
		oDCslenTest3 = new pbCalcSlE(this, ControlIds.MAINWINDOW_SLENTEST3, new Point(140, 210), new Dimension(160, 22));
		oDCslenTest3.HyperLabel = new HyperLabel(WindowSymbols._slentest3);
		oDCslenTest3.FieldSpec = new __Usual(new GEN_NUMERIC());

		oDCFixedText4 = new FixedText(this, ControlIds.MAINWINDOW_FIXEDTEXT4, new Point(10, 180), new Dimension(120, 20));
		oDCFixedText4.HyperLabel = new HyperLabel(WindowSymbols._fixedtext4, "Date:");
		oDCFixedText4.Caption = "Date:";
		// The date edit gets no field spec; PostInit gives it the null date.
		oDCsledTest1 = new DateSle(this, ControlIds.MAINWINDOW_SLEDTEST1, new Point(140, 180), new Dimension(160, 22));
		oDCsledTest1.HyperLabel = new HyperLabel(WindowSymbols._sledtest1);

		oDCFixedText5 = new FixedText(this, ControlIds.MAINWINDOW_FIXEDTEXT5, new Point(10, 150), new Dimension(120, 20));
		oDCFixedText5.HyperLabel = new HyperLabel(WindowSymbols._fixedtext5, "Phone:");
		oDCFixedText5.Caption = "Phone:";
		oDCslecPhone = new rightSLE(this, ControlIds.MAINWINDOW_SLECPHONE, new Point(140, 150), new Dimension(160, 22));
		oDCslecPhone.HyperLabel = new HyperLabel(WindowSymbols._slecphone);
		oDCslecPhone.FieldSpec = new __Usual(new GEN_PHONE());

		oDCFixedText6 = new FixedText(this, ControlIds.MAINWINDOW_FIXEDTEXT6, new Point(10, 120), new Dimension(120, 20));
		oDCFixedText6.HyperLabel = new HyperLabel(WindowSymbols._fixedtext6, "Folder:");
		oDCFixedText6.Caption = "Folder:";
		// The folder edit is 260 wide, 100 more than the other edits, and it gets no field spec.
		oDCSingleLineEdit8 = new pbFolderSLE(this, ControlIds.MAINWINDOW_SINGLELINEEDIT8, new Point(140, 120), new Dimension(260, 22));
		oDCSingleLineEdit8.HyperLabel = new HyperLabel(WindowSymbols._singlelineedit8);

		oDCFixedText7 = new FixedText(this, ControlIds.MAINWINDOW_FIXEDTEXT7, new Point(10, 90), new Dimension(120, 20));
		oDCFixedText7.HyperLabel = new HyperLabel(WindowSymbols._fixedtext7, "Currency:");
		oDCFixedText7.Caption = "Currency:";
		oDCSingleLineEdit6 = new rightSLE(this, ControlIds.MAINWINDOW_SINGLELINEEDIT6, new Point(140, 90), new Dimension(160, 22));
		oDCSingleLineEdit6.HyperLabel = new HyperLabel(WindowSymbols._singlelineedit6);
		oDCSingleLineEdit6.FieldSpec = new __Usual(new CURRENCY_FS());

		oDCFixedText8 = new FixedText(this, ControlIds.MAINWINDOW_FIXEDTEXT8, new Point(10, 60), new Dimension(120, 20));
		oDCFixedText8.HyperLabel = new HyperLabel(WindowSymbols._fixedtext8, "Zip:");
		oDCFixedText8.Caption = "Zip:";
		oDCSingleLineEdit7 = new rightSLE(this, ControlIds.MAINWINDOW_SINGLELINEEDIT7, new Point(140, 60), new Dimension(160, 22));
		oDCSingleLineEdit7.HyperLabel = new HyperLabel(WindowSymbols._singlelineedit7);
		oDCSingleLineEdit7.FieldSpec = new __Usual(new GEN_ZIP());

		oCCEndWindow = new PushButton(this, ControlIds.MAINWINDOW_ENDWINDOW, new Point(320, 20), new Dimension(80, 26));
		oCCEndWindow.HyperLabel = new HyperLabel(WindowSymbols._endwindow, "End");
		oCCEndWindow.Caption = "End";

		// PostInit must stay last, because it writes Value on controls created above; called
		// earlier, it would reach fields that are still null.
		this.PostInit(this.Owner);
	}
	/// <summary>
	/// Clipper-style handler. The new date is the first argument, or NIL if none is passed; it is
	/// read but not acted on, and NIL is returned.
	/// </summary>
	[XSharp.Internal.ClipperCallingConventionAttribute(new string[]{"dNewDate"})]
	public virtual __Usual onDayMove([System.Runtime.CompilerServices.CompilerGeneratedAttribute()] params __Usual[] args)
	{
		Int32 argCount=args?.Length??0;
		__Usual dNewDate=(argCount>=1?args[0]:__Usual._NIL);
		return __Usual._NIL;
	}
	/// <summary>
	/// Takes the dialog and the date under the mouse by position, with NIL for any that are
	/// missing, and returns NIL.
	/// </summary>
	[XSharp.Internal.ClipperCallingConventionAttribute(new string[]{"oDlg", "dMouseDate"})]
	public virtual __Usual onHolidayDateRightClick([System.Runtime.CompilerServices.CompilerGeneratedAttribute()] params __Usual[] args)
	{
		Int32 argCount=args?.Length??0;
		__Usual oDlg=(argCount>=1?args[0]:__Usual._NIL);
		__Usual dMouseDate=(argCount>=2?args[1]:__Usual._NIL);
		return __Usual._NIL;
	}
	/// <summary>
	/// Returns holidays for the month of dNewDate as an array of entries, each an array that starts
	/// with a date and a name. A January date gives one entry that also carries a third string. A
	/// November date gives one entry with only the date and the name. Any other month returns the
	/// null array. The month test casts dNewDate to a date.
	/// </summary>
	[XSharp.Internal.ClipperCallingConventionAttribute(new string[]{"dNewDate"})]
	public virtual __Usual onMonthYearMove([System.Runtime.CompilerServices.CompilerGeneratedAttribute()] params __Usual[] args)
	{
		Int32 argCount=args?.Length??0;
		__Usual dNewDate=(argCount>=1?args[0]:__Usual._NIL);
		__Array aNewHolidays=null;
	   if (XSharp.RT.Functions.Month((__Date)dNewDate) == 1)
	   {
		   // CToD parses the date text using the runtime's current date format setting.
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
		// Records the window size as oMinSize; when called from the constructor, that size is the
		// 430 by 340 set there.
		oMinSize=(VO.Dimension)__Usual.ToObject(this.Size);
		// The two numeric edits and the currency edit start at zero, and the date edit at the null
		// date; the calculator, phone, folder and zip edits get no value here.
		this.oDCslenTest1.Value=(__Usual)0;
		this.oDCslentest2.Value=(__Usual)0;
		this.oDCSingleLineEdit6.Value=(__Usual)0;
		this.oDCsledTest1.Value=(__Usual)__Date.NullDate();
		return __Usual._NIL;
	}
}
