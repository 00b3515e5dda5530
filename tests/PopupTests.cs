/*
 * Drives the calendar and calculator popups of MainWindow's date and calculator fields with keys,
 * mouse messages, menus and buttons. Each test registers the popup steps with Ui.OnModal before
 * the double click, button, F4 or menu item that opens the popup, and asserts the captured values
 * once the popup has closed. Press and Display work the calculator by the names of its buttons and
 * its display, and LibraryTests uses them too.
 */
extern alias Mini;
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using XSharp;
using RT = XSharp.RT.Functions;

// the calendar and calculator popups of MainWindow's fields
public unsafe partial class MainWindowTests
{
	private static readonly __Date d20091105 = RT.ConDate(2009, 11, 5);

	// the client point in the middle of a day's cell
	private static int Cell(PECalendar oCal, __Date d)
	{
		int nCol = oCal.CastDate2Column(d);
		// Row comes from the day plus the column of the 1st: with the 1st in column 1, day 1 gives
		// (1 + 1 - 2) / 7 + 1 = 1.
		int nRow = ((int)RT.Day(d) + oCal.CastDate2Column(vorightSLE.Functions.FirstDayofMonth(d)) - 2) / 7 + 1;
		int nWidth = (209 / 7), nHeight = (143 / 7);
		// Cells are 209/7 = 29 by 143/7 = 20 pixels, with the grid 26 down; column 3, row 2 gives
		// x = 72 and y = 76, packed as 72 | 76 << 16 like a mouse lParam.
		return (nCol - 1) * nWidth + nWidth / 2 | (26 + nRow * nHeight + nHeight / 2) << 16;
	}

	private static PECalendar Calendar(Form f) => Ui.VO<PECalendar>(f.Controls.Cast<Control>().Single());

	[Fact]
	public void Calendar_OpensOnTheFieldsDateAndKeysMoveIt()
	{
		var dte = Field<DateSle>("oDCsledTest1");
		dte.Value = d20091105;
		string cMoves = "";
		Ui.OnModal(f =>
		{
			var oCal = Calendar(f);
			cMoves = oCal.CurrentDate.ToString();
			// Right, down, Page Down, Page Up, Home, End, left and up: from 11/05 these step a
			// day, a week, a month forward and a month back, go to the month's first and last day,
			// then step back a day and a week.
			foreach (uint vk in new uint[] { 39, 40, 34, 33, 36, 35, 37, 38 })
			{
				Ui.Key(oCal, vk);
				cMoves += " " + oCal.CurrentDate.ToString();
			}
			Keyboard.Press(oCal, Keys.Return);
		});
		Ui.Click(Ui.Get<SLEButton>(dte, "ButtonControl"));
		Assert.Equal("11/05/2009 11/06/2009 11/13/2009 12/13/2009 11/13/2009 11/01/2009 11/30/2009 11/29/2009 11/22/2009", cMoves);
		Assert.Equal("11/22/2009", Ui.Text(dte));
		// after keys into another month or year, a date set in the month or year left behind paints the calendar anew
		var aPaints = new System.Collections.Generic.List<int>();
		Ui.OnModal(f =>
		{
			var oCal = Calendar(f);
			int nPaints = 0;
			f.Controls[0].Paint += (s, e) => nPaints++;
			// The calendar reopens on 11/22. Two downs reach 12/06, so 11/25 lies in the month
			// left behind. From 11/25, two Page Downs reach 01/25/2010, so 01/01/2009 lies in the
			// year left behind.
			foreach (var (vk, d) in new[] { (40u, RT.ConDate(2009, 11, 25)), (34u, RT.ConDate(2009, 1, 1)) })
			{
				Ui.Key(oCal, vk);
				Ui.Key(oCal, vk);
				nPaints = 0;
				oCal.CurrentDate = d;
				Ui.Pump(100);
				aPaints.Add(nPaints);
			}
			// 27 is Escape, which closes the calendar without taking its date.
			Ui.Send(oCal, Ui.WM_KEYUP, 27);
		});
		Ui.Send(dte, Ui.WM_LBUTTONDBLCLK);
		Assert.Equal(2, aPaints.Count(n => n > 0));
	}

