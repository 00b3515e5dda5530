/*
 * Numeric ids for the main window's controls. MainWindow's constructor passes each one as the id
 * of the matching control. The values run from 100 to 116 with no gaps or repeats.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Microsoft.Win32;
using XSharp;
using VO;
using TestRightSLEMini.Exe;
namespace TestRightSLEMini.Exe
{
	/// <summary>
	/// Ids 100 to 107 go to the eight edits, 108 to the End button, and 109 to 116 to the eight
	/// labels, one label per edit.
	/// </summary>
	internal static class ControlIds
	{
		internal const int MAINWINDOW_SLENTEST1 = 100;
		internal const int MAINWINDOW_SLENTEST2 = 101;
		internal const int MAINWINDOW_SLENTEST3 = 102;
		internal const int MAINWINDOW_SLEDTEST1 = 103;
		internal const int MAINWINDOW_SLECPHONE = 104;
		internal const int MAINWINDOW_SINGLELINEEDIT8 = 105;
		internal const int MAINWINDOW_SINGLELINEEDIT6 = 106;
		internal const int MAINWINDOW_SINGLELINEEDIT7 = 107;
		internal const int MAINWINDOW_ENDWINDOW = 108;
		internal const int MAINWINDOW_FIXEDTEXT1 = 109;
		internal const int MAINWINDOW_FIXEDTEXT2 = 110;
		internal const int MAINWINDOW_FIXEDTEXT3 = 111;
		internal const int MAINWINDOW_FIXEDTEXT4 = 112;
		internal const int MAINWINDOW_FIXEDTEXT5 = 113;
		internal const int MAINWINDOW_FIXEDTEXT6 = 114;
		internal const int MAINWINDOW_FIXEDTEXT7 = 115;
		internal const int MAINWINDOW_FIXEDTEXT8 = 116;
	}
}
