/*
 * Checks the rightSLE fields on the mini sample's MainWindow: numeric entry that fills from the
 * right, focus moves by Enter and arrows, date keys and the folder picker. Each test gets a fresh
 * MainWindow, built on a VOApp after SetupRightSLE and shown before the test runs; Dispose ends
 * it. The Start test instead runs the sample's own Start and works its window through Ui.OnModal.
 */
extern alias Mini;
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using XSharp;
using Win32 = VOWin32APILibrary.Functions;

// TestRightSLEMini: MainWindow as VOApp creates it
public unsafe partial class MainWindowTests : IDisposable
{
	private readonly Mini::MainWindow oWin;

	public MainWindowTests()
	{
		var oApp = new Mini::VOApp();
		oApp.SetupRightSLE();
		oWin = new Mini::MainWindow(new __Usual((object)oApp));
		oWin.Caption = "rightSLE for X# 1.0";
		oWin.Show();
		Ui.Pump(100);
	}

	public void Dispose()
	{
		oWin.EndWindow();
		Ui.Pump();
	}

	/// <summary>
	/// Looks a control up by its name on this test's MainWindow.
	/// </summary>
	private T Field<T>(string cName) => Ui.Get<T>(oWin, cName);

	[Fact]
	public void Start_OpensTheWindowWithItsFieldsAndEndClosesIt()
	{
		string cCaption = null, cNumeric = null, cDate = null;
		Ui.OnModal(f =>
		{
			var w = Ui.VO<Mini::MainWindow>(f);
			cCaption = f.Text;
			cNumeric = Ui.Text(Ui.Get<rightSLE>(w, "oDCslentest2"));
			cDate = Ui.Text(Ui.Get<DateSle>(w, "oDCsledTest1"));
			Ui.Click(Ui.Get<VO.PushButton>(w, "oCCEndWindow"), lPump: false);
		});
		// Start returns 0 after the callback clicks End; the values the callback read are checked
		// afterwards.
		Assert.Equal(0, Mini::TestRightSLEMini.Exe.Functions.Start());
		Assert.Equal("rightSLE for X# 1.0", cCaption);
		Assert.Equal("0.00", cNumeric.Trim());
		Assert.Equal("  /  /    ", cDate);
	}

	[Fact]
	public void NumericEntry_FillsFromTheRight()
	{
		var sle = Field<rightSLE>("oDCslentest2");
		Ui.Focus(sle);
		Ui.Type(sle, "123");
		// The text is 14 characters wide; digits typed before a point fill the integer part while
		// the decimals stay 00.
		Assert.Equal("        123.00", Ui.Text(sle));
		Ui.Type(sle, ".45");
		Assert.Equal("        123.45", Ui.Text(sle));
		Assert.Equal(123.45, (double)sle.Value);
		// A minus makes the value negative and a plus makes it positive again, without touching
		// the digits.
		Ui.Type(sle, "-");
		Assert.Equal(-123.45, (double)sle.Value);
		Ui.Type(sle, "+");
		Assert.Equal(123.45, (double)sle.Value);
	}

	[Fact]
	public void NumericEntry_BackspaceDeleteAndSelection()
	{
		var sle = Field<rightSLE>("oDCslentest2");
		Ui.Focus(sle);
		Ui.Type(sle, "1234");
		Assert.Equal("      1,234.00", Ui.Text(sle));
		// 8 is Backspace, which drops the last integer digit, so 1,234 becomes 123.
		Ui.Key(sle, 8);
		Assert.Equal("        123.00", Ui.Text(sle));
		// With all 14 characters selected, the next digit replaces the whole value.
		sle.Selection = new __Usual(new VO.Selection(0, 14));
		Ui.Type(sle, "7");
		Assert.Equal("          7.00", Ui.Text(sle));
	}

	[Fact]
	public void NumericEntry_AFullFieldOrABadKeyChangesNothing()
	{
		var sle = Field<rightSLE>("oDCslentest2");
		Ui.Focus(sle);
		// Nine digits fill every integer position of the 14-character text, so the extra 1 and the
		// non-digit x are both ignored.
		Ui.Type(sle, "123456789");
		Assert.Equal("123,456,789.00", Ui.Text(sle));
		Ui.Type(sle, "1");
		Assert.Equal("123,456,789.00", Ui.Text(sle));
		Ui.Type(sle, "x");
		Assert.Equal("123,456,789.00", Ui.Text(sle));
		// The neighbouring field is still zero, so the keys reached only the focused field.
		Assert.Equal("          0.00", Ui.Text(Field<VO.SingleLineEdit>("oDCslenTest1")));
	}

