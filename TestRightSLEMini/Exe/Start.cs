/*
 * Entry point: runs the init procedures and starts the application. Its finally block always runs
 * the exit procedures and forces a garbage collection with finalizers, even when start-up throws.
 * The two empty hooks below are called from Module1 during init and exit.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Microsoft.Win32;
using XSharp;
using VO;
using TestRightSLEMini.Exe;
namespace TestRightSLEMini.Exe
{
	public static class Functions
	{
		[STAThreadAttribute]
		public static int Start()
		{
			try
			{
				global::Module1.RunInitProcedures();
				VOApp app = new VOApp();
				app.Start();
				return 0;
			}
			finally
			{
				global::Module1.RunExitProcedures();
				System.GC.Collect();
				System.GC.WaitForPendingFinalizers();
			}
		}
		internal static void InitializeApp()
		{
		}
		internal static void ShutdownApp()
		{
		}
	}
}
