/*
 * Puts the library's stand-alone controls on a plain VO.DataWindow and drives them with messages
 * and keys: a file picker, a search field, timers, an inline calculator and a date field with no
 * button. xUnit builds a new LibraryTests for each test, so every test gets its own shown
 * CallerWindow with nRow back at 0. Dispose ends that window and pumps the messages that are left.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using XSharp;
using RT = XSharp.RT.Functions;
using Win32 = VOWin32APILibrary.Functions;

// a caller's window with the library's controls on it
public class CallerWindow : VO.DataWindow
{
	public string cSearched;
	public CallerWindow() : base(null) { this.Size = new __Usual(new VO.Dimension(420, 320)); }
	/// <summary>
	/// The search field passes its text in args[1], which is the only argument the test reads.
	/// </summary>
	public void DoSearch(params __Usual[] args) { cSearched = (string)args[1]; }
}

// the library's controls for callers
public unsafe partial class LibraryTests : IDisposable
{
	private readonly CallerWindow oWin = new CallerWindow();
	private int nRow;

	public LibraryTests()
	{
		// Static, so it holds for every rightSLE created after it; it is set before the window is
		// shown.
		rightSLE.DefaultSelectionOnFocus = 0;
		oWin.Show();
	}

	public void Dispose()
	{
		oWin.EndWindow();
		Ui.Pump();
	}

	/// <summary>
	/// Stacks the fields 30 pixels apart starting at y 260: the first call gives (10, 260) and the
	/// second gives (10, 230).
	/// </summary>
	private VO.Point NextPoint() => new VO.Point(10, 260 - 30 * nRow++);
	private static VO.FieldSpec Numeric() => new VO.FieldSpec(new VO.HyperLabel(new __Symbol("N")), "N", 10, 2) { Picture = "999,999.99" };
	private static VO.FieldSpec Date() => new VO.FieldSpec(new VO.HyperLabel(new __Symbol("D")), "D", 10, 0);

	[Fact]
	public void FileSLE_OpenAndSaveAsDialogsPutTheFileIntoTheField()
	{
		string cFolder = Path.Combine(Path.GetTempPath(), "rightSLE-files");
		Directory.CreateDirectory(cFolder);
		File.WriteAllText(Path.Combine(cFolder, "a.txt"), "a");
		var sle = new FileSLE(oWin, 100, NextPoint(), new VO.Dimension(300, 22));
		sle.DialogType = 1;
		sle.Filter = "*.txt";
		sle.FilterDescription = "Text";
		sle.InitialDirectory = cFolder;
		sle.Title = "Pick one";
		string cTitle = null;
		void Choose(Form f, string cName)
		{
			cTitle = f.Text;
			// The file name box is the combo box in DropDown style; the button reads Open or Save,
			// depending on DialogType.
			var oName = f.Controls.OfType<ComboBox>().First(x => x.DropDownStyle == ComboBoxStyle.DropDown);
			oName.Text = cName;
			f.Controls.OfType<System.Windows.Forms.Button>().First(x => x.Text == "Open" || x.Text == "Save").PerformClick();
		}
		Ui.OnModal(f => Choose(f, Path.Combine(cFolder, "a.txt")));
		Ui.Send(sle, Ui.WM_LBUTTONDBLCLK);
		Assert.Equal("Pick one", cTitle);
		Assert.Equal(Path.Combine(cFolder, "a.txt"), Ui.Text(sle));
		// Type 2 is the save dialog, which accepts b.txt although that file was never created.
		sle.DialogType = 2;
		Ui.OnModal(f => Choose(f, Path.Combine(cFolder, "b.txt")));
		Ui.Send(sle, Ui.WM_LBUTTONDBLCLK);
		Assert.Equal(Path.Combine(cFolder, "b.txt"), Ui.Text(sle));
	}

	[Fact]
	public void SearchSLE_CallsTheOwnersMethodWithItsText()
	{
		var sle = new SearchSLE(oWin, 100, NextPoint(), new VO.Dimension(200, 22));
		sle.symMethod = new __Symbol("DoSearch");
		sle.TextValue = "rightSLE";
		Ui.Send(sle, Ui.WM_LBUTTONDBLCLK);
		Assert.Equal("rightSLE", oWin.cSearched);
	}

	[Fact]
	public void TimerSLE_StartStopReset()
	{
		var oClock = new TimerSLE(oWin, 100, NextPoint(), new VO.Dimension(100, 22));
		oClock.Interval = 50;
		oClock.Style = 0;
		oClock.Start();
		Ui.Pump(200);
		Assert.Matches(@"^\d\d:\d\d:\d\d$", Ui.Text(oClock));
		var oSeconds = new TimerSLE(oWin, 101, NextPoint(), new VO.Dimension(100, 22));
		oSeconds.Interval = 100;
		oSeconds.Style = 1;
		oSeconds.Start();
		Ui.Pump(1300);
		oSeconds.Stop();
		// With Style 1 the value counts seconds, so 1.3 s of ticks at 100 ms give at least 1.
		Assert.True((int)oSeconds.Value >= 1);
		oSeconds.Reset();
		Assert.Equal("0", Ui.Text(oSeconds).Trim());
		oClock.Destroy();
	}

	[Fact]
	public void InlineCalcSLE_CalculatesInTheField()
	{
		// SetFixed returns the setting it replaces, so lFixed keeps the value the test started
		// with.
		bool lFixed = XSharp.Core.Functions.SetFixed(true);
		var sle = new inlineCalcSLE(oWin, 100, NextPoint(), new VO.Dimension(150, 22));
		sle.FieldSpec = new __Usual(Numeric());
		Ui.Focus(sle);
		Ui.Type(sle, "12+3=");
		Assert.Equal(15.0, (double)sle.Value);
		Ui.Type(sle, "*2");
		Keyboard.Press(sle, Keys.Return);
		Assert.Equal(30.0, (double)sle.Value);
		Ui.Type(sle, "C");
		Assert.Equal(0.0, (double)sle.Value);
		Ui.Type(sle, "2+3^2=");
		// Operators apply from left to right: (2 + 3)^2 = 25, not 2 + 9.
		Assert.Equal(25.0, (double)sle.Value);
		sle.Value = 12;
		string cShown = null;
		Ui.OnModal(f =>
		{
			var oCalc = Ui.VO<PopUpCalc>(f);
			cShown = MainWindowTests.Display(oCalc);
			MainWindowTests.Press(oCalc, "oCCBPlus", "Button3", "oCCBEquals", "oCCSaveExitButton");
		});
		Ui.Send(sle, Ui.WM_LBUTTONDBLCLK);
		Assert.Equal("12.", cShown);
		Assert.Equal(15.0, (double)sle.Value);
		Ui.Type(sle, "6/0+");
		Assert.Equal("Error", Ui.Text(sle).Trim());
		// the application's fixed-decimal setting comes back when the field goes, after a Clear too
		sle.Destroy();
		// The returned true is the setting the field put back; the call also restores lFixed.
		Assert.True(XSharp.Core.Functions.SetFixed(lFixed));
	}

	[Fact]
	public void DateSleNoPB_SpaceGivesTodayAndF4TheCalendar()
	{
		var sle = new DateSleNoPB(oWin, 100, NextPoint(), new VO.Dimension(150, 22));
		sle.FieldSpec = new __Usual(Date());
		// 0x20 is the space key's virtual-key code, sent as a key-up.
		Ui.Send(sle, Ui.WM_KEYUP, 0x20);
		Assert.Equal(RT.DToC(RT.Today()), Ui.Text(sle));
		Ui.OnModal(f => { Ui.Key(Ui.VO<PECalendar>(f.Controls[0]), 39); Keyboard.Press(Ui.VO<PECalendar>(f.Controls[0]), Keys.Return); });
		// 0x73 is F4. The calendar opens on today, and the right arrow (39) followed by Return
		// picks the next day.
		Ui.Send(sle, Ui.WM_KEYUP, 0x73);
		Assert.Equal(RT.DToC(RT.Today() + 1), Ui.Text(sle));
	}
}
