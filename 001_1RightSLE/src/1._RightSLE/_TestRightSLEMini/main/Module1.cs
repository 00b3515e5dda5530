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
			global::XSharp.RuntimeState.AppModule = typeof(global::TestRightSLEMini.Exe.Functions).Module;
			global::XSharp.RuntimeState.CompilerOptionOVF = true;
			global::XSharp.RuntimeState.CompilerOptionVO11 = false;
			global::XSharp.RuntimeState.CompilerOptionVO13 = false;
			global::XSharp.RuntimeState.CompilerOptionFox2 = false;
			global::XSharp.RuntimeState.Dialect = global::XSharp.XSharpDialect.Vulcan;
			global::VOGUIClasses.Functions.__n9f7b49565799606c48825301();
			global::vorightSLE.Functions.__n9f7b49565799606c48825301();
			global::VOSystemClasses.Functions.__n9f7b49565799606c48825301();
			global::VOWin32APILibrary.Functions.__n9f7b49565799606c48825301();
			global::XSharp.RT.Functions.__n9f7b49565799606c48825301();
			global::XSharp.VO.Functions.__n9f7b49565799606c48825301();
			global::TestRightSLEMini.Exe.Functions.InitializeApp();
			global::VOGUIClasses.Functions.__nb48c829099b42095ad405f29();
		}
		catch (global::System.Exception ex)
		{
			throw new System.Exception("Error when executing code in INIT procedure(s)", ex);
		}
	}
	internal static void RunExitProcedures()
	{
		global::VOGUIClasses.Functions.__n8d3551ed425ab232d0c4330b();
		global::vorightSLE.Functions.__n8d3551ed425ab232d0c4330b();
		global::VOSystemClasses.Functions.__n8d3551ed425ab232d0c4330b();
		global::VOWin32APILibrary.Functions.__n8d3551ed425ab232d0c4330b();
		global::XSharp.RT.Functions.__n8d3551ed425ab232d0c4330b();
		global::XSharp.VO.Functions.__n8d3551ed425ab232d0c4330b();
		global::TestRightSLEMini.Exe.Functions.ShutdownApp();
	}
}
