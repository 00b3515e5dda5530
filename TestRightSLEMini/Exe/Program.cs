/*
 * Process entry point on an STA thread; Functions.Start's result becomes the exit code.
 */
namespace TestRightSLEMini.Exe
{
	internal static class Program
	{
		[System.STAThread]
		private static int Main() => Functions.Start();
	}
}
