/*
 * Application object: Start applies the rightSLE class defaults, creates the main window with this
 * app as its owner, shows it, and then runs Exec.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Microsoft.Win32;
using XSharp;
using VO;
using TestRightSLEMini.Exe;
public class VOApp : VO.App
{
	[XSharp.Internal.ClipperCallingConventionAttribute(new string[]{})]
	public virtual __Usual Start([System.Runtime.CompilerServices.CompilerGeneratedAttribute()] params __Usual[] args)
	{
		// The defaults are set before MainWindow is constructed, so they are already in place when
		// each rightSLE in it is created.
		this.SetupRightSLE();
		MainWindow oMainWindow=new MainWindow(new __Usual((object)this));
		oMainWindow.Caption = "rightSLE for X# 1.0";
		oMainWindow.Show((__Usual)3);
		this.Exec();
		return __Usual._NIL;
	}
	[XSharp.Internal.ClipperCallingConventionAttribute(new string[]{})]
	public virtual void SetupRightSLE([System.Runtime.CompilerServices.CompilerGeneratedAttribute()] params __Usual[] args)
	{
		rightSLE.DefaultSelectionOnFocus = 0;
		rightSLE.DefaultProcessEnter = true;
		rightSLE.DefaultObeyFocusRulesAlways = true;
		rightSLE.DefaultProcessArrows = true;
	}
	public VOApp() : base() {}
}
