/*
 * Supplies the symbol and integer control IDs that _PopUpCalc passes to its VO control
 * constructors. Each button, the display edit and the memory text take one ID from
 * PopUpCalcControlIds, and the display's hyperlabel is named by _displayz.
 */
using XSharp;
internal static class ResourceSymbols
{
	internal static readonly __Symbol _bitmap = new __Symbol("BITMAP");
	internal static readonly __Symbol _displayz = new __Symbol("DISPLAYZ");
}

/// <summary>
/// The values run consecutively from 100 to 131 with no repeats, so a new control should take an
/// unused value such as 132.
/// </summary>
internal static class PopUpCalcControlIds 
{
	/// <summary>
	/// 100 is the display edit, 101 to 130 are the buttons, and 131 is the memory text field.
	/// </summary>
	internal const int _POPUPCALC_DISPLAYZ = 100;
	internal const int _POPUPCALC_SAVEEXITBUTTON = 101;
	internal const int _POPUPCALC_QUITBUTTON = 102;
	internal const int _POPUPCALC_B7 = 103;
	internal const int _POPUPCALC_B8 = 104;
	internal const int _POPUPCALC_B9 = 105;
	internal const int _POPUPCALC_B4 = 106;
	internal const int _POPUPCALC_B5 = 107;
	internal const int _POPUPCALC_B6 = 108;
	internal const int _POPUPCALC_B1 = 109;
	internal const int _POPUPCALC_B2 = 110;
	internal const int _POPUPCALC_B3 = 111;
	internal const int _POPUPCALC_B0 = 112;
	internal const int _POPUPCALC_BDOT = 113;
	internal const int _POPUPCALC_BPOWER = 114;
	internal const int _POPUPCALC_BPERCENT = 115;
	internal const int _POPUPCALC_BPLUSMINUS = 116;
	internal const int _POPUPCALC_BSQUAREROOT = 117;
	internal const int _POPUPCALC_BINVERT = 118;
	internal const int _POPUPCALC_BTIMES = 119;
	internal const int _POPUPCALC_BDIVIDE = 120;
	internal const int _POPUPCALC_BMINUS = 121;
	internal const int _POPUPCALC_BPLUS = 122;
	internal const int _POPUPCALC_BMEMRECALL = 123;
	internal const int _POPUPCALC_BMEMPLUS = 124;
	internal const int _POPUPCALC_BMEMMINUS = 125;
	internal const int _POPUPCALC_BMEMTIMES = 126;
	internal const int _POPUPCALC_BMEMCLEAR = 127;
	internal const int _POPUPCALC_BCLEARENTRY = 128;
	internal const int _POPUPCALC_BCLEAR = 129;
	internal const int _POPUPCALC_BEQUALS = 130;
	internal const int _POPUPCALC_MEMTEXT = 131;
}
