/*
 * Paints a month grid control with GDI calls and moves a current date through it by keyboard,
 * mouse, a month popup menu and an in-place year editor. Expose puts the paint device context into
 * the shared hDC field and draws the header box, grid lines, day numbers, arrows and highlighted
 * day in that order. Moves within the shown month instead get a window DC, unhighlight the old
 * cell, change dCurrent and highlight the new one, while moves to another month invalidate the
 * whole control. CastDate2Column, CurrentRowNumber and CastRowCol2Date map dates to cells with the
 * same first-day-of-week offset. An optional date range limits moves, holiday entries color cells,
 * and the owner gets callbacks or a posted close message through methods checked at construction.
 */
using System;
using System.Collections.Generic;
using XSharp;

public unsafe class PECalendar : VO.CustomControl
{
	/// <summary>
	/// Grid area below the header, given as edges plus the derived width and height; one seventh of
	/// each is the cell size that every drawing and hit-test method uses.
	/// </summary>
	protected System.Int32 liLeft;
	protected System.Int32 liTop;
	protected System.Int32 liRight;
	protected System.Int32 liBottom;
	protected System.Int32 liWidth;
	protected System.Int32 liHeight;
	/// <summary>
	/// Client bounds set in the constructor; x2 and y2 are the last pixel column and row.
	/// </summary>
	protected System.Int32 y1;
	protected System.Int32 y2;
	protected System.Int32 x1;
	protected System.Int32 x2;
	/// <summary>
	/// The selected date; its year and month decide which month the grid shows.
	/// </summary>
	protected XSharp.__Date dCurrent;
	protected XSharp.__Date dFirst;
	protected XSharp.__Date dLast;
	protected System.Int32 liStartDay;
	protected System.Int32 liNumberDays;
	protected System.Int32 liHead;
	/// <summary>
	/// Device context the drawing helpers paint into; callers must set it first, from BeginPaint in
	/// Expose or from GetDC around a partial redraw.
	/// </summary>
	protected void* hDC;
	/// <summary>
	/// Client-area boxes of the month name and the year in the header, filled in by DrawDays and
	/// used by MouseButtonUp for hit tests and to place the month menu and year editor.
	/// </summary>
	protected vorightSLE.Internal.winRect MonthRect;
	protected vorightSLE.Internal.winRect YearRect;
	public VO.Brush Brush;
	/// <summary>
	/// The white pen is a stock object; the grey pen is created in the constructor.
	/// </summary>
	public void* hWhitePen;
	public void* hGreyPen;
	/// <summary>
	/// Year editor and its spinner, which exist between EditYear and handleYearSLE.
	/// </summary>
	public PECalendarSLE oYearSle;
	protected VO.Spinner oYearVS;
	/// <summary>
	/// Year and month last set by a move; the CurrentDate setter compares against them to choose
	/// between a full repaint and a two-cell redraw.
	/// </summary>
	protected System.UInt32 dwYear;
	protected System.UInt32 dwMonth;
	/// <summary>
	/// Optional bounds; while empty, no move or click is range-checked.
	/// </summary>
	protected wmDateRange oDateRange;
	/// <summary>
	/// First day of the week numbered 1 for Sunday up to 7, as derived in the constructor; every
	/// column computation is shifted by it.
	/// </summary>
	protected System.UInt32 dwFirstDayoftheWeek;
	/// <summary>
	/// Month names for the popup menu, index 0 being January.
	/// </summary>
	protected XSharp.__Array aMonthsbyName;
	/// <summary>
	/// Date under the mouse the last time MouseMove resolved it; it avoids repeated holiday lookups
	/// and is the date handed to the right-click callback.
	/// </summary>
	protected XSharp.__Date dMouseDate;
	/// <summary>
	/// Holiday entries, each an array whose first element is the date, second the tooltip text and
	/// optional third an "r,g,b" color string.
	/// </summary>
	protected XSharp.__Array aHolidays;
	/// <summary>
	/// Set once in the constructor from whether the owner has the matching callback method.
	/// </summary>
	protected System.Boolean lDayCallback;
	protected System.Boolean lHolidayRightclick;
	protected System.Boolean lMonthCallback;
	public PECalendar(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
	{
		System.UInt32 i;
		// the head with the month and the arrows, below it 7 rows: the day names and 6 weeks
		this.liHead = 26;
		this.x1 = 0;
		this.y1 = 0;
		// Size is read by name through late binding; subtracting 1 makes x2 and y2 the last pixel.
		// For a 200 by 180 control, x2 is 199 and y2 179, so liWidth is 199 and liHeight 179 - 26
		// = 153, giving cells of 28 by 21 pixels.
		this.x2 = (System.Int32) XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(this.Size), "Width") - 1;
		this.y2 = (System.Int32) XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(this.Size), "Height") - 1;
		this.liLeft = this.x1;
		this.liTop = this.liHead;
		this.liRight = this.x2;
		this.liBottom = this.y2;
		this.liWidth = this.liRight - this.liLeft;
		this.liHeight = this.liBottom - this.liTop;
		// Stock object 6 is the white pen and is not owned, while the grey pen below is a created
		// GDI object.
		this.hWhitePen = VOWin32APILibrary.Functions.GetStockObject(6);
		this.hGreyPen = VOWin32APILibrary.Functions.CreatePen(0, 1, XSharp.Core.Functions.RGB((System.Byte)128, (System.Byte)128, (System.Byte)128));
		this.aMonthsbyName = new XSharp.__Array();
		// Names come from CMonth on the first of each month in a fixed year, so they match the
		// month names CMonth gives in the header.
		for (i = 1; i <= 12; i++)
			XSharp.RT.Functions.AAdd(this.aMonthsbyName, (XSharp.__Usual) XSharp.RT.Functions.CMonth(XSharp.RT.Functions.ConDate(2000u, i, 1u)));
		// .NET's DayOfWeek counts Sunday as 0, so adding 1 gives Sunday 1 and Monday 2, the
		// numbering DoW uses.
		this.dwFirstDayoftheWeek = (System.UInt32) System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 1;
		// Goes through the property setter; dwYear and dwMonth are still 0, so the invalidate
		// branch runs and sets them.
		this.CurrentDate = XSharp.RT.Functions.Today();
		// Methods are looked up by name on the owner, so each callback is optional.
		this.lDayCallback = XSharp.RT.Functions.IsMethod(XSharp.__Usual.ToObject(this.Owner), "onDayMove");
		this.lMonthCallback = XSharp.RT.Functions.IsMethod(XSharp.__Usual.ToObject(this.Owner), "onMonthYearMove");
		this.lHolidayRightclick = XSharp.RT.Functions.IsMethod(XSharp.__Usual.ToObject(this.Owner), "onHolidayDateRightClick");
	}
	public virtual System.Int32 CurrentColumnNumber
	{
		get
		{
			// Column 1 to 7 of the selected date, as computed by CastDate2Column.
			return this.CastDate2Column(this.dCurrent);
		}
	}
	public virtual XSharp.__Date CurrentDate
	{
		get
		{
			return this.dCurrent;
		}
		set
		{
			XSharp.__Date dDate = value;
			if (dDate != this.dCurrent)
			{
				// A date in another year or month than dwYear and dwMonth takes this branch: it is
				// stored, the new month recorded and the whole client area invalidated so Expose
				// redraws the grid. No date-range check is made in this setter.
				if (dDate > vorightSLE.Functions.LastDayofMonth(dDate) || dDate < vorightSLE.Functions.FirstDayofMonth(dDate) || XSharp.RT.Functions.Year(dDate) != this.dwYear || XSharp.RT.Functions.Month(dDate) != this.dwMonth)
				{
					this.dCurrent = dDate;
					this.dwYear = XSharp.RT.Functions.Year(dDate);
					this.dwMonth = XSharp.RT.Functions.Month(dDate);
					VOWin32APILibrary.Functions.InvalidateRect( (void*) this.Handle(), (VO._winRECT*) (void *) System.IntPtr.Zero, true);
				}
				else
				{
					// Same month: draw directly on a window DC. UnHighlightDay must run while
					// dCurrent still holds the old date, because it finds its cell through
					// CurrentColumnNumber and CurrentRowNumber; swapping the steps would repaint
					// the new cell and leave the old highlight.
					this.hDC = VOWin32APILibrary.Functions.GetDC( (void*) this.Handle());
					this.UnHighlightDay(new XSharp.__Usual[] {});
					this.dCurrent = dDate;
					this.HighlightDay(new XSharp.__Usual[] {});
					VOWin32APILibrary.Functions.ReleaseDC( (void*) this.Handle(), (void*) this.hDC);
					this.hDC = null;
				}
			}
		}
	}
	public virtual System.Int32 CurrentRowNumber
	{
		get
		{
			XSharp.__Date dDate = vorightSLE.Functions.FirstDayofMonth(this.dCurrent);
			// Week row counted from 1 below the day-name row, as (day + column of the 1st - 2) / 7
			// + 1. If the 1st falls in column 3, day 5 gives 6 / 7 = 0, row 1, and day 6 gives 7 /
			// 7 = 1, row 2, where it sits in column 1.
			System.Int32 liRowNum = (System.Int32) (XSharp.RT.Functions.Integer( (XSharp.__Usual) ((unchecked((System.Int32) XSharp.RT.Functions.Day(this.dCurrent)) + this.CastDate2Column(dDate) - 2) / 7)) + (XSharp.__Usual) 1);
			return liRowNum;
		}
	}
	public virtual wmDateRange DateRange
	{
		get
		{
			return this.oDateRange;
		}
		set
		{
			// The value must not be null, since its Min is read at once; a current date outside
			// the new range is moved to Max through the CurrentDate setter, which also repaints.
			this.oDateRange = value;
			if (this.CurrentDate < this.oDateRange.Min || this.CurrentDate > this.oDateRange.Max)
			{
				this.CurrentDate = this.oDateRange.Max;
			}
		}
	}
	public virtual System.UInt32 FirstDayoftheweek
	{
		set
		{
			// Only stores the value; nothing is repainted, so the grid and day names follow it
			// only after the next full repaint.
			this.dwFirstDayoftheWeek = value;
		}
	}
	public virtual System.UInt32 FirstDayOfWeek
	{
		get
		{
			return this.dwFirstDayoftheWeek;
		}
	}
	public virtual XSharp.__Array Holiday
	{
		set
		{
			// Stores the array as given; cells change only on the next repaint.
			this.aHolidays = value;
		}
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
	public virtual void VerticalSpin([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		System.Int32 ArgCount = args == null ? 0 : args.Length;
		XSharp.__Usual oEvent = ArgCount >= 1 ? args[0] : XSharp.__Usual._NIL;
		VO.SpinnerEvent xMsg = (VO.SpinnerEvent) XSharp.__Usual.ToObject(oEvent);
	}
	public virtual System.Int32 CastDate2Column(XSharp.__Date dDate)
	{
		// Shifts the DoW number (Sunday 1) so the configured first day lands in column 1, wrapping
		// values below 1 by adding 7. With Monday first (2), a Monday gives 2 - 1 = 1 and a Sunday
		// gives 1 - 1 = 0, wrapped to 7.
		System.Int32 nCol = (System.Int32) XSharp.RT.Functions.DoW(dDate) - ((System.Int32) this.dwFirstDayoftheWeek - 1);
		if (nCol < 1)
			nCol = nCol + 7;
		return nCol;
	}
	public virtual XSharp.__Date CastRowCol2Date(System.Int32 nRow, System.Int32 nCol)
	{
		System.Int32 nDayOfFirst;
		XSharp.__Date dDate = this.dCurrent;
		// Counts from the 1st of the shown month, so the result depends on dCurrent's month.
		dDate = XSharp.RT.Functions.ConDate(XSharp.RT.Functions.Year(dDate), XSharp.RT.Functions.Month(dDate), 1u);
		nDayOfFirst = this.CastDate2Column(dDate);
		// Adds whole weeks for the row and the column difference to the 1st; blank cells before
		// the 1st or after the last day give dates in the neighbouring months. With the 1st in
		// column 3, row 1 column 1 gives the 1st minus 2 days and row 2 column 1 gives the 6th.
		dDate = dDate + unchecked(7 * (nRow - 1)) + (nCol - nDayOfFirst);
		return dDate;
	}
	public virtual void* CreateBrushFromHoliday(System.UInt32 dwPos)
	{
		void* hBrush;
		// dwPos is the 1-based position from isInHoliday, hence the -1. A third element that is
		// missing, empty or does not split into exactly three parts gives a grey 160,160,160
		// brush; otherwise each part is read with Val and cast to a byte for RGB. The caller owns
		// the returned brush and deletes it, as DrawDays and UnHighlightDay do.
		if (XSharp.RT.Functions.ALen( (XSharp.__Array)this.aHolidays[ unchecked((System.Int32) dwPos)-1]) > 2)
		{
			if (XSharp.RT.Functions.Empty(((XSharp.IIndexer)this.aHolidays[ unchecked((System.Int32) dwPos)-1])[2]) )
				hBrush = VOWin32APILibrary.Functions.CreateSolidBrush(XSharp.Core.Functions.RGB((System.Byte)160, (System.Byte)160, (System.Byte)160));
			else
			{
				XSharp.__Array permRGB;
				permRGB = this.CreateColorArray((System.String) ((XSharp.IIndexer)this.aHolidays[ unchecked((System.Int32) dwPos)-1])[2]);
				if (!(XSharp.RT.Functions.ALen(permRGB) == 3u))
					hBrush = VOWin32APILibrary.Functions.CreateSolidBrush(XSharp.Core.Functions.RGB((System.Byte)160, (System.Byte)160, (System.Byte)160));
				else
					hBrush = VOWin32APILibrary.Functions.CreateSolidBrush(XSharp.Core.Functions.RGB((System.Byte) XSharp.RT.Functions.Val( (System.String)permRGB[ 0]), (System.Byte) XSharp.RT.Functions.Val( (System.String)permRGB[ 1]), (System.Byte) XSharp.RT.Functions.Val( (System.String)permRGB[ 2])));
			}
		}
		else
			hBrush = VOWin32APILibrary.Functions.CreateSolidBrush(XSharp.Core.Functions.RGB((System.Byte)160, (System.Byte)160, (System.Byte)160));
		return hBrush;
	}
	public virtual XSharp.__Array CreateColorArray(System.String cList)
	{
		System.UInt32 nPos;
		System.String cTemp = "";
		System.String cNext = "";
		XSharp.__Array aList = new XSharp.__Array();
		cTemp = cList;
		if ((cTemp == null ? 0 : cTemp.Length) == 0)
			return aList;
		// At2 gives the 1-based position of the next comma, or 0 when none is left; each pass
		// keeps the trimmed text before the comma and continues with the rest.
		nPos = XSharp.Core.Functions.At2(",", cTemp);
		while (!(nPos == 0))
		{
			cNext = XSharp.Core.Functions.SubStr3(cTemp, 1u, nPos - 1);
			cTemp = XSharp.Core.Functions.SubStr2(cTemp, nPos + 1);
			XSharp.RT.Functions.AAdd(aList, (XSharp.__Usual) XSharp.Core.Functions.AllTrim(cNext));
			nPos = XSharp.Core.Functions.At2(",", cTemp);
		}
		// The remainder after the last comma is added only when not empty, while empty pieces
		// between commas stay as empty strings: "255, 0,128" gives {"255","0","128"}, "1,,3" gives
		// {"1","","3"} and "1,2," gives {"1","2"}. Null or empty input returns an empty array.
		if ((cTemp == null ? 0 : cTemp.Length) != 0)
			XSharp.RT.Functions.AAdd(aList, (XSharp.__Usual) XSharp.Core.Functions.AllTrim(cTemp));
		return aList;
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
	public override XSharp.__Usual Dispatch([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		System.Int32 ArgCount = args == null ? 0 : args.Length;
		XSharp.__Usual oEvent = ArgCount >= 1 ? args[0] : XSharp.__Usual._NIL;
		VO._winNM_UPDOWN* ptrNMUpDown;
		System.Int32 iDelta;
		System.Int32 iMonth;
		System.Int32 iOldYear;
		System.UInt32 iMsgID;
		System.UInt32 iMsgWParam;
		VO.Event oEvt = (VO.Event) XSharp.__Usual.ToObject(oEvent);
		// Each message starts with a result of 0; the branches below set EventReturnValue and
		// return without calling the base class, and any other message falls through to the base
		// Dispatch.
		this.EventReturnValue = 0;
		iMsgID = oEvt.uMsg;
		iMsgWParam = oEvt.wParam;
		// 0x0087 is WM_GETDLGCODE. When it concerns Enter, CurrentDate is stored in the owner's
		// dSelected and WM_CLOSE is posted to the owner; for other keys the answer 4
		// (DLGC_WANTALLKEYS) keeps arrows, Page and Home/End keys in the control so they reach
		// KeyDown.
		if (iMsgID == 0x0087u)
		{
			if (iMsgWParam == 0x000Du)
			{
				XSharp.RT.Functions.IVarPut(XSharp.__Usual.ToObject(this.Owner), "dSelected", (XSharp.__Usual) this.CurrentDate);
				this.EventReturnValue = 1;
				VOWin32APILibrary.Functions.PostMessage( (void*) XSharp.RT.Functions.__InternalSend(this.Owner, "Handle", new XSharp.__Usual[] {}), 0x0010u, 0u, 0);
				return (XSharp.__Usual) 1;
			}
			else
			{
				this.EventReturnValue = 4;
				return (XSharp.__Usual) 1;
			}
		}
		else if (iMsgID == 0x004Eu)
		{
			// 0x004E is WM_NOTIFY; lParam is read as an NMUPDOWN and oYearSle must exist, so this
			// relies on the spinner made by EditYear being the sender. Only the year text changes
			// here, to its value plus iDelta; the calendar follows when handleYearSLE commits it.
			ptrNMUpDown = (VO._winNM_UPDOWN*) (void*) XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oEvent), "lParam");
			iOldYear = (System.Int32) XSharp.RT.Functions.Val( (System.String)this.oYearSle.Value);
			iDelta = ptrNMUpDown->iDelta;
			this.oYearSle.Value = (XSharp.__Usual) XSharp.RT.Functions.NTrim((XSharp.__Usual)(iOldYear + iDelta));
			this.EventReturnValue = 1;
			return (XSharp.__Usual) 1;
		}
		else if (iMsgID == 0x0007u)
		{
			// 0x0007 is WM_SETFOCUS: focus returning to the calendar, for example through the
			// SetFocus call in MouseButtonUp, commits and removes an open year editor.
			this.handleYearSLE(new XSharp.__Usual[] {});
			return (XSharp.__Usual) 1;
		}
		else if (iMsgID == 0x0111u)
		{
			// 0x0111 is WM_COMMAND; IDs 3001 to 3012 are the items EditMonth builds. The month
			// GetMonth gives for the ID minus the current month is the step MoveMonths takes, and
			// other commands are still marked handled.
			if (iMsgWParam >= 3001 && iMsgWParam <= 3012)
			{
				iMsgWParam = (System.UInt32)XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oEvent), "wParam");
				iMonth = vorightSLE.Functions.GetMonth(iMsgWParam) - (System.Int32) XSharp.RT.Functions.Month(this.CurrentDate);
				this.MoveMonths(iMonth);
			}
			this.EventReturnValue = 1;
			return (XSharp.__Usual) 1;
		}
		else if (iMsgID == 0x0101u)
		{
			iMsgWParam = oEvt.wParam;
			// 0x0101 is WM_KEYUP and 0x001B the Escape key: the owner is closed without storing a
			// date.
			if (iMsgWParam == 0x001Bu)
			{
				this.EventReturnValue = 1;
				VOWin32APILibrary.Functions.PostMessage( (void*) XSharp.RT.Functions.__InternalSend(this.Owner, "Handle", new XSharp.__Usual[] {}), 0x0010u, 0u, 0);
				return (XSharp.__Usual) 1;
			}
		}
		return base.Dispatch(oEvent);
	}
	public virtual void Draw3DBox(System.Int32 x1, System.Int32 y1, System.Int32 x2, System.Int32 y2)
	{
		// Gives a raised edge: white along the left and top, grey along the right and bottom,
		// drawn as one path from the bottom-left corner on the hDC set by the caller.
		VOWin32APILibrary.Functions.SelectObject(this.hDC, this.hWhitePen);
		vorightSLE.Functions.MoveTo(this.hDC, x1, y2);
		VOWin32APILibrary.Functions.LineTo(this.hDC, x1, y1);
		VOWin32APILibrary.Functions.LineTo(this.hDC, x2, y1);
		VOWin32APILibrary.Functions.SelectObject(this.hDC, this.hGreyPen);
		VOWin32APILibrary.Functions.LineTo(this.hDC, x2, y2);
		VOWin32APILibrary.Functions.LineTo(this.hDC, x1, y2);
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void DrawArrows([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		VO._winPOINT[] aptTri = new VO._winPOINT[3];
		// The array is pinned so the pointer passed to Polygon stays valid; the same three points
		// serve the second triangle once their x values are mirrored.
		fixed (VO._winPOINT * _aptTri = &aptTri[0])
		{
			// Left arrow with its tip at x 10 and its base at x 14 from y 9 to 17, inside the
			// 20-pixel zone MouseButtonUp treats as the previous-month button.
			aptTri[0].x = 10;
			aptTri[0].y = 13;
			aptTri[1].x = 14;
			aptTri[1].y = 9;
			aptTri[2].x = 14;
			aptTri[2].y = 17;
			// Stock objects 7 and 4 are the black pen and black brush, and fill mode 2 is WINDING,
			// so both triangles come out solid black.
			VOWin32APILibrary.Functions.SelectObject(this.hDC, VOWin32APILibrary.Functions.GetStockObject(7));
			VOWin32APILibrary.Functions.SelectObject(this.hDC, VOWin32APILibrary.Functions.GetStockObject(4));
			VOWin32APILibrary.Functions.SetPolyFillMode( this.hDC, 2);
			VOWin32APILibrary.Functions.Polygon(this.hDC, _aptTri, 3);
			// The right arrow mirrors the left against liRight, tip at liRight - 10, inside
			// MouseButtonUp's next-month zone.
			aptTri[0].x = this.liRight - 10;
			aptTri[1].x = this.liRight - 14;
			aptTri[2].x = this.liRight - 14;
			VOWin32APILibrary.Functions.SetPolyFillMode( this.hDC, 2);
			VOWin32APILibrary.Functions.Polygon(this.hDC, _aptTri, 3);
		}
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void DrawDays([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		vorightSLE.Internal.winSize oSize = default(vorightSLE.Internal.winSize);
		// aList collects the unmanaged strings made by String2Psz; the finally block frees them
		// all, also when drawing throws.
		List<IntPtr> aList = new List<System.IntPtr>();
		try
		{
			System.String ToPrintHead;
			vorightSLE.Internal.winRect rDrawRect = default(vorightSLE.Internal.winRect);
			System.Int32 i;
			XSharp.__Date dNextMonth, dCopyCurr, dDayName;
			System.Int32 lenTxt;
			System.String cMonth;
			System.UInt32 dwPos;
			void* hPrevBkMode;
			void* hLocalFont;
			void* hPrevFont;
			System.String cChar;
			void* hLocalBrush;
			System.Int32 liDaysInMonth, liXFactor, liYFactor, liColumn, liPos;
			System.UInt32 lBkColor, lTextColor;
			XSharp.__Psz pszTxtHead;
			// dNextMonth starts as the 1st and dCopyCurr as the last day of the shown month; both
			// are reused for other purposes further down.
			dNextMonth = vorightSLE.Functions.FirstDayofMonth(this.dCurrent);
			dCopyCurr = vorightSLE.Functions.LastDayofMonth(this.dCurrent);
			// The month callback runs on every full repaint, not only when the month changes.
			if (this.lMonthCallback)
				XSharp.RT.Functions.__InternalSend(this.Owner, "onMonthYearMove", new XSharp.__Usual[] { (XSharp.__Usual) this.dCurrent});
			rDrawRect.Left = this.x1;
			rDrawRect.Right = this.x2;
			rDrawRect.Top = 0;
			rDrawRect.Bottom = this.liHead - 2;
			// The header reads month name, a space and the four-digit year, centred by subtracting
			// half its measured width from half the header width. ExtTextOut option 6 combines
			// opaque and clipped, so the header strip is filled with the button-face background
			// color set just before.
			ToPrintHead = XSharp.RT.Functions.CMonth(dNextMonth) + " " + XSharp.RT.Functions.Transform((XSharp.__Float) XSharp.RT.Functions.Year(dNextMonth), "####");
			pszTxtHead = new XSharp.__Psz(XSharp.Internal.CompilerServices.String2Psz(ToPrintHead, aList));
			vorightSLE.Functions.GetTextExtentPoint32(this.hDC, pszTxtHead, (System.Int32) XSharp.RT.Functions.PszLen(pszTxtHead), ref oSize);
			System.Int32 liLenHead = oSize.Width;
			lenTxt = oSize.Height;
			hPrevBkMode = VOWin32APILibrary.Functions.SetBkMode(this.hDC, 1);
			lBkColor = VOWin32APILibrary.Functions.SetBkColor(this.hDC, VOWin32APILibrary.Functions.GetSysColor(15));
			lTextColor = VOWin32APILibrary.Functions.SetTextColor(this.hDC, VOWin32APILibrary.Functions.GetSysColor(8));
			vorightSLE.Functions.ExtTextOut(this.hDC, (rDrawRect.Right - rDrawRect.Left) / 2 - liLenHead / 2, (rDrawRect.Bottom - rDrawRect.Top) / 2 - lenTxt / 2, 6u, ref rDrawRect, pszTxtHead, XSharp.RT.Functions.PszLen(pszTxtHead), (System.Int32*) (void *) System.IntPtr.Zero);
			// The month part with its trailing space and the year alone are measured to split the
			// header text into MonthRect and YearRect. With a header 199 wide and text 100 wide
			// the text starts at 99 - 50 = 49; a month part 45 wide gives MonthRect from 49 to 94
			// and YearRect starting at 94.
			ToPrintHead = XSharp.RT.Functions.CMonth(dNextMonth) + " ";
			pszTxtHead = new XSharp.__Psz(XSharp.Internal.CompilerServices.String2Psz(ToPrintHead, aList));
			vorightSLE.Functions.GetTextExtentPoint32(this.hDC, pszTxtHead, (System.Int32) XSharp.RT.Functions.PszLen(pszTxtHead), ref oSize);
			System.Int32 liLenMonth = oSize.Width;
			this.MonthRect.Left = rDrawRect.Left + (rDrawRect.Right - rDrawRect.Left) / 2 - liLenHead / 2;
			this.MonthRect.Top = rDrawRect.Top + (rDrawRect.Bottom - rDrawRect.Top) / 2 - lenTxt / 2;
			this.MonthRect.Right = this.MonthRect.Left + liLenMonth;
			this.MonthRect.Bottom = rDrawRect.Bottom;
			ToPrintHead = XSharp.RT.Functions.Transform((XSharp.__Float) XSharp.RT.Functions.Year(dNextMonth), "####");
			pszTxtHead = new XSharp.__Psz(XSharp.Internal.CompilerServices.String2Psz(ToPrintHead, aList));
			vorightSLE.Functions.GetTextExtentPoint32(this.hDC, pszTxtHead, (System.Int32) XSharp.RT.Functions.PszLen(pszTxtHead), ref oSize);
			System.Int32 liLenYear = oSize.Width;
			this.YearRect.Left = this.MonthRect.Right;
			this.YearRect.Top = this.MonthRect.Top;
			this.YearRect.Right = this.YearRect.Left + liLenYear;
			this.YearRect.Bottom = this.MonthRect.Bottom;
			// The previous font is saved for restoring after the loop; stock object 12 is the ANSI
			// variable font used for plain day numbers.
			hPrevFont = VOWin32APILibrary.Functions.SelectObject(this.hDC, VOWin32APILibrary.Functions.GetStockObject(12));
			// A negative height asks for a character height of LOGPIXELSY * 10 / 72, a 10-point
			// font, which is -13 at 96 dots per inch. This bold Times New Roman font is selected
			// only for holiday cells and deleted after the loop.
			System.Int16 nHeight = (System.Int16) (-(System.Int16) (VOWin32APILibrary.Functions.GetDeviceCaps(this.hDC, 90) * 10 / 72));
			hLocalFont = VOWin32APILibrary.Functions.CreateFont( (System.Int32) nHeight, 0, 0, 0, 700, 0u, 0u, 0u, 0u, 0u, 0u, 0u, 0u, new XSharp.__Psz(XSharp.Internal.CompilerServices.String2Psz("Times New Roman", aList)));
			// The base literal is a Sunday, so adding dwFirstDayoftheWeek - 1 makes index 0 the
			// configured first day; each name is cut to three letters.
			dDayName = XSharp.RT.Functions.CToDAnsi("1996/10/20") + (this.dwFirstDayoftheWeek - 1);
			for (i = 0; i <= 6; i++)
			{
				cChar = XSharp.Core.Functions.Left(XSharp.RT.Functions.CDoW(dDayName + i), 3u);
				rDrawRect.Left = this.liLeft + (i * this.liWidth) / 7;
				rDrawRect.Top = this.liTop + 0 * this.liHeight / 7 + 1;
				rDrawRect.Right = rDrawRect.Left + this.liWidth / 7;
				rDrawRect.Bottom = rDrawRect.Top + this.liHeight / 7;
				// Red columns: with Sunday first they are 0 and 6; any other first day takes the
				// else branch with 5 and 6, which are Saturday and Sunday when Monday comes first.
				if (this.dwFirstDayoftheWeek == 1)
				{
					// first day == Sunday
					VOWin32APILibrary.Functions.SetTextColor(this.hDC, XSharp.Core.Functions.RGB((System.Byte)((i == 0 || i == 6 ? 255 : 0) ), (System.Byte) 0, (System.Byte) 0));
				}
				else
				{
					// first day == Monday
					VOWin32APILibrary.Functions.SetTextColor(this.hDC, XSharp.Core.Functions.RGB((System.Byte)((i == 5 || i == 6 ? 255 : 0) ), (System.Byte) 0, (System.Byte) 0));
				}
				vorightSLE.Functions.DrawText(this.hDC, new XSharp.__Psz(XSharp.Internal.CompilerServices.String2Psz(cChar, aList)), cChar == null ? 0 : cChar.Length, ref rDrawRect, 17u);
			}
			VOWin32APILibrary.Functions.SetTextColor(this.hDC, XSharp.Core.Functions.RGB((System.Byte)0, (System.Byte)0, (System.Byte)0));
			// Day count from the month's first and last day, 29 for a leap February; dCopyCurr
			// then walks day by day from the 1st for the range checks.
			liDaysInMonth = (System.Int32) (dCopyCurr - dNextMonth) + 1;
			dCopyCurr = dNextMonth;
			liPos = 1;
			liColumn = this.CastDate2Column(dNextMonth);
			// A "year/month/" prefix; appending the zero-padded day number and parsing it with
			// CToDAnsi gives dNextMonth for the holiday lookup, so in each pass both dates name
			// the same day.
			cMonth = XSharp.RT.Functions.NTrim((XSharp.__Usual) XSharp.RT.Functions.Year(this.dCurrent)) + "/" + XSharp.RT.Functions.StrZero((XSharp.__Usual)XSharp.RT.Functions.Month(this.dCurrent), 2) + "/";
			// Cell size is the truncated seventh of the grid, 28 by 21 in the constructor example.
			liXFactor = (System.Int32) XSharp.RT.Functions.Integer( (XSharp.__Usual) (this.liWidth / 7));
			liYFactor = (System.Int32) XSharp.RT.Functions.Integer( (XSharp.__Usual) (this.liHeight / 7));
			for (i = 1; i <= liDaysInMonth; i++)
			{
				// Row 0 holds the day names, so liPos starts at 1 for the first week; with the 1st
				// in column 3 and cells 28 by 21, its cell starts at liLeft + 56 and liTop + 23.
				rDrawRect.Left = this.liLeft + ((liColumn - 1) * liXFactor);
				rDrawRect.Top = this.liTop + (liPos * liYFactor) + 2;
				rDrawRect.Right = rDrawRect.Left + liXFactor;
				rDrawRect.Bottom = rDrawRect.Top + liYFactor;
				dNextMonth = XSharp.RT.Functions.CToDAnsi(cMonth + XSharp.RT.Functions.StrZero((XSharp.__Usual)i, 2));
				// Days outside a set range get light grey text; holidays get a filled cell, red
				// text and the bold font whether in range or not; other in-range days, and all
				// days without a range, get black text in the stock font.
				if (!XSharp.RT.Functions.Empty((XSharp.__Usual)this.oDateRange))
				{
					if (dCopyCurr < this.oDateRange.Min || dCopyCurr > this.oDateRange.Max)
					{
						VOWin32APILibrary.Functions.SetTextColor(this.hDC, XSharp.Core.Functions.RGB((System.Byte)192, (System.Byte)192, (System.Byte)192));
						dwPos = this.isInHoliday(dNextMonth);
						if (dwPos != 0)
						{
							// The fill is inset 3 pixels on the left and 2 at the bottom, and the
							// rectangle is put back before DrawText so the number is placed in the
							// full cell; the brush is deleted straight after the fill.
							hLocalBrush = this.CreateBrushFromHoliday(dwPos);
							rDrawRect.Bottom = rDrawRect.Bottom - 2;
							rDrawRect.Left = rDrawRect.Left + 3;
							VOWin32APILibrary.Functions.SetTextColor(this.hDC, XSharp.Core.Functions.RGB((System.Byte)255, (System.Byte)0, (System.Byte)0));
							vorightSLE.Functions.FillRect(this.hDC, ref rDrawRect, hLocalBrush);
							VOWin32APILibrary.Functions.SelectObject(this.hDC, hLocalFont);
							rDrawRect.Bottom = rDrawRect.Bottom + 2;
							rDrawRect.Left = rDrawRect.Left - 3;
							VOWin32APILibrary.Functions.DeleteObject( hLocalBrush);
						}
					}
					else
					{
						dwPos = this.isInHoliday(dNextMonth);
						if (dwPos != 0)
						{
							hLocalBrush = this.CreateBrushFromHoliday(dwPos);
							rDrawRect.Bottom = rDrawRect.Bottom - 2;
							rDrawRect.Left = rDrawRect.Left + 3;
							VOWin32APILibrary.Functions.SetTextColor(this.hDC, XSharp.Core.Functions.RGB((System.Byte)255, (System.Byte)0, (System.Byte)0));
							vorightSLE.Functions.FillRect(this.hDC, ref rDrawRect, hLocalBrush);
							VOWin32APILibrary.Functions.SelectObject(this.hDC, hLocalFont);
							rDrawRect.Bottom = rDrawRect.Bottom + 2;
							rDrawRect.Left = rDrawRect.Left - 3;
							VOWin32APILibrary.Functions.DeleteObject( hLocalBrush);
						}
						else
						{
							VOWin32APILibrary.Functions.SetTextColor(this.hDC, XSharp.Core.Functions.RGB((System.Byte)0, (System.Byte)0, (System.Byte)0));
							VOWin32APILibrary.Functions.SelectObject(this.hDC, VOWin32APILibrary.Functions.GetStockObject(12));
						}
					}
				}
				else
				{
					dwPos = this.isInHoliday(dNextMonth);
					if (dwPos != 0)
					{
						hLocalBrush = this.CreateBrushFromHoliday(dwPos);
						rDrawRect.Bottom = rDrawRect.Bottom - 2;
						rDrawRect.Left = rDrawRect.Left + 3;
						VOWin32APILibrary.Functions.SetTextColor(this.hDC, XSharp.Core.Functions.RGB((System.Byte)255, (System.Byte)0, (System.Byte)0));
						vorightSLE.Functions.FillRect(this.hDC, ref rDrawRect, hLocalBrush);
						VOWin32APILibrary.Functions.SelectObject(this.hDC, hLocalFont);
						rDrawRect.Bottom = rDrawRect.Bottom + 2;
						rDrawRect.Left = rDrawRect.Left - 3;
						VOWin32APILibrary.Functions.DeleteObject( hLocalBrush);
					}
					else
					{
						VOWin32APILibrary.Functions.SetTextColor(this.hDC, XSharp.Core.Functions.RGB((System.Byte)0, (System.Byte)0, (System.Byte)0));
						VOWin32APILibrary.Functions.SelectObject(this.hDC, VOWin32APILibrary.Functions.GetStockObject(12));
					}
				}
				// Str with width 2 right-aligns one-digit days, so " 5" and "15" both take two
				// characters and centre alike.
				vorightSLE.Functions.DrawText(this.hDC, new XSharp.__Psz(XSharp.Internal.CompilerServices.String2Psz(XSharp.RT.Functions.Str( (XSharp.__Usual) i, (XSharp.__Usual) 2, (XSharp.__Usual) 0), aList)), 2, ref rDrawRect, 17u);
				// After column 7 the next day starts in column 1 of the next row.
				if (liColumn == 7)
				{
					liColumn = 1;
					liPos++;
				}
				else
					liColumn++;
				dCopyCurr = dCopyCurr + 1;
			}
			// Restores the font, background mode and colors saved above and frees the bold font.
			VOWin32APILibrary.Functions.SelectObject(this.hDC, hPrevFont);
			VOWin32APILibrary.Functions.DeleteObject( hLocalFont);
			VOWin32APILibrary.Functions.SetBkMode(this.hDC, hPrevBkMode);
			VOWin32APILibrary.Functions.SetBkColor(this.hDC, lBkColor);
			VOWin32APILibrary.Functions.SetTextColor(this.hDC, lTextColor);
		}
		finally
		{
			XSharp.Internal.CompilerServices.String2PszRelease(aList);
		}
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void DrawOutLine([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		System.Int32 i, x;
		// Six horizontal lines separate the day-name row and six week rows, each a white line with
		// a grey one a pixel below; the second loop does the same for the six column borders. With
		// cells 21 high the lines sit at liTop + 21, 42, up to 126.
		for (i = 1; i <= 6; i++)
		{
			x = this.liTop + (i * (this.liHeight / 7));
			VOWin32APILibrary.Functions.SelectObject(this.hDC, VOWin32APILibrary.Functions.GetStockObject(6));
			vorightSLE.Functions.MoveTo(this.hDC, this.liLeft, x);
			VOWin32APILibrary.Functions.LineTo(this.hDC, this.liRight, x);
			x = x + 1;
			VOWin32APILibrary.Functions.SelectObject(this.hDC, this.hGreyPen);
			vorightSLE.Functions.MoveTo(this.hDC, this.liLeft, x);
			VOWin32APILibrary.Functions.LineTo(this.hDC, this.liRight, x);
		}
		for (i = 1; i <= 6; i++)
		{
			x = this.liLeft + (i * (this.liWidth / 7));
			VOWin32APILibrary.Functions.SelectObject(this.hDC, VOWin32APILibrary.Functions.GetStockObject(6));
			vorightSLE.Functions.MoveTo(this.hDC, x, this.liTop);
			VOWin32APILibrary.Functions.LineTo(this.hDC, x, this.liBottom);
			x = x + 1;
			VOWin32APILibrary.Functions.SelectObject(this.hDC, this.hGreyPen);
			vorightSLE.Functions.MoveTo(this.hDC, x, this.liTop);
			VOWin32APILibrary.Functions.LineTo(this.hDC, x, this.liBottom);
		}
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void EditMonth([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		System.Int32 i;
		void* hPtr = VOWin32APILibrary.Functions.CreatePopupMenu();
		vorightSLE.Internal.winPoint lPoint = default(vorightSLE.Internal.winPoint);
		for (i = 1; i <= 12; i++)
		{
			// Item IDs run from 3001 for January to 3012 for December, the range Dispatch handles
			// as WM_COMMAND.
			VOWin32APILibrary.Functions.AppendMenu( (void*) hPtr, 0x0u, unchecked((System.UInt32) (3001 + (i - 1))), this.aMonthsbyName[ i - 1]);
		}
		// The menu opens under the month name; MonthRect is in client coordinates and is converted
		// to screen coordinates first.
		lPoint.X = this.MonthRect.Left;
		lPoint.Y = this.MonthRect.Bottom;
		vorightSLE.Functions.ClientToScreen(this.Handle(), ref lPoint);
		// The chosen item reaches this control's window as WM_COMMAND, and the menu is destroyed
		// once tracking returns.
		VOWin32APILibrary.Functions.TrackPopupMenuEx( (void*) hPtr, 0u, lPoint.X, lPoint.Y, (void*) this.Handle(), (VO._winTPMPARAMS*) (void *) System.UIntPtr.Zero);
		VOWin32APILibrary.Functions.DestroyMenu( (void*) hPtr);
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void EditYear([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		System.Int32 x, y, nHeight, nWidth;
		// The editor covers the year text plus 18 pixels for the spinner's width; y flips
		// YearRect's top because control origins here count from the bottom edge, the same flip
		// the mouse handlers apply.
		nWidth = unchecked((System.Int32) (YearRect.Right - YearRect.Left + 18));
		nHeight = unchecked((System.Int32) (YearRect.Bottom - YearRect.Top));
		x = unchecked((System.Int32) YearRect.Left);
		y = (System.Int32) (XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(this.Size), "Height") - (XSharp.__Usual) YearRect.Top - (XSharp.__Usual) nHeight);
		this.oYearSle = new PECalendarSLE(this, -1, new VO.Point(x,y), new VO.Dimension(nWidth,nHeight), 0x40810000u);
		this.oYearSle.FocusSelect = (XSharp.__Usual) 0;
		this.oYearSle.ObeyFocus = true;
		this.oYearSle.ProcessEnterKey = true;
		x = (System.Int32) (XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(this.oYearSle.Origin), "x") + XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(this.oYearSle.Size), "Width"));
		// The spinner sits right of the editor, 20 by 20, at the same height.
		this.oYearVS = new VO.VerticalSpinner(this, -1, new VO.Point(x,y), new VO.Dimension(20,20), 38u);
		// Years are limited to those of the date range, or to 1752 through 2999 without one.
		if (!XSharp.RT.Functions.Empty((XSharp.__Usual)this.oDateRange))
			this.oYearVS.Range = new VO.Range(XSharp.RT.Functions.Year(this.oDateRange.Min), XSharp.RT.Functions.Year(this.DateRange.Max));
		else
			this.oYearVS.Range = new VO.Range(1752, 2999);
		this.oYearVS.Position = this.dwYear;
		// Making the editor the spinner's client ties them together; spinner steps arrive in
		// Dispatch as WM_NOTIFY.
		this.oYearVS.Client = this.oYearSle;
		this.oYearSle.CurrentText = XSharp.RT.Functions.Str( (XSharp.__Usual) XSharp.RT.Functions.Year(this.dCurrent), (XSharp.__Usual) 4, (XSharp.__Usual) 0);
		this.oYearSle.Show();
		this.oYearVS.Show();
		// Focus moves to the editor; when it returns to the calendar, WM_SETFOCUS in Dispatch
		// calls handleYearSLE to apply the typed year. Each call builds a new editor and spinner,
		// which handleYearSLE destroys.
		this.oYearSle.SetFocus();
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { "oEE" })]
	public override XSharp.__Usual Expose([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		System.Int32 ArgCount = args == null ? 0 : args.Length;
		XSharp.__Usual oEE = ArgCount >= 1 ? args[0] : XSharp.__Usual._NIL;
		VO._winPAINTSTRUCT ps;
		// BeginPaint fills hDC, which each helper below uses; the highlight is drawn last so it
		// covers the plain number DrawDays painted in that cell. The box spans the header strip
		// from the origin to liRight and one pixel above liTop.
		this.hDC = VOWin32APILibrary.Functions.BeginPaint(this.Handle(), &ps);
		this.Draw3DBox(this.y1, this.x1, this.liRight, this.liTop - 1);
		this.DrawOutLine(new XSharp.__Usual[] {});
		this.DrawDays(new XSharp.__Usual[] {});
		this.DrawArrows(new XSharp.__Usual[] {});
		this.HighlightDay(new XSharp.__Usual[] {});
		VOWin32APILibrary.Functions.EndPaint( (void*) this.Handle(), &ps);
		return XSharp.__Usual._NIL;
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void handleYearSLE([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		// The null check makes later focus messages do nothing once the editor is gone.
		if (this.oYearSle != null)
		{
			System.Int32 iOld = (System.Int32) XSharp.RT.Functions.Year(this.CurrentDate);
			System.Int32 iYearDelta;
			// The typed year minus the current year is the step for MoveYears, which drops years
			// outside the range without notice; either way the editor and spinner are removed.
			iYearDelta = (System.Int32) (XSharp.RT.Functions.Val( (System.String)this.oYearSle.CurrentText) - (XSharp.__Usual) iOld);
			this.MoveYears(iYearDelta);
			this.oYearSle.Hide();
			this.oYearVS.Hide();
			this.oYearSle.Destroy();
			this.oYearVS.Destroy();
			this.oYearSle = null;
		}
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void HighlightDay([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		List<IntPtr> aList = new List<System.IntPtr>();
		try
		{
			void* hBrush;
			System.Int32 lDOW, lWeek, liBarHeight, liBarWidth;
			XSharp.__Date dCopyCurr;
			System.UInt32 dwPos;
			vorightSLE.Internal.winRect rDrawRect = default(vorightSLE.Internal.winRect);
			// Needs hDC set by the caller. The day callback runs on every highlight, including
			// each full repaint.
			if (this.lDayCallback)
				XSharp.RT.Functions.__InternalSend(this.Owner, "onDayMove", new XSharp.__Usual[] { (XSharp.__Usual) this.dCurrent});
			lDOW = this.CurrentColumnNumber;
			lWeek = this.CurrentRowNumber;
			dCopyCurr = this.dCurrent;
			// Cell rectangle offset by 2 on the left and 1 at the top, then shrunk by 1 and 2
			// pixels with InflateRect. For column 3, row 2, cells 28 by 21, liLeft 0 and liTop 26,
			// the rectangle 58,69,85,90 becomes 59,71,84,88.
			liBarWidth = (System.Int32) XSharp.RT.Functions.Integer( (XSharp.__Usual) (this.liWidth / 7));
			liBarHeight = (System.Int32) XSharp.RT.Functions.Integer( (XSharp.__Usual) (this.liHeight / 7));
			rDrawRect.Left = this.liLeft + (lDOW-1) * liBarWidth + 2;
			rDrawRect.Top = this.liTop + lWeek * liBarHeight + 1;
			rDrawRect.Right = rDrawRect.Left + liBarWidth - 1;
			rDrawRect.Bottom = rDrawRect.Top + liBarHeight;
			vorightSLE.Functions.InflateRect(ref rDrawRect, -1, -2);
			// The fill uses system color 2, the active caption color, and the text color 9,
			// caption text, unless the day is a holiday, whose number stays red.
			hBrush = VOWin32APILibrary.Functions.CreateSolidBrush(VOWin32APILibrary.Functions.GetSysColor(2));
			vorightSLE.Functions.FillRect(this.hDC, ref rDrawRect, hBrush);
			VOWin32APILibrary.Functions.SelectObject(this.hDC, VOWin32APILibrary.Functions.GetStockObject(12));
			VOWin32APILibrary.Functions.SetBkMode(this.hDC, 1);
			dwPos = this.isInHoliday(dCopyCurr);
			if (dwPos != 0)
				VOWin32APILibrary.Functions.SetTextColor(this.hDC, XSharp.Core.Functions.RGB((System.Byte)255, (System.Byte)0, (System.Byte)0));
			else
				VOWin32APILibrary.Functions.SetTextColor(this.hDC, VOWin32APILibrary.Functions.GetSysColor(9));
			// The text rectangle is the full cell as in DrawDays, so the number lands exactly
			// where it was drawn before.
			rDrawRect.Left = this.liLeft + (lDOW-1) * liBarWidth;
			rDrawRect.Top = this.liTop + lWeek * liBarHeight + 2;
			rDrawRect.Right = rDrawRect.Left + liBarWidth;
			rDrawRect.Bottom = rDrawRect.Top + liBarHeight;
			vorightSLE.Functions.DrawText(this.hDC, new XSharp.__Psz(XSharp.Internal.CompilerServices.String2Psz(XSharp.RT.Functions.Str( (XSharp.__Usual) XSharp.RT.Functions.Day(this.dCurrent), (XSharp.__Usual) 2, (XSharp.__Usual) 0), aList)), 2, ref rDrawRect, 17u);
			VOWin32APILibrary.Functions.DeleteObject( hBrush);
		}
		finally
		{
			XSharp.Internal.CompilerServices.String2PszRelease(aList);
		}
	}
	public virtual System.UInt32 isInHoliday(XSharp.__Date dThis)
	{
		// AScan returns the 1-based position of the first entry whose first element equals the
		// date, or 0 when none matches or the array is empty; callers subtract 1 to index the
		// entry.
		System.UInt32 RetVal = XSharp.RT.Functions.Empty(this.aHolidays) ? 0u : XSharp.RT.Functions.AScan(this.aHolidays, new CodeBlock(new Func<XSharp.__Usual, XSharp.__Usual>( elm => (XSharp.__Usual) XSharp.__Usual.__InexactEquals(((XSharp.IIndexer)elm)[0], (XSharp.__Usual) dThis))," {|elm| elm[1] = dThis}"));
		return RetVal;
	}
	public virtual System.Boolean isMouseInCalendar(VO.MouseEvent oMouseEvent, ref System.Int32 nrow, ref System.Int32 ncol)
	{
		System.Boolean lRet = false;
		{
			try
			{
				try
				{
					XSharp.Internal.CompilerServices.EnterBeginSequence();
					lRet = false;
					System.Int32 x, y;
					x = (System.Int32) oMouseEvent.Position.X;
					// Mouse y is flipped against the control height so it counts from the top, as
					// the drawing code does.
					y = (System.Int32) (XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(this.Size), "Height") - (XSharp.__Usual) oMouseEvent.Position.Y);
					// Row and column come from integer division by the cell size: with liHead 26
					// and cells 21 high, y 50 gives row 24 / 21 = 1, and 50 > 47 passes the check,
					// which keeps only points below the day-name row. A control too small to give
					// one-pixel cells divides by zero, and the empty catch leaves the result
					// false.
					nrow = unchecked((System.Int32) ((y - this.liHead) / (this.liHeight / 7)));
					ncol = unchecked((System.Int32) (x / (this.liWidth / 7) + 1) );
					// within the control?
					if (y > this.liHead + this.liHeight / 7 && (nrow > 0 && ncol > 0))
						lRet = true;
				}
				finally
				{
					XSharp.Internal.CompilerServices.ExitBeginSequence();
				}
			}
			catch (System.Exception)
			{
			}
		}
		return lRet;
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { "oE" })]
	public override XSharp.__Usual KeyDown([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		System.Int32 ArgCount = args == null ? 0 : args.Length;
		XSharp.__Usual oE = ArgCount >= 1 ? args[0] : XSharp.__Usual._NIL;
		// Virtual-key codes: 39 and 37 are Right and Left (one day), 38 and 40 Up and Down (one
		// week), 33 and 34 Page Up and Page Down (one month), 36 Home and 35 End (first and last
		// of the month). Other keys do nothing.
		switch (unchecked((System.Int32) (System.UInt32) XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oE), "wParam")))
		{
			case 39:
			{this.MoveDays(1);
				break;
			}
			case 37:
			{this.MoveDays(-1);
				break;
			}
			case 38:
			{this.MoveDays(-7);
				break;
			}
			case 40:
			{this.MoveDays(7);
				break;
			}
			case 33:
			{this.MoveMonths(-1);
				break;
			}
			case 34:
			{this.MoveMonths(1);
				break;
			}
			case 36:
			{this.MoveFirstOfMonth(new XSharp.__Usual[] {});
				break;
			}
			case 35:
			{this.MoveLastOfMonth(new XSharp.__Usual[] {});
				break;
			}
			default:
			{break;
			}
		}
		return XSharp.__Usual._NIL;
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { "oME" })]
	public override XSharp.__Usual MouseButtonDoubleClick([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		System.Int32 ArgCount = args == null ? 0 : args.Length;
		XSharp.__Usual oME = ArgCount >= 1 ? args[0] : XSharp.__Usual._NIL;
		System.Int32 nrow = default(System.Int32), ncol = default(System.Int32);
		XSharp.__Date dCheck, dPrevCurr;
		try
		{
			try
			{
				XSharp.Internal.CompilerServices.EnterBeginSequence();
				dPrevCurr = this.dCurrent;
				if (this.isMouseInCalendar((VO.MouseEvent) XSharp.__Usual.ToObject(oME), ref nrow, ref ncol))
				{
					// Only days inside the shown month and the range count; the thrown
					// WrappedException just ends the sequence, and the empty catch swallows it
					// along with any other exception.
					dCheck = this.CastRowCol2Date(nrow, ncol);
					if (!XSharp.RT.Functions.Empty((XSharp.__Usual)this.oDateRange))
					{
						if (dCheck < this.oDateRange.Min || dCheck > this.oDateRange.Max)
							throw new XSharp.Internal.WrappedException(false);
					}
					if (dCheck <= vorightSLE.Functions.LastDayofMonth(dPrevCurr) && dCheck >= vorightSLE.Functions.FirstDayofMonth(dPrevCurr))
					{
						// Stores CurrentDate rather than dCheck; the button-up of the first click
						// has normally moved the selection to the clicked day already. WM_CLOSE is
						// then posted to the owner.
						XSharp.RT.Functions.IVarPut(XSharp.__Usual.ToObject(this.Owner), "dSelected", (XSharp.__Usual) this.CurrentDate);
						this.EventReturnValue = 1;
						VOWin32APILibrary.Functions.PostMessage( (void*) XSharp.RT.Functions.__InternalSend(this.Owner, "Handle", new XSharp.__Usual[] {}), 0x0010u, 0u, 0);
					}
				}
			}
			finally
			{
				XSharp.Internal.CompilerServices.ExitBeginSequence();
			}
		}
		catch (System.Exception)
		{
		}
		return XSharp.__Usual._NIL;
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { "oMouseEvent" })]
	public override XSharp.__Usual MouseButtonDown([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		System.Int32 ArgCount = args == null ? 0 : args.Length;
		XSharp.__Usual oMouseEvent = ArgCount >= 1 ? args[0] : XSharp.__Usual._NIL;
		System.Int32 nrow = default(System.Int32), ncol = default(System.Int32);
		XSharp.__Date dCheck;
		try
		{
			try
			{
				XSharp.Internal.CompilerServices.EnterBeginSequence();
				if (this.isMouseInCalendar((VO.MouseEvent) XSharp.__Usual.ToObject(oMouseEvent), ref nrow, ref ncol))
				{
					dCheck = this.CastRowCol2Date(nrow, ncol);
					// Only right clicks on holiday cells reach the owner; the date sent is
					// dMouseDate, the last date MouseMove resolved, while dCheck only decides
					// whether the click hit a holiday.
					if ((System.Boolean) XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oMouseEvent), "IsRightButton"))
					{
						System.UInt32 dwPos;
						dwPos = this.isInHoliday(dCheck);
						if (dwPos != 0)
						{
							if (this.lHolidayRightclick)
								XSharp.RT.Functions.__InternalSend(this.Owner, "onHolidayDateRightClick", new XSharp.__Usual[] { (XSharp.__Usual) this.dMouseDate});
						}
					}
				}
			}
			finally
			{
				XSharp.Internal.CompilerServices.ExitBeginSequence();
			}
		}
		catch (System.Exception)
		{
		}
		return XSharp.__Usual._NIL;
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { "oME" })]
	public override XSharp.__Usual MouseButtonUp([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		System.Int32 ArgCount = args == null ? 0 : args.Length;
		XSharp.__Usual oME = ArgCount >= 1 ? args[0] : XSharp.__Usual._NIL;
		System.Int32 nRow = default(System.Int32), nCol = default(System.Int32);
		System.Int32 yPos, xPos;
		vorightSLE.Internal.winRect tPos;
		vorightSLE.Internal.winRect tPos2;
		XSharp.__Date dPrevCurr, dCheck;
		try
		{
			try
			{
				XSharp.Internal.CompilerServices.EnterBeginSequence();
				// Taking focus first also ends an open year edit, because the calendar's
				// WM_SETFOCUS commits it in Dispatch.
				VOWin32APILibrary.Functions.SetFocus(this.Handle());
				xPos = (System.Int32) XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oME), "Position")), "x");
				yPos = (System.Int32) (XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(this.Size), "Height") - XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(XSharp.RT.Functions.IVarGet(XSharp.__Usual.ToObject(oME), "Position")), "y"));
				dPrevCurr = this.dCurrent;
				// Same row and column arithmetic as isMouseInCalendar, but the header is tested
				// before the grid.
				nRow = unchecked((System.Int32) ((yPos - this.liHead) / (this.liHeight / 7)));
				nCol = unchecked((System.Int32) (xPos / (this.liWidth / 7) + 1));
				tPos = this.MonthRect;
				tPos2 = this.YearRect;
				// In the header, the outer 20 pixels on each side step one month, the month text
				// opens the month menu and the year text the year editor; other header points do
				// nothing.
				if (yPos <= this.liHead)
				{
					if (xPos < 20)                // left
						this.MoveMonths(-1);
					else if (xPos > this.liRight - 20)         // right
						this.MoveMonths(1);
					else if (vorightSLE.Functions.PointInSide(ref tPos, xPos, yPos))
						this.EditMonth(new XSharp.__Usual[] {});
					else if (vorightSLE.Functions.PointInSide(ref tPos2, xPos, yPos))
						this.EditYear(new XSharp.__Usual[] {});
				}
				else if (nRow > 0 && nCol > 0)
				{
					// Row 0 is the day-name row and is skipped. A day outside the range ends the
					// handler, and blank cells mapping to other months are ignored, so a click
					// selects only days of the shown month.
					dCheck = this.CastRowCol2Date(nRow, nCol);
					if (!XSharp.RT.Functions.Empty((XSharp.__Usual)this.oDateRange))
					{
						if (dCheck < this.oDateRange.Min || dCheck > this.oDateRange.Max)
							throw new XSharp.Internal.WrappedException(false);
					}
					if (dCheck <= vorightSLE.Functions.LastDayofMonth(dPrevCurr) && dCheck >= vorightSLE.Functions.FirstDayofMonth(dPrevCurr))
					{
						// Same two-cell redraw as the CurrentDate setter, with UnHighlightDay
						// before dCurrent changes.
						this.hDC = VOWin32APILibrary.Functions.GetDC( (void*) this.Handle());
						this.UnHighlightDay(new XSharp.__Usual[] {});
						this.dCurrent = dCheck;
						this.HighlightDay(new XSharp.__Usual[] {});
						VOWin32APILibrary.Functions.ReleaseDC( (void*) this.Handle(), (void*) this.hDC);
					}
				}
			}
			finally
			{
				XSharp.Internal.CompilerServices.ExitBeginSequence();
			}
		}
		catch (System.Exception)
		{
		}
		return XSharp.__Usual._NIL;
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { "oMouseEvent" })]
	public override XSharp.__Usual MouseMove([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		System.Int32 ArgCount = args == null ? 0 : args.Length;
		XSharp.__Usual oMouseEvent = ArgCount >= 1 ? args[0] : XSharp.__Usual._NIL;
		System.Int32 nrow = default(System.Int32), ncol = default(System.Int32);
		XSharp.__Date dCheck;
		System.UInt32 dwPos;
		// Without holidays there is no tooltip work at all.
		if (XSharp.RT.Functions.ALen(this.aHolidays) == 0)
			return XSharp.__Usual._NIL;
		if (this.isMouseInCalendar((VO.MouseEvent) XSharp.__Usual.ToObject(oMouseEvent), ref nrow, ref ncol))
		{
			dCheck = this.CastRowCol2Date(nrow, ncol);
			// The lookup runs only when the pointer reaches a different date; the tooltip becomes
			// the entry's second element, or empty off holidays.
			if (this.dMouseDate != dCheck)               // please calculate
			{
				dwPos = this.isInHoliday(dCheck);
				if (dwPos != 0)
				{
					this.ToolTipText = this.aHolidays[ unchecked((System.Int32) dwPos) - 1, 1];
				}
				else
				{
					this.ToolTipText = (XSharp.__Usual) "";
				}
				this.dMouseDate = dCheck;
			}
		}
		return XSharp.__Usual._NIL;
	}
	public virtual void MoveDays(System.Int32 n)
	{
		{
			try
			{
				try
				{
					XSharp.Internal.CompilerServices.EnterBeginSequence();
					XSharp.__Date dNew;
					// A step outside the range is dropped without notice; the WrappedException
					// only ends the sequence and the empty catch absorbs it. Moving 7 days from
					// the 28th of a 30-day month leaves the month and takes the repaint branch.
					dNew = this.dCurrent + n;
					if (!XSharp.RT.Functions.Empty((XSharp.__Usual)this.oDateRange))
					{
						if (dNew < this.oDateRange.Min || dNew > this.oDateRange.Max)
							throw new XSharp.Internal.WrappedException(false);
					}
					// change month and repaint screen
					if (dNew > vorightSLE.Functions.LastDayofMonth(this.dCurrent) || dNew < vorightSLE.Functions.FirstDayofMonth(this.dCurrent))
					{
						this.dCurrent = dNew;
						this.dwYear = XSharp.RT.Functions.Year(dNew);
						this.dwMonth = XSharp.RT.Functions.Month(dNew);
						VOWin32APILibrary.Functions.InvalidateRect( (void*) this.Handle(), (VO._winRECT*) (void *) System.IntPtr.Zero, true);
					}
					else
					{
						// Inside the month only the two cells are redrawn; UnHighlightDay must run
						// before dCurrent changes.
						this.hDC = VOWin32APILibrary.Functions.GetDC( (void*) this.Handle());
						this.UnHighlightDay();
						this.dCurrent = dNew;
						this.HighlightDay();
						VOWin32APILibrary.Functions.ReleaseDC( (void*) this.Handle(), (void*) this.hDC);
					}
				}
				finally
				{
					XSharp.Internal.CompilerServices.ExitBeginSequence();
				}
			}
			catch (System.Exception)
			{
			}
		}
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void MoveFirstOfMonth([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		{
			try
			{
				try
				{
					XSharp.Internal.CompilerServices.EnterBeginSequence();
					XSharp.__Date dNew;
					dNew = vorightSLE.Functions.FirstDayofMonth(this.dCurrent);
					if (!XSharp.RT.Functions.Empty((XSharp.__Usual)this.oDateRange))
					{
						// When the 1st lies outside the range, the range's Min is taken instead;
						// the redraw is still only the two-cell kind, with no invalidate.
						if (dNew < this.oDateRange.Min || dNew > this.oDateRange.Max)
							dNew = this.oDateRange.Min;
					}
					this.hDC = VOWin32APILibrary.Functions.GetDC( (void*) this.Handle());
					this.UnHighlightDay();
					this.dCurrent = dNew;
					this.HighlightDay();
					VOWin32APILibrary.Functions.ReleaseDC( (void*) this.Handle(), (void*) this.hDC);
				}
				finally
				{
					XSharp.Internal.CompilerServices.ExitBeginSequence();
				}
			}
			catch (System.Exception)
			{
			}
		}
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void MoveLastOfMonth([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		{
			try
			{
				try
				{
					XSharp.Internal.CompilerServices.EnterBeginSequence();
					XSharp.__Date dNew;
					dNew = vorightSLE.Functions.LastDayofMonth(this.dCurrent);
					if (!XSharp.RT.Functions.Empty((XSharp.__Usual)this.oDateRange))
					{
						// When the last day lies outside the range, the range's Max is taken
						// instead, again with only a two-cell redraw.
						if (dNew < this.oDateRange.Min || dNew > this.oDateRange.Max)
							dNew = this.oDateRange.Max;
					}
					this.hDC = VOWin32APILibrary.Functions.GetDC( (void*) this.Handle());
					this.UnHighlightDay();
					this.dCurrent = dNew;
					this.HighlightDay();
					VOWin32APILibrary.Functions.ReleaseDC( (void*) this.Handle(), (void*) this.hDC);
				}
				finally
				{
					XSharp.Internal.CompilerServices.ExitBeginSequence();
				}
			}
			catch (System.Exception)
			{
			}
		}
	}
	public virtual void MoveMonths(System.Int32 n)
	{
		{
			try
			{
				try
				{
					XSharp.Internal.CompilerServices.EnterBeginSequence();
					XSharp.__Date dNew;
					// Crossing the year boundary lands on December of the previous year or January
					// of the next, which matches one-month steps from KeyDown and the header
					// arrows.
					if (unchecked((System.Int32) XSharp.RT.Functions.Month(this.dCurrent) + n) < 1)
					{
						// ConDate is treated as yielding NullDate for a day the month lacks;
						// December and January have 31 days, so these fallbacks use the 31st.
						dNew = XSharp.RT.Functions.ConDate(unchecked(XSharp.RT.Functions.Year(this.dCurrent) - 1), 12u, XSharp.RT.Functions.Day(this.dCurrent));
						if (dNew == XSharp.__Date.NullDate())
							dNew = XSharp.RT.Functions.ConDate(unchecked(XSharp.RT.Functions.Year(this.dCurrent) - 1), 12u, 31u);
					}
					else if (unchecked((System.Int32) XSharp.RT.Functions.Month(this.dCurrent) + n) > 12)
					{
						dNew = XSharp.RT.Functions.ConDate(unchecked(XSharp.RT.Functions.Year(this.dCurrent) + 1), 1u, XSharp.RT.Functions.Day(this.dCurrent));
						if (dNew == XSharp.__Date.NullDate())
							dNew = XSharp.RT.Functions.ConDate(unchecked(XSharp.RT.Functions.Year(this.dCurrent) + 1), 1u, 31u);
					}
					else
					{
						dNew = XSharp.RT.Functions.ConDate(XSharp.RT.Functions.Year(this.dCurrent), unchecked((System.UInt32)((System.Int32) XSharp.RT.Functions.Month(this.dCurrent) + n)), XSharp.RT.Functions.Day(this.dCurrent));
						// A day missing from the target month falls back to the day before the 1st
						// of the following month: from January 31 with n = 1, February 31 is
						// invalid, so March 1 minus one day gives the last day of February.
						if (dNew == XSharp.__Date.NullDate())
							dNew = XSharp.RT.Functions.ConDate(XSharp.RT.Functions.Year(this.dCurrent), unchecked((System.UInt32)((System.Int32) XSharp.RT.Functions.Month(this.dCurrent) + n + 1)), 1u) - 1;
					}
					if (!XSharp.RT.Functions.Empty((XSharp.__Usual)this.oDateRange))
					{
						if (dNew < this.oDateRange.Min || dNew > this.oDateRange.Max)
							throw new XSharp.Internal.WrappedException(false);
					}
					// Every accepted month change repaints fully, since the grid layout depends on
					// the month.
					this.dCurrent = dNew;
					this.dwYear = XSharp.RT.Functions.Year(dNew);
					this.dwMonth = XSharp.RT.Functions.Month(dNew);
					VOWin32APILibrary.Functions.InvalidateRect( (void*) this.Handle(), (VO._winRECT*) (void *) System.IntPtr.Zero, true);
				}
				finally
				{
					XSharp.Internal.CompilerServices.ExitBeginSequence();
				}
			}
			catch (System.Exception)
			{
			}
		}
	}
	public virtual void MoveYears(System.Int32 n)
	{
		{
			try
			{
				try
				{
					XSharp.Internal.CompilerServices.EnterBeginSequence();
					XSharp.__Date dNew;
					System.Boolean lLeapDay;
					System.Int32 iCurrentYear, iCurrentMonth, iCurrentDay;
					iCurrentYear = (System.Int32) XSharp.RT.Functions.Year(this.dCurrent);
					iCurrentMonth = (System.Int32) XSharp.RT.Functions.Month(this.dCurrent);
					iCurrentDay = (System.Int32) XSharp.RT.Functions.Day(this.dCurrent);
					// Month and day are kept, except that February 29 becomes February 28 when the
					// target year is not a leap year; years outside the range are dropped without
					// notice.
					if (iCurrentMonth == 2 && iCurrentDay == 29)
						lLeapDay = true;
					else
						lLeapDay = false;
					if (vorightSLE.Functions.IsLeapYear( (XSharp.__Usual)(iCurrentYear + n)))
					{
						dNew = XSharp.RT.Functions.ConDate(unchecked((System.UInt32)(iCurrentYear + n)), XSharp.RT.Functions.Month(this.dCurrent), XSharp.RT.Functions.Day(this.dCurrent));
					}
					else
					{
						if (!lLeapDay)
						{
							dNew = XSharp.RT.Functions.ConDate(unchecked((System.UInt32)(iCurrentYear + n)), XSharp.RT.Functions.Month(this.dCurrent), XSharp.RT.Functions.Day(this.dCurrent));
						}
						else
						{
							dNew = XSharp.RT.Functions.ConDate(unchecked((System.UInt32)(iCurrentYear + n)), XSharp.RT.Functions.Month(this.dCurrent), 28u);
						}
					}
					if (!XSharp.RT.Functions.Empty((XSharp.__Usual)this.oDateRange))
					{
						if (dNew < this.oDateRange.Min || dNew > this.oDateRange.Max)
							throw new XSharp.Internal.WrappedException(false);
					}
					this.dCurrent = dNew;
					// dwMonth is left alone because the month does not change.
					this.dwYear = XSharp.RT.Functions.Year(dNew);
					VOWin32APILibrary.Functions.InvalidateRect( (void*) this.Handle(), (VO._winRECT*) (void *) System.IntPtr.Zero, true);
				}
				finally
				{
					XSharp.Internal.CompilerServices.ExitBeginSequence();
				}
			}
			catch (System.Exception)
			{
			}
		}
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public override XSharp.__Usual Show([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		return base.Show();
	}
	[XSharp.Internal.ClipperCallingConvention(new string[] { })]
	public virtual void UnHighlightDay([System.Runtime.CompilerServices.CompilerGenerated] params XSharp.__Usual[] args)
	{
		List<IntPtr> aList = new List<System.IntPtr>();
		try
		{
			void* hOldBrush, hFont, hOldFont;
			System.Int32 lDOW, lWeek;
			XSharp.__Date dSource;
			System.Int16 nHeight;
			System.UInt32 dwPos;
			vorightSLE.Internal.winRect rDrawRect = default(vorightSLE.Internal.winRect);
			// Repaints the current cell in its normal look, so callers run it before dCurrent
			// moves and with hDC set: holiday cells get their holiday brush and red text, others
			// the button-face color and black text.
			lDOW = this.CurrentColumnNumber;
			lWeek = this.CurrentRowNumber;
			dSource = this.dCurrent;
			nHeight = (System.Int16) (-(System.Int16) (VOWin32APILibrary.Functions.GetDeviceCaps(this.hDC, 90) * 10 / 72));
			hFont = VOWin32APILibrary.Functions.CreateFont( (System.Int32) nHeight, 0, 0, 0, 700, 0u, 0u, 0u, 0u, 0u, 0u, 0u, 0u, new XSharp.__Psz(XSharp.Internal.CompilerServices.String2Psz("Times New Roman", aList)));
			// The fill covers the cell from 1 pixel past its left and top border to its right and
			// bottom edge, a larger area than the highlight, so every trace of the highlight is
			// painted over.
			rDrawRect.Left = this.liLeft + (lDOW-1) * (this.liWidth / 7) + 1;
			rDrawRect.Top = this.liTop + lWeek * (this.liHeight / 7) + 1;
			rDrawRect.Right = rDrawRect.Left + this.liWidth / 7 - 1;
			rDrawRect.Bottom = rDrawRect.Top + this.liHeight / 7 - 1;
			dwPos = this.isInHoliday(dSource);
			if (dwPos != 0)
			{
				hOldBrush = this.CreateBrushFromHoliday(dwPos);
				VOWin32APILibrary.Functions.SetTextColor(this.hDC, XSharp.Core.Functions.RGB((System.Byte)255, (System.Byte)0, (System.Byte)0));
				hOldFont = VOWin32APILibrary.Functions.SelectObject(this.hDC, hFont);
			}
			else
			{
				hOldBrush = VOWin32APILibrary.Functions.CreateSolidBrush(VOWin32APILibrary.Functions.GetSysColor(15));
				VOWin32APILibrary.Functions.SetTextColor(this.hDC, XSharp.Core.Functions.RGB((System.Byte)0, (System.Byte)0, (System.Byte)0));
				hOldFont = VOWin32APILibrary.Functions.SelectObject(this.hDC, VOWin32APILibrary.Functions.GetStockObject(12));
			}
			vorightSLE.Functions.FillRect(this.hDC, ref rDrawRect, hOldBrush);
			// The stock font is selected before the number is drawn, and the font saved from the
			// earlier selection is put back afterwards.
			VOWin32APILibrary.Functions.SelectObject(this.hDC, VOWin32APILibrary.Functions.GetStockObject(12));
			VOWin32APILibrary.Functions.SetBkMode(this.hDC, 1);
			rDrawRect.Left = this.liLeft + (lDOW - 1) * (this.liWidth / 7);
			rDrawRect.Top = this.liTop + lWeek * (this.liHeight / 7) + 2;
			rDrawRect.Right = rDrawRect.Left + this.liWidth / 7;
			rDrawRect.Bottom = rDrawRect.Top + this.liHeight / 7;
			vorightSLE.Functions.DrawText(this.hDC, new XSharp.__Psz(XSharp.Internal.CompilerServices.String2Psz(XSharp.RT.Functions.Str( (XSharp.__Usual) XSharp.RT.Functions.Day(this.dCurrent), (XSharp.__Usual) 2, (XSharp.__Usual) 0), aList)), 2, ref rDrawRect, 17u);
			VOWin32APILibrary.Functions.SelectObject(this.hDC, hOldFont);
			VOWin32APILibrary.Functions.DeleteObject( hOldBrush);
			VOWin32APILibrary.Functions.DeleteObject( hFont);
			// The fill starts on the grey halves of the grid lines, which sit one pixel past each
			// cell border, so the outline is redrawn afterwards.
			this.DrawOutLine(new XSharp.__Usual[] {});
		}
		finally
		{
			XSharp.Internal.CompilerServices.String2PszRelease(aList);
		}
	}
}
