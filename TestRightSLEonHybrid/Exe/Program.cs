/*
 * Entry point that runs Functions.Start on a single-threaded apartment thread.
 */
namespace TestRightSLEonHybrid.Exe
{
	internal static class Program
	{
		[System.STAThread]
		private static void Main() => Functions.Start();
	}
}
