using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using XSharp;
using RT = XSharp.RT.Functions;
using Win32 = VOWin32APILibrary.Functions;

// a caller's date field with the old two-bitmap button
public class OldButtonDateSle : rightSLE
{
	public OldButtonDateSle(object oOwner, object xID, object oPoint, object oDimension) : base(oOwner, xID, oPoint, oDimension)
	{
		lUseOldButtons = true;
		this.FieldSpec = new __Usual(new VO.FieldSpec(new VO.HyperLabel(new __Symbol("D")), "D", 10, 0));
		this.AssignImage("DATE16");
	}
}

// rightSLE's settings and helpers, the date helpers and the buttons
public unsafe partial class LibraryTests
{
	private static Control Surface(VO.EventContext c) => Control.FromHandle((IntPtr)c.Handle());

	[Fact]
	public void Helpers_ZeroPadTrimValueTypeAndUpdateFieldspec()
	{
		var sle = new rightSLE(oWin, 100, NextPoint(), new VO.Dimension(150, 22));
		sle.FieldSpec = new __Usual(Numeric());
		sle.Value = 42;
		Assert.Equal("0000042.00", sle.ZeroPad);
		Assert.Equal("42.00", sle.TrimValue);
		sle.updateFieldspec(new VO.FieldSpec(new VO.HyperLabel(new __Symbol("N3")), "N", 8, 3) { Picture = "9999.999" });
		Assert.Equal("9999.999", (string)sle.Picture);
		Assert.Equal(42.0, (double)sle.Value);
		var txt = new rightSLE(oWin, 101, NextPoint(), new VO.Dimension(150, 22));
		txt.Picture = "@R 999-999";
		txt.TYPE = "N";
		Assert.Equal("N", Ui.Get<VO.__FormattedString>(txt, "oEditString").Type);
	}

	[Fact]
	public void DateSettings_DoubleAsTodayDateRangeAndHoliday()
	{
		var dte = new DateSle(oWin, 100, NextPoint(), new VO.Dimension(150, 22));
		dte.DoubleAsToday = true;
		Ui.Send(dte, Ui.WM_LBUTTONDBLCLK);
		Assert.Equal(RT.DToC(RT.Today()), Ui.Text(dte));
		dte.DateRange = new wmDateRange(RT.Today() - 1, RT.DToC(RT.Today() + 2));
		dte.Holiday = new __Array(new __Usual[] { new __Array(new __Usual[] { RT.Today() + 1, "Holiday", "1,2,3" }) });
		string cTip = null;
		Ui.OnModal(f =>
		{
			var oCal = Ui.VO<PECalendar>(f.Controls[0]);
			for (int i = 0; i < 4; i++) Ui.Key(oCal, 39);
			cTip = oCal.CurrentDate == RT.Today() + 2 ? "max" : oCal.CurrentDate.ToString();
			Assert.Equal(1u, oCal.isInHoliday(RT.Today() + 1));
			Keyboard.Press(oCal, Keys.Return);
		});
		Ui.Click(Ui.Get<SLEButton>(dte, "ButtonControl"));
		Assert.Equal("max", cTip);
		Assert.Equal(RT.DToC(RT.Today() + 2), Ui.Text(dte));
		dte.DoubleAsToday = false;
		bool lOpened = false;
		Ui.OnModal(f => { lOpened = true; Ui.Send(Ui.VO<PECalendar>(f.Controls[0]), Ui.WM_KEYUP, 27); });
		Ui.Send(dte, Ui.WM_LBUTTONDBLCLK);
		Assert.True(lOpened);
	}

	private static int Caret(rightSLE c) => ((VO.Selection)__Usual.ToObject(c.Selection)).Start;

	[Fact]
	public void KeySettings_ProcessEnterArrowsNumericFocusAndObeyFocus()
	{
		try
		{
			rightSLE.DefaultProcessEnter = false;
			rightSLE.DefaultProcessArrows = false;
			Assert.Equal(new[] { false, false }, new[] { rightSLE.DefaultProcessEnter, rightSLE.DefaultProcessArrows });
			rightSLE.DefaultObeyFocusRulesAlways = false;
			rightSLE.DefaultAllowNumericFocus = true;
			rightSLE.DefaultSelectionOnFocus = 2;
			var a = new rightSLE(oWin, 100, NextPoint(), new VO.Dimension(150, 22));
			var b = new rightSLE(oWin, 101, NextPoint(), new VO.Dimension(150, 22));
			a.FieldSpec = new __Usual(Numeric());
			Ui.Focus(a);
			Assert.Equal(Ui.Text(a).IndexOf('.'), Caret(a));
			Keyboard.Press(a, Keys.Return);
			Ui.Key(a, 40);
			Assert.True(Win32.GetFocus() == a.Handle());
			a.ProcessEnterKey = true;
			Keyboard.Press(a, Keys.Return);
			Assert.True(Win32.GetFocus() == b.Handle());
			a.ProcessArrowKeys = true;
			Ui.Key(b, 38);
			Ui.Key(a, 40);
			Assert.True(Win32.GetFocus() == b.Handle());
			a.Value = 5;
			a.Selection = new __Usual(new VO.Selection(2, 2));
			Ui.Focus(a);
			Assert.Equal(2, Caret(a));
			a.ObeyFocus = true;
			Ui.Focus(b);
			Ui.Focus(a);
			Assert.Equal(Ui.Text(a).IndexOf('.'), Caret(a));
			a.ProcessNumericFocus = false;
			Ui.Focus(b);
			Ui.Focus(a);
			Assert.Equal(0, Caret(a));
			a.ProcessNumericFocus = true;
			Ui.Focus(b);
			Ui.Focus(a);
			Assert.Equal(Ui.Text(a).IndexOf('.'), Caret(a));
			a.ObeyFocus = false;
			a.Selection = new __Usual(new VO.Selection(2, 2));
			Ui.Focus(b);
			Ui.Focus(a);
			Assert.Equal(2, Caret(a));
			a.ProcessEnterKey = false;
			a.ProcessArrowKeys = false;
			Keyboard.Press(a, Keys.Return);
			Ui.Key(a, 40);
			Assert.True(Win32.GetFocus() == a.Handle());
		}
		finally
		{
			rightSLE.DefaultProcessEnter = true;
			rightSLE.DefaultProcessArrows = true;
			rightSLE.DefaultObeyFocusRulesAlways = true;
			rightSLE.DefaultAllowNumericFocus = false;
			rightSLE.DefaultSelectionOnFocus = 0;
		}
	}

