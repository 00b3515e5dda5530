/*
 * Starts the application: it brings up the X# runtime, sets the rightSLE defaults, runs the
 * WinForms message loop on Form1 and then shuts the runtime down. Functions also declares the two
 * USER32 imports and the message constants that MDWinFormVOWindowHost uses to handle the Return
 * key. DialogIds holds the control ids that VODialog passes when it builds its controls.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace TestRightSLEonHybrid.Exe
{
	public static class Functions
	{
		public const int VK_RETURN     = 13;
		public const int WM_GETDLGCODE = 0x0087;

		[DllImport("USER32", EntryPoint = "GetFocus", CharSet = CharSet.Auto, SetLastError = true, ExactSpelling = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern IntPtr GetFocus();

		[DllImport("USER32", EntryPoint = "SendMessageA", CharSet = CharSet.Auto, SetLastError = true, ExactSpelling = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int SendMessage(IntPtr hWnd, uint uMsg, uint wParam, int lParam);

		[STAThread]
		public static void Start()
		{
			// The outer finally runs ShutdownRuntime even when InitRuntime throws. That exception
			// is not caught by the inner handler, so it leaves Start after the cleanup has run.
			try
			{
				Module1.InitRuntime();
				try
				{
					XSharp.WinFormVOWindow.Initialize();

					// These defaults are set before Application.Run, so they are already in place
					// before Form1 is created.
					SetupRightSLE();

					System.Windows.Forms.Application.EnableVisualStyles();
					System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
					System.Windows.Forms.Application.Run(new Form1());
				}
				catch (Exception x)
				{
					System.Windows.Forms.MessageBox.Show(x.ToString());
				}
			}
			finally
			{
				Module1.ShutdownRuntime();
				GC.Collect();
				GC.WaitForPendingFinalizers();
			}
		}

		public static void SetupRightSLE()
		{
			rightSLE.DefaultSelectionOnFocus = 0;

			rightSLE.DefaultProcessEnter         = true;
			rightSLE.DefaultObeyFocusRulesAlways = true;
			rightSLE.DefaultProcessArrows        = true;
		}

		internal static void RunInitProcedures()
		{
		}

		internal static void RunExitProcedures()
		{
		}
	}

	internal static class DialogIds
	{
		internal const int VODIALOG_PBENDDIALOG = 100;
		internal const int VODIALOG_NSLE1       = 101;
		internal const int VODIALOG_DDATE       = 102;
		internal const int VODIALOG_NSLE2       = 103;
		internal const int VODIALOG_FIXEDTEXT3  = 104;
		internal const int VODIALOG_FIXEDTEXT2  = 105;
		internal const int VODIALOG_FIXEDTEXT1  = 106;
	}
}
