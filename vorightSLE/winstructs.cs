/*
 * Holds rectangle, size and point values as plain int structs whose fields keep their declared
 * order in memory, so they can match native layouts; each has a Copy method callable with
 * Clipper-style arguments.
 */
using System.Runtime.InteropServices;
using Vulcan;
using Vulcan.Internal;


[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
public struct winRect
{
	public int Left;
	public int Top;
	public int Right;
	public int Bottom;
	public winRect(int l, int t, int r, int b)
	{
		Left=l;
		Top=t;
		Right=r;
		Bottom=b;
	}
	/// <summary>
	/// Copy ignores every argument it is given and builds a new struct from the current four
	/// fields.
	/// </summary>
	[ClipperCallingConvention(new string[] {})]
	public winRect Copy(params __Usual[] b)
	{
		winRect k = new winRect(Left,Top,Right,Bottom);
		return k;
	}
}

[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
public struct winSize
{
	public int x;
	public int y;
	public winSize(int cx, int cy)
	{
		x = cx;
		y = cy;
	}
	/// <summary>
	/// Like winRect.Copy, any arguments are ignored.
	/// </summary>
	[ClipperCallingConvention(new string[] {})]
	public winSize Copy(params __Usual[] b)
	{
		winSize k = new winSize(x,y);
		return k;
	}
}

[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
public struct winPoint
{
	public int x;
	public int y;
	public winPoint(int cx, int cy)
	{
		x = cx;
		y = cy;
	}
	[ClipperCallingConvention(new string[] {})]
	public winPoint Copy(params __Usual[] b)
	{
		winPoint k = new winPoint(x,y);
		return k;
	}
}