	[Fact]
	public void ButtonSettings_TheButtonFollowsItsField()
	{
		var calc = new pbCalcSlE(oWin, 100, NextPoint(), new VO.Dimension(150, 22));
		var oButton = (SLEButton)calc.ButtonObject;
		var oBtn = Surface(oButton);
		Assert.Equal(150, Surface(calc).Width + oBtn.Width);
		calc.ReadOnly = true;
		Assert.False(oBtn.Enabled);
		calc.Enable();
		Assert.True(oBtn.Enabled);
		calc.Hide();
		Assert.False(oBtn.Visible);
		calc.Show();
		Assert.True(oBtn.Visible);
		var p = oBtn.Location;
		calc.Origin = new __Usual(new VO.Point(40, 100));
		Assert.Equal(new System.Drawing.Point(p.X + 30, Surface(calc).Top), oBtn.Location);
		calc.OwnerAlignment = 1;
		Assert.Equal(1, Ui.Get<int>(calc, "nOwneralignment"));
	}

	[Fact]
	public void DateHelpers_AndDateRange()
	{
		Assert.Equal(RT.ConDate(2024, 3, 1), vorightSLE.Functions.FirstDayofMonth(RT.ConDate(2024, 3, 15)));
		Assert.Equal(RT.ConDate(2024, 2, 29), vorightSLE.Functions.LastDayofMonth(RT.ConDate(2024, 2, 10)));
		Assert.Equal(RT.ConDate(2023, 12, 31), vorightSLE.Functions.LastDayofMonth(RT.ConDate(2023, 12, 5)));
		Assert.Equal(new[] { false, true, true, false }, new[] { 1900, 2000, 2024, 2023 }.Select(y => vorightSLE.Functions.IsLeapYear(y)));
		Assert.Equal(1u, vorightSLE.Functions.FirstDayOfWeek(RT.ConDate(2009, 11, 20)));
		Assert.Equal(RT.ConDate(2009, 10, 31), vorightSLE.Functions.DateDec(RT.ConDate(2009, 11, 1), 1));
		Assert.Equal(7, vorightSLE.Functions.GetMonth(3007));
		var oRange = new wmDateRange("01/02/2009", RT.ConDate(2009, 3, 4));
		Assert.Equal(RT.ConDate(2009, 1, 2), oRange.Min);
		Assert.Equal(RT.ConDate(2009, 3, 4), oRange.Max);
		Assert.True(new wmDateRange("", __Usual._NIL).Min.IsEmpty);
	}

	[Fact]
	public void Buttons_IconBitmapsAndTheOldTwoBitmapButton()
	{
		var calc = new pbCalcSlE(oWin, 100, NextPoint(), new VO.Dimension(150, 22));
		Assert.IsType<VO.Icon>(((VO.Button)calc.ButtonObject).Image);
		var oRes = new wmNewBitmapButton(oWin, 101, NextPoint(), new VO.Dimension(30, 22));
		oRes.UseResource = true;
		Assert.Equal(16, ((VO.Bitmap)__Usual.ToObject(oRes.AssignBitmap("CALC16"))).Size.Width);
		string cFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rightSLE-button");
		using (var bmp = new System.Drawing.Bitmap(12, 10)) bmp.Save(cFile + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);
		var oDisk = new wmNewBitmapButton(oWin, 102, NextPoint(), new VO.Dimension(30, 22));
		Assert.IsType<wmBitmapFromDisk>(__Usual.ToObject(oDisk.AssignBitmap(cFile)));
		Assert.Equal(12, ((VO.Bitmap)oDisk.Image).Size.Width);
		var old = new OldButtonDateSle(oWin, 103, NextPoint(), new VO.Dimension(150, 22));
		var oOld = (SLEButtonOld)old.ButtonObject;
		Assert.True(oOld.hBitmapUp != null && oOld.hBitmapDown != null);
		Assert.Equal(150 - 28, Surface(old).Width);
		Ui.Send(oOld, 243, 1);
		Assert.True(oOld.lDown);
		Surface(oOld).Refresh();
		bool lOpened = false;
		Ui.OnModal(f => { lOpened = true; Ui.Send(Ui.VO<PECalendar>(f.Controls[0]), Ui.WM_KEYUP, 27); });
		Ui.Click(oOld);
		Assert.True(lOpened);
	}
}
