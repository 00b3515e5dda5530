/*
 * Runs the start-up and shut-down steps around the application. RunInitProcedures sets runtime
 * options, then initialises each library and the app hook in a fixed order. Any failure is wrapped
 * in one exception that keeps the cause as its inner exception. RunExitProcedures calls each
 * library's Exit, then the app's shutdown hook.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Reflection;
using Microsoft.Win32;
using XSharp;
using VO;
using TestRightSLEMini.Exe;
internal static class Module1
{
	internal static void RunInitProcedures()
	{
		try
		{
			// AppModule and the compiler options are set before any library's Init1 runs. The GUI
			// library's Init3 runs last, after the app's own InitializeApp.
			global::XSharp.RuntimeState.AppModule = typeof(global::TestRightSLEMini.Exe.Functions).Module;
			global::XSharp.RuntimeState.CompilerOptionOVF = true;
			global::XSharp.RuntimeState.CompilerOptionVO11 = false;
			global::XSharp.RuntimeState.CompilerOptionVO13 = false;
			global::XSharp.RuntimeState.CompilerOptionFox2 = false;
			global::XSharp.RuntimeState.Dialect = global::XSharp.XSharpDialect.Vulcan;
			global::VOGUIClasses.Functions.Init1();
			global::vorightSLE.Functions.Init1();
			global::VOSystemClasses.Functions.Init1();
			global::VOWin32APILibrary.Functions.Init1();
			global::XSharp.RT.Functions.Init1();
			global::XSharp.VO.Functions.Init1();
			global::TestRightSLEMini.Exe.Functions.InitializeApp();
			global::VOGUIClasses.Functions.Init3();
		}
		catch (global::System.Exception ex)
		{
			throw new System.Exception("Error when executing code in INIT procedure(s)", ex);
		}
	}
	/// <summary>
	/// There is no try here: if one Exit throws, the calls after it are skipped and the exception
	/// leaves Start's finally block.
	/// </summary>
	internal static void RunExitProcedures()
	{
		global::VOGUIClasses.Functions.Exit();
		global::vorightSLE.Functions.Exit();
		global::VOSystemClasses.Functions.Exit();
		global::VOWin32APILibrary.Functions.Exit();
		global::XSharp.RT.Functions.Exit();
		global::XSharp.VO.Functions.Exit();
		global::TestRightSLEMini.Exe.Functions.ShutdownApp();
	}
}
