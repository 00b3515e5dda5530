/*
 * Drives the hybrid sample's Start, which shows Form1 as an MDI container with a VO dialog hosted
 * in its child window, and checks that dialog's fields and buttons. Run hands Ui.OnModal a
 * callback before calling Start, so each test's steps run inside that callback and are asserted
 * only after Start has returned.
 */
extern alias Hybrid;
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using XSharp;
using Win32 = VOWin32APILibrary.Functions;

// TestRightSLEonHybrid: Form1 as Start creates it, with VODialog in its child window
public unsafe class HybridTests
{
	// runs Start and act on Form1 and its VO dialog; act closes Form1 or the test does
	private static void Run(Action<Form, Hybrid::VODialog> act)
	{
		Ui.OnModal(f =>
		{
			// Waits up to 100 pumps of 10 ms for the child window to appear; Single below throws
			// if there is none or more than one.
			for (int i = 0; i < 100 && f.MdiChildren.Length == 0; i++) Ui.Pump(10);
			var oHost = (XSharp.WinFormVOWindow)f.MdiChildren.Single();
			Ui.Pump(100);
			try { act(f, (Hybrid::VODialog)oHost.VOWindowHost.VOWindow); }
			finally { if (!f.IsDisposed) f.Close(); }
		});
		// Start returns only once Form1 has closed, which the finally block above makes sure of
		// even when act throws.
		Hybrid::TestRightSLEonHybrid.Exe.Functions.Start();
	}

	[Fact]
	public void Start_ShowsTheDialogInAChildWindow()
	{
		string cShown = null;
		Run((f, oDlg) =>
		{
			var oChild = f.MdiChildren.Single();
			cShown = oChild.Text + "|" + Ui.Text(Ui.Get<rightSLE>(oDlg, "FirstNumericSle")).Trim() + "|" + Ui.Text(Ui.Get<pbCalcSlE>(oDlg, "SecondNumericSle")).Trim() + "|" + f.IsMdiContainer;
		});
		Assert.Equal("VO Dialog|0.00|5.00|True", cShown);
	}

	[Fact]
	public void Enter_MovesToTheNextField()
	{
		bool lMoved = false;
		Run((f, oDlg) =>
		{
			var oFirst = Ui.Get<rightSLE>(oDlg, "FirstNumericSle");
			Ui.Focus(oFirst);
			Keyboard.Press(oFirst, Keys.Return);
			lMoved = Win32.GetFocus() == Ui.Get<DateSle>(oDlg, "oDCdDate").Handle();
		});
		Assert.True(lMoved);
	}

	[Fact]
	public void EndButton_ClosesTheChildWindowAndThePopupsOpen()
	{
		string cDate = null;
		int nChildren = -1;
		double nCalc = 0;
		Run((f, oDlg) =>
		{
			var oDate = Ui.Get<DateSle>(oDlg, "oDCdDate");
			// Registered before the double click that opens the calendar; Return in it puts the
			// calendar's date into the field, today here.
			Ui.OnModal(c => Keyboard.Press(Ui.VO<PECalendar>(c.Controls[0]), Keys.Return));
			Ui.Send(oDate, Ui.WM_LBUTTONDBLCLK);
			cDate = Ui.Text(oDate);
			var oCalc = Ui.Get<pbCalcSlE>(oDlg, "SecondNumericSle");
			Ui.OnModal(c =>
			{
				var oPopUp = Ui.VO<PopUpCalc>(c);
				foreach (string cName in new[] { "oCCBtimes", "Button3", "oCCSaveExitButton" })
					Ui.Click(Ui.Get<VO.PushButton>(oPopUp, cName));
			});
			Ui.Send(oCalc, Ui.WM_LBUTTONDBLCLK);
			nCalc = (double)oCalc.Value;
			Ui.Click(Ui.Get<VO.PushButton>(oDlg, "oCCpbEndDialog"));
			Ui.Pump(100);
			nChildren = f.MdiChildren.Length;
		});
		Assert.Equal(XSharp.RT.Functions.DToC(XSharp.RT.Functions.Today()), cDate);
		// SecondNumericSle opens at 5.00, so times, 3 and save-exit in the calculator give 5 × 3 =
		// 15.
		Assert.Equal(15.0, nCalc);
		Assert.Equal(0, nChildren);
	}
}