	[Fact]
	public void Calendar_AClickPicksADayAndEscapeLeavesTheField()
	{
		var dte = Field<DateSle>("oDCsledTest1");
		dte.Value = d20091105;
		Ui.OnModal(f =>
		{
			var oCal = Calendar(f);
			// The button-up picks the 18th, and the double click on the same cell accepts it.
			Ui.Send(oCal, Ui.WM_LBUTTONUP, 0, Cell(oCal, RT.ConDate(2009, 11, 18)));
			Ui.Send(oCal, Ui.WM_LBUTTONDBLCLK, 0, Cell(oCal, RT.ConDate(2009, 11, 18)));
		});
		Ui.Send(dte, Ui.WM_LBUTTONDBLCLK);
		Assert.Equal("11/18/2009", Ui.Text(dte));
		Ui.OnModal(f =>
		{
			var oCal = Calendar(f);
			Ui.Key(oCal, 39);
			Ui.Send(oCal, Ui.WM_KEYUP, 27);
		});
		Ui.Send(dte, Ui.WM_LBUTTONDBLCLK);
		Assert.Equal("11/18/2009", Ui.Text(dte));
	}

	[Fact]
	public void Calendar_ShowsTheOwnersHolidays()
	{
		var dte = Field<DateSle>("oDCsledTest1");
		dte.Value = d20091105;
		string cTip = null;
		System.Drawing.Color oCellColor = default;
		Ui.OnModal(f =>
		{
			var oCal = Calendar(f);
			var oSurface = f.Controls[0];
			using (var bmp = new System.Drawing.Bitmap(oSurface.Width, oSurface.Height))
			{
				oSurface.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height));
				int nCell = Cell(oCal, RT.ConDate(2009, 11, 11));
				// The pixel 10 left of the cell's middle and 6 below it, unpacked from the low and
				// high words, is where the grey holiday color is checked.
				oCellColor = bmp.GetPixel((nCell & 0xFFFF) - 10, (nCell >> 16) + 6);
			}
			// 0x0200 is WM_MOUSEMOVE; hovering over the 11th fills the calendar's tooltip text.
			Ui.Send(oCal, 0x0200, 0, Cell(oCal, RT.ConDate(2009, 11, 11)));
			cTip = (string)oCal.ToolTipText;
			Ui.Send(oCal, Ui.WM_KEYUP, 27);
		});
		Ui.Send(dte, Ui.WM_LBUTTONDBLCLK);
		Assert.Equal("Sam's birthday", cTip);
		Assert.Equal(System.Drawing.Color.FromArgb(160, 160, 160).ToArgb(), oCellColor.ToArgb());
	}

	[Fact]
	public void Calendar_MonthMenuAndYearSpinner()
	{
		var dte = Field<DateSle>("oDCsledTest1");
		dte.Value = d20091105;
		string cMonth = null, cYear = null;
		Ui.OnModal(f =>
		{
			var oCal = Calendar(f);
			var oSurface = f.Controls[0];
			oSurface.Refresh();
			var oMonth = Ui.Get<vorightSLE.Internal.winRect>(oCal, "MonthRect");
			// Clicking inside the month rectangle opens a month menu, and March keeps the day and
			// year: 03/05/2009.
			Ui.Send(oCal, Ui.WM_LBUTTONUP, 0, oMonth.Left + 5 | oMonth.Top + 3 << 16);
			oSurface.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(x => x.Text == "March").PerformClick();
			Ui.Pump();
			cMonth = oCal.CurrentDate.ToString();
			var oYear = Ui.Get<vorightSLE.Internal.winRect>(oCal, "YearRect");
			Ui.Send(oCal, Ui.WM_LBUTTONUP, 0, oYear.Left + 5 | oYear.Top + 3 << 16);
			var oBar = Control.FromHandle((IntPtr)Ui.Get<VO.VerticalSpinner>(oCal, "oYearVS").Handle());
			var oYearSle = Ui.Get<PECalendarSLE>(oCal, "oYearSle");
			Ui.Pump();
			// The spinner's top arrow raises the year to 2010 and its bottom arrow lowers it to
			// 2009; the up key in the year edit, which keeps focus, then raises it again.
			Ui.Mouse(oBar.PointToScreen(new System.Drawing.Point(oBar.Width / 2, 3)), 1);
			cYear = oYearSle.CurrentText;
			Ui.Mouse(oBar.PointToScreen(new System.Drawing.Point(oBar.Width / 2, oBar.Height - 3)), 1);
			cYear += " " + oYearSle.CurrentText;
			Ui.Key(oYearSle, 38);
			cYear += " " + oYearSle.CurrentText + " " + Control.FromHandle((IntPtr)oYearSle.Handle()).Focused;
			Keyboard.Press(oYearSle, Keys.Return);
			cYear += " " + oCal.CurrentDate.ToString();
			// Three Page Ups from 03/05/2010 give 12/05/2009; 0x0007 is WM_SETFOCUS.
			for (int i = 0; i < 3; i++) Ui.Key(oCal, 33);
			Ui.Send(oCal, 0x0007);
			cYear += " " + oCal.CurrentDate.ToString();
			// WM_GETDLGCODE with 13, the Return key, is the last step, and the field holds
			// 12/05/2009 afterwards.
			Ui.Send(oCal, Ui.WM_GETDLGCODE, 13);
		});
		Ui.Send(dte, Ui.WM_LBUTTONDBLCLK);
		Assert.Equal("03/05/2009", cMonth);
		Assert.Equal("2010 2009 2010 True 03/05/2010 12/05/2009", cYear);
		Assert.Equal("12/05/2009", Ui.Text(dte));
	}

	[Fact]
	public void DateField_ContextMenuGivesTodayAndTheCalendar()
	{
		var dte = Field<DateSle>("oDCsledTest1");
		var oSurface = Control.FromHandle((IntPtr)dte.Handle());
		Ui.Mouse(oSurface.PointToScreen(new System.Drawing.Point(5, 5)), 3);
		var oMenu = oSurface.ContextMenuStrip;
		Assert.Equal(new[] { "Today", "Calendar" }, oMenu.Items.Cast<ToolStripItem>().Select(x => x.Text));
		var r = oMenu.Items[0].Bounds;
		Ui.Mouse(oMenu.PointToScreen(new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2)), 1);
		Assert.Equal(RT.DToC(RT.Today()), Ui.Text(dte));
		bool lOpened = false;
		Ui.OnModal(f => { lOpened = Calendar(f) != null; Ui.Send(Calendar(f), Ui.WM_KEYUP, 27); });
		// The menu's Calendar item opens the calendar, which the callback closes with Escape.
		Ui.Send(dte, Ui.WM_RBUTTONUP, 0, 5 | 5 << 16);
		oSurface.ContextMenuStrip.Items[1].PerformClick();
		Ui.Pump(200);
		Assert.True(lOpened);
	}

	internal static void Press(PopUpCalc oCalc, params string[] aButtons)
	{
		foreach (string cName in aButtons)
			Ui.Click(Ui.Get<VO.PushButton>(oCalc, cName));
	}

	internal static string Display(PopUpCalc oCalc) => Ui.Text(Ui.Get<VO.SingleLineEdit>(oCalc, "oDCDisplayZ"));

	[Fact]
	public void Calculator_OpensOnTheFieldsValueAndSaveExitPutsTheResult()
	{
		var calc = Field<pbCalcSlE>("oDCslenTest3");
		calc.Value = 12.5;
		string cShown = null;
		Ui.OnModal(f =>
		{
			var oCalc = Ui.VO<PopUpCalc>(f);
			cShown = Display(oCalc);
			Press(oCalc, "oCCBtimes", "Button2", "oCCBEquals");
			cShown += " " + Display(oCalc);
			Press(oCalc, "oCCBPlus", "Button3", "oCCBPlusMinus", "oCCSaveExitButton");
		});
		Ui.Send(calc, Ui.WM_LBUTTONDBLCLK);
		// 12.5 × 2 = 25; then + 3 with its sign changed gives 25 - 3 = 22, which save-exit puts
		// into the field.
		Assert.Equal("12.5 25.", cShown);
		Assert.Equal(22.0, (double)calc.Value);
	}

	[Fact]
	public void Calculator_OperationsMemoryAndErrors()
	{
		var calc = Field<pbCalcSlE>("oDCslenTest3");
		string cShown = "", cBefore = Ui.Text(calc);
		Ui.OnModal(f =>
		{
			var oCalc = Ui.VO<PopUpCalc>(f);
			void Show(params string[] aButtons) { Press(oCalc, aButtons); cShown += Display(oCalc) + "|"; }
			Show("Button9", "oCCBSquareRoot");
			Show("oCCBClear", "Button4", "oCCBInvert");
			Show("oCCBClear", "Button2", "oCCBPower", "Button1", "Button0", "oCCBEquals");
			Show("oCCBClear", "Button2", "oCCBPlus", "Button3", "oCCBPower", "Button2", "oCCBEquals");
			Show("oCCBClear", "Button5", "Button0", "oCCBPercent", "Button8", "oCCBEquals");
			Show("oCCBClear", "Button7", "oCCBMemPlus", "oCCBMemPlus", "oCCBMemTimes", "oCCBClear", "oCCBMemRecall");
			Show("oCCBMemMinus", "oCCBMemClear", "oCCBClearEntry");
			Show("Button6", "oCCBdivide", "Button0", "oCCBEquals");
			Show("oCCBClear", "Button8", "oCCBMinus", "Button1", "oCCBDot", "Button5", "oCCBEquals", "oCCQuitButton");
		});
		Ui.Click(Ui.Get<SLEButton>(calc, "ButtonControl"));
		// Traced: √9 = 3, 1/4 = 0.25, 2^10 = 1024, (2 + 3)^2 = 25 from left to right, 50 % then 8
		// gives 4, 7 added to memory twice and multiplied by 7 recalls 98, 6 / 0 shows Error, 8 -
		// 1.5 = 6.5. Quit leaves the field as it was.
		Assert.Equal("3.|0.25|1024.|25.|4.|          98.|0.0|Error|6.5|", cShown);
		Assert.Equal(cBefore, Ui.Text(calc));
	}

	[Fact]
	public void Calculator_ContextMenuAndKeys()
	{
		var calc = Field<pbCalcSlE>("oDCslenTest3");
		var oSurface = Control.FromHandle((IntPtr)calc.Handle());
		Ui.Send(calc, Ui.WM_RBUTTONUP, 0, 5 | 5 << 16);
		Ui.OnModal(f =>
		{
			var oCalc = Ui.VO<PopUpCalc>(f);
			var oDisplay = Ui.Get<CalcSingleLineEdit>(oCalc, "oDCDisplayZ");
			Ui.Focus(oDisplay);
			Ui.Type(oDisplay, "12+3");
			// Return in the display finishes the typed sum like the equals button: 12 + 3 = 15.
			Keyboard.Press(oDisplay, Keys.Return);
			Press(oCalc, "oCCSaveExitButton");
		});
		oSurface.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(x => x.Text == "Calculator").PerformClick();
		Ui.Pump(200);
		Assert.Equal(15.0, (double)calc.Value);
		calc.Value = 7;
		bool lOpen = true;
		Ui.OnModal(f =>
		{
			var oCalc = Ui.VO<PopUpCalc>(f);
			var oDisplay = Ui.Get<CalcSingleLineEdit>(oCalc, "oDCDisplayZ");
			Ui.Focus(oDisplay);
			Ui.Type(oDisplay, "*6=");
			// Escape closes the popup without saving, so the field keeps 7 and no Quit press is
			// needed.
			Keyboard.Press(oDisplay, Keys.Escape);
			lOpen = f.Visible;
			if (lOpen) Press(oCalc, "oCCQuitButton");
		});
		Ui.Send(calc, Ui.WM_LBUTTONDBLCLK);
		Assert.False(lOpen);
		Assert.Equal(7.0, (double)calc.Value);
	}
}
