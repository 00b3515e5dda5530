/*
 * Support code for the edit-field controls: a holder for a minimum and maximum date, shared
 * constants, Win32 imports for drawing text and rectangles, and small helpers for context menus,
 * hit tests, menu ids and calendar math. The date helpers build on one another, so LastDayofMonth
 * forms the first day of the next month with ConDate and steps back one day through DateDec.
 * EditTemplate.IsEditTemplChar decides which template characters
 * rightSLEFormattedString.EmptyValue blanks. winRect, winSize and winPoint are the by-ref buffers
 * passed to the imported functions.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using XSharp;
using XSharp.Internal;
using vorightSLE.Internal;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;

public class wmDateRange
{
	protected __Date dMin;
	protected __Date dMax;

	public virtual __Date Max
	{
		get
		{
			return dMax;
		}
		set
		{
			dMax = value;
		}
	}

	public virtual __Date Min
	{
		get
		{
			return dMin;
		}
		set
		{
			dMin = value;
		}
	}

	public static implicit operator __Usual(wmDateRange oRange)
	{
		return new __Usual((object)oRange);
	}

	[ClipperCallingConvention(new string[] { "dMinDate", "dMaxDate" })]
	public wmDateRange(params __Usual[] args)
	{
		int argCount = args != null ? args.Length : 0;
		__Usual dMinDate = argCount >= 1 ? args[0] : __Usual._NIL;
		__Usual dMaxDate = argCount >= 2 ? args[1] : __Usual._NIL;

		// Feature: if _Cast == C  also Dates in a String can be accepted
		if (!Empty(dMinDate))
		{
			// Either bound may be a date, or a date string parsed by CToD under the current date
			// format. Any other non-empty value gives a null date, and an empty one leaves the
			// field at its default.
			if (IsDate(dMinDate))
			{
				dMin = (__Date)dMinDate;
			}
			else if (IsString(dMinDate))
			{
				dMin = CToD((string)dMinDate);
			}
			else
			{
				dMin = __Date.NullDate();
			}
		}

		if (!Empty(dMaxDate))
		{
			if (IsDate(dMaxDate))
			{
				dMax = (__Date)dMaxDate;
			}
			else if (IsString(dMaxDate))
			{
				dMax = CToD((string)dMaxDate);
			}
			else
			{
				dMax = __Date.NullDate();
			}
		}
	}
}

namespace vorightSLE
{
	public static class Functions
	{
		/// <summary>Max. Genauigkeit eines 'Numeric' </summary>
		public const int nCONST_MAX_NUMERIC_ACCURACY = 18;

		public const int nCONST_MAX_INTEGER_ACCURACY = 15;

		/// <summary>maximale Zahl einer 'Numeric' </summary>
		public const long nCONST_MAX_NUMERIC_NUMBER = 999999999999999L;

		/// <summary>Top-Statusbar eines 'CalcSLE' - 'File' </summary>
		public const int IDM_CalcSLEContextMenu_File_ID = 22567;
		/// <summary>Top-Statusbar eines 'CalcSLE' - 'File - Calculator' </summary>
		public const int IDM_CalcSLEContextMenu_File_Calculator_ID = 22568;
		/// <summary>Top-Statusbar eines 'PEDateSle' - 'File' </summary>
		public const int IDM_PEDateSleContextMenu_File_ID = 22579;
		/// <summary>Pop-Up  eines 'PEDateSle' - 'File - Today' </summary>
		public const int IDM_PEDateSleContextMenu_File_Today_ID = 22580;
		/// <summary>Pop-Up  eines 'PEDateSle' - 'File - Calendar' </summary>
		public const int IDM_PEDateSleContextMenu_File_Calendar_ID = 22581;

		[DllImport("USER32", EntryPoint = "InflateRect", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern bool InflateRect(ref winRect rect, int dx, int dy);

		[DllImport("USER32", EntryPoint = "FillRect", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int FillRect(void* hdc, ref winRect rect, void* hbr);

		/// <summary>
		/// The A entry points take ANSI text, so lpsz must point to a single-byte string of
		/// cbString characters. ExactSpelling keeps the entry names exactly as written.
		/// </summary>
		[DllImport("gdi32", EntryPoint = "GetTextExtentPointA", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe bool GetTextExtentPoint(void* hdc, IntPtr lpsz, int cbString, ref winSize lpSize);

		[DllImport("GDI32", EntryPoint = "GetTextExtentPoint32A", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe bool GetTextExtentPoint32(void* hdC, IntPtr lpsz, int cbString, ref winSize lpSize);

		[DllImport("GDI32", EntryPoint = "ExtTextOutA", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe bool ExtTextOut(void* hdc, int X, int Y, uint fOptions, ref winRect lprc, IntPtr lpString, uint nCount, int* lpDx);

		[DllImport("USER32", EntryPoint = "DrawTextA", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int DrawText(void* hdc, IntPtr lpString, int nCount, ref winRect lpRect, uint uFormat);

		[DllImport("USER32", EntryPoint = "ClientToScreen", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe bool ClientToScreen(void* hwnd, ref winPoint lpPoint);

		public static void Init1()
		{
		}

		public static void Exit()
		{
		}

		public static void DoNothing()
		{
		}

		// the context menu of a calculator or date field: aItems holds { nMenuID, cCaption } pairs
		public static unsafe void TrackContextMenu(void* hWnd, int lParam, __Array aItems)
		{
			// lParam carries client coordinates, with x in the low word and y in the high word,
			// read as signed shorts. For example, 0x00320010 gives x 16 and y 50, and a low word
			// of 0xFFF0 gives -16.
			void* hPtr = VOWin32APILibrary.Functions.CreatePopupMenu();
			winPoint lPoint = new winPoint((short)(lParam & 0xFFFF), (short)(lParam >> 16));
			for (int i = 0; i < aItems.Length; i++)
			{
				VOWin32APILibrary.Functions.AppendMenu(hPtr, 0u, (uint)aItems[i, 0], aItems[i, 1]);
			}
			ClientToScreen(hWnd, ref lPoint);
			// With flags 0 the call blocks until the menu closes and sends the chosen id to hWnd
			// as WM_COMMAND, so the menu can be destroyed right after it.
			VOWin32APILibrary.Functions.TrackPopupMenuEx(hPtr, 0u, lPoint.X, lPoint.Y, hWnd, null);
			VOWin32APILibrary.Functions.DestroyMenu(hPtr);
		}

		public static unsafe void MoveTo(void* hDC, int x, int y)
		{
			// The null pointer means the previous position is not returned.
			VOWin32APILibrary.Functions.MoveToEx(hDC, x, y, (VO._winPOINT*)IntPtr.Zero);
		}

		public static bool PointInSide(ref winRect rc, int x, int y)
		{
			// Prüfen ob aktuell der Mauszeiger innerlaub des Rechtecks ist
			bool retVal = false;

			// All four edges count as inside, so with Left 0 and Right 10, x = 10 returns true.
			if (x < rc.Left)
			{
				retVal = false;
			}
			else if (y < rc.Top)
			{
				retVal = false;
			}
			else if (x > rc.Right)
			{
				retVal = false;
			}
			else if (y > rc.Bottom)
			{
				retVal = false;
			}
			else
			{
				retVal = true;
			}

			return retVal;
		}

		public static int GetMonth(uint MenuItemID)
		{
			__Array months = new __Array(new __Usual[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 });
			// Ids 3001 to 3012 map to months 1 to 12, so 3005 gives index 4 and month 5. An id
			// below 3000 makes the checked subtraction throw OverflowException, and 3000 or an id
			// above 3012 falls outside the array.
			return (int)months[(int)checked(MenuItemID - 3000u) - 1];
		}

		public static __Date DateDec(__Usual dDate, ushort wValue)
		{
			return (__Date)(dDate - (__Usual)wValue);
		}

		public static __Date FirstDayofMonth(__Date dDate)
		{
			// Subtracting the day number lands on the last day of the previous month, and +1 gives
			// the first day. For example, day 17 minus 17 plus 1.
			return dDate - Day(dDate) + 1;
		}

		public static __Date LastDayofMonth(__Date dDate)
		{
			uint dwMonth, dwYear;

			dwMonth = Month(dDate);
			dwYear = Year(dDate);

			// December becomes month 13, so it rolls to January of the next year before that first
			// day is stepped back by one.
			dwMonth += 1;
			if (dwMonth == 13)
			{
				dwYear += 1;
				dwMonth = 1;
			}
			return DateDec(ConDate(dwYear, dwMonth, 1), 1);
		}

		[ClipperCallingConvention(new string[] { "dwYear" })]
		public static bool IsLeapYear(params __Usual[] args)
		{
			__Usual dwYear = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

			// Gregorian rule: a year divisible by 4 but not by 100, or divisible by 400, is a leap
			// year.
			return (dwYear % 4 == 0 && dwYear % 100 != 0) || dwYear % 400 == 0;
		}

		public static uint FirstDayOfWeek(__Date dDate)
		{
			// Returns the weekday, in DoW numbering, of the first day of dDate's month.
			return DoW(ConDate(Year(dDate), Month(dDate), 1));
		}
	}

	internal static class EditTemplate
	{
		internal static bool IsEditTemplChar(string cTest)
		{
			// True when cTest occurs in "ANX9!YL#", so a single character must be one of A, N, X,
			// 9, !, Y, L or #.
			return At2(cTest, "ANX9!YL#") != 0;
		}
	}
}

namespace vorightSLE.Internal
{
	public struct winRect
	{
		/// <summary>
		/// The field order matches the Win32 RECT layout that InflateRect, FillRect, ExtTextOut and
		/// DrawText read and write by reference.
		/// </summary>
		public int Left, Top, Right, Bottom;

		public winRect(int l, int t, int r, int b)
		{
			Left = l;
			Top = t;
			Right = r;
			Bottom = b;
		}

		[ClipperCallingConvention(new string[] { })]
		public winRect Copy(params __Usual[] args)
		{
			return new winRect(Left, Top, Right, Bottom);
		}
	}

	internal struct winSize
	{
		public int Width;
		public int Height;

		public winSize(int cx, int cy)
		{
			Width = cx;
			Height = cy;
		}

		[ClipperCallingConvention(new string[] { })]
		public winSize Copy(params __Usual[] args)
		{
			return new winSize(Width, Height);
		}
	}

	internal struct winPoint
	{
		public int X;
		public int Y;

		public winPoint(int cx, int cy)
		{
			X = cx;
			Y = cy;
		}

		[ClipperCallingConvention(new string[] { })]
		public winPoint Copy(params __Usual[] args)
		{
			return new winPoint(X, Y);
		}
	}
}
