/*
 * Holds one symbol per name, each created once when the class is first used and then shared
 * read-only. MainWindow passes them to HyperLabel, so each control is known by a symbol whose text
 * matches its name in ControlIds.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Microsoft.Win32;
using XSharp;
using VO;
using TestRightSLEMini.Exe;
internal static class WindowSymbols
{
	/// <summary>
	/// These four carry the names of the field spec classes that MainWindow creates for its edits.
	/// </summary>
	internal readonly static global::XSharp.__Symbol _currency_fs = new XSharp.__Symbol("CURRENCY_FS");
	internal readonly static global::XSharp.__Symbol _gen_numeric = new XSharp.__Symbol("GEN_NUMERIC");
	internal readonly static global::XSharp.__Symbol _gen_phone = new XSharp.__Symbol("GEN_PHONE");
	internal readonly static global::XSharp.__Symbol _gen_zip = new XSharp.__Symbol("GEN_ZIP");
	/// <summary>
	/// Each symbol's text is the upper-case form of its field name; for example, _slentest1 holds
	/// SLENTEST1.
	/// </summary>
	internal readonly static global::XSharp.__Symbol _slentest1 = new XSharp.__Symbol("SLENTEST1");
	internal readonly static global::XSharp.__Symbol _slentest2 = new XSharp.__Symbol("SLENTEST2");
	internal readonly static global::XSharp.__Symbol _slentest3 = new XSharp.__Symbol("SLENTEST3");
	internal readonly static global::XSharp.__Symbol _sledtest1 = new XSharp.__Symbol("SLEDTEST1");
	internal readonly static global::XSharp.__Symbol _slecphone = new XSharp.__Symbol("SLECPHONE");
	/// <summary>
	/// In the MainWindow constructor, SINGLELINEEDIT8 labels the folder edit, 6 the currency edit
	/// and 7 the zip edit.
	/// </summary>
	internal readonly static global::XSharp.__Symbol _singlelineedit8 = new XSharp.__Symbol("SINGLELINEEDIT8");
	internal readonly static global::XSharp.__Symbol _singlelineedit6 = new XSharp.__Symbol("SINGLELINEEDIT6");
	internal readonly static global::XSharp.__Symbol _singlelineedit7 = new XSharp.__Symbol("SINGLELINEEDIT7");
	internal readonly static global::XSharp.__Symbol _endwindow = new XSharp.__Symbol("ENDWINDOW");
	/// <summary>
	/// One symbol for each of the eight labels, FIXEDTEXT1 to FIXEDTEXT8, in the order the
	/// constructor creates them.
	/// </summary>
	internal readonly static global::XSharp.__Symbol _fixedtext1 = new XSharp.__Symbol("FIXEDTEXT1");
	internal readonly static global::XSharp.__Symbol _fixedtext2 = new XSharp.__Symbol("FIXEDTEXT2");
	internal readonly static global::XSharp.__Symbol _fixedtext3 = new XSharp.__Symbol("FIXEDTEXT3");
	internal readonly static global::XSharp.__Symbol _fixedtext4 = new XSharp.__Symbol("FIXEDTEXT4");
	internal readonly static global::XSharp.__Symbol _fixedtext5 = new XSharp.__Symbol("FIXEDTEXT5");
	internal readonly static global::XSharp.__Symbol _fixedtext6 = new XSharp.__Symbol("FIXEDTEXT6");
	internal readonly static global::XSharp.__Symbol _fixedtext7 = new XSharp.__Symbol("FIXEDTEXT7");
	internal readonly static global::XSharp.__Symbol _fixedtext8 = new XSharp.__Symbol("FIXEDTEXT8");
	internal readonly static global::XSharp.__Symbol _mainwindow = new XSharp.__Symbol("MAINWINDOW");
}