	[Fact]
	public void EnterAndArrows_MoveBetweenTheFields()
	{
		var sle = Field<rightSLE>("oDCslentest2");
		var calc = Field<pbCalcSlE>("oDCslenTest3");
		Ui.Focus(sle);
		Keyboard.Press(sle, Keys.Return);
		Assert.True(Win32.GetFocus() == calc.Handle());
		// 38 and 40 are the up and down arrow keys.
		Ui.Key(calc, 38);
		Assert.True(Win32.GetFocus() == sle.Handle());
		Ui.Key(sle, 40);
		Assert.True(Win32.GetFocus() == calc.Handle());
	}

	[Fact]
	public void Enter_MovesOnFromTheFieldThatAClickFocused()
	{
		var sle = Field<rightSLE>("oDCslentest2");
		// Gives focus through WinForms, as a click would, instead of through Ui.Focus.
		Control.FromHandle((IntPtr)sle.Handle()).Focus();
		Ui.Pump();
		Keyboard.Press(sle, Keys.Return);
		Assert.True(Control.FromHandle((IntPtr)Field<pbCalcSlE>("oDCslenTest3").Handle()).Focused);
	}
}

public unsafe partial class MainWindowTests
{
	[Fact]
	public void Focus_SelectsTheWholeText()
	{
		var sle = Field<rightSLE>("oDCslentest2");
		sle.Value = 42;
		Ui.Focus(sle);
		var oSel = (VO.Selection)__Usual.ToObject(sle.Selection);
		Assert.Equal(0, oSel.Start);
		// Finish 14 covers the whole width of the field's text.
		Assert.Equal(14, oSel.Finish);
	}

	[Fact]
	public void DateField_PlusMinusAndToday()
	{
		var dte = Field<DateSle>("oDCsledTest1");
		Ui.Focus(dte);
		// A plus on an empty date changes nothing; T then gives today.
		Ui.Type(dte, "+");
		Assert.Equal("  /  /    ", Ui.Text(dte));
		Ui.Type(dte, "T");
		Assert.Equal(XSharp.RT.Functions.DToC(XSharp.RT.Functions.Today()), Ui.Text(dte));
		// 107 and 109 are the keypad's plus and minus keys: one day forward and then two back
		// gives yesterday.
		Ui.Key(dte, 107);
		Assert.Equal(XSharp.RT.Functions.DToC(XSharp.RT.Functions.Today() + 1), Ui.Text(dte));
		Ui.Key(dte, 109);
		Ui.Key(dte, 109);
		Assert.Equal(XSharp.RT.Functions.DToC(XSharp.RT.Functions.Today() - 1), Ui.Text(dte));
	}

	[Fact]
	public void FolderField_TakesTheChosenFolder()
	{
		var fld = Field<pbFolderSLE>("oDCSingleLineEdit8");
		// the folder dialog starts from the user's folders
		string cChosen = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "rightSLE-chosen");
		System.IO.Directory.CreateDirectory(cChosen);
		try
		{
			Ui.OnModal(f =>
			{
				var oTree = f.Controls.OfType<TreeView>().Single();
				// Personal is found under the tree's first node and is expanded so that its new
				// subfolder appears.
				var oPersonal = oTree.Nodes[0].Nodes.Cast<TreeNode>().First(x => x.Text == "Personal");
				oPersonal.Expand();
				Ui.Pump(50);
				oTree.SelectedNode = oPersonal.Nodes.Cast<TreeNode>().Single(x => x.Text == "rightSLE-chosen");
				f.Controls.OfType<System.Windows.Forms.Button>().Single(x => x.Text == "OK").PerformClick();
			});
			Ui.Click(Ui.Get<SLEButton>(fld, "ButtonControl"));
			Assert.Equal(cChosen, Ui.Text(fld));
			// an empty field starts the dialog in the caller's InitialDirectory
			fld.TextValue = "";
			fld.InitialDirectory = cChosen;
			Ui.OnModal(f => f.Controls.OfType<System.Windows.Forms.Button>().Single(x => x.Text == "OK").PerformClick());
			Ui.Send(fld, Ui.WM_LBUTTONDBLCLK);
			Assert.Equal(cChosen, Ui.Text(fld));
		}
		finally
		{
			// Directory.Delete without recursion is enough, because the folder was created empty.
			System.IO.Directory.Delete(cChosen);
		}
	}
}
