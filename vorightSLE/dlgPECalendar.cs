/*
 * Calendar popup for a date edit passed in as uExtra. PostInit reads the date, position, first
 * weekday, date range and holidays from that edit and places the dialog beside it. It also sets a
 * callback flag for each handler the owner implements. When the calendar fires a day or month
 * move, the call is forwarded to the owner. If the owner returns an array, it replaces the
 * calendar's holiday list. Right-clicks on a holiday are forwarded together with this dialog.
 */
using XSharp;
using VO;
using static XSharp.RT.Functions;
using Xs = global::XSharp;

public class dlgPECalendar : _dlgPECalendar
{
	private const uint ARRAY = 5;

	/// <summary>
	/// The three flags start false and are set only in PostInit, so events are forwarded only after
	/// it has run.
	/// </summary>
	protected bool lDayCallback;
	protected bool lHolidayRightclick;
	protected bool lMonthCallback;

	public __Date dSelected;
	public object oDateSLE;

	public dlgPECalendar(object oOwner, __Usual uExtra) : base(oOwner, uExtra)
	{
	}

	public virtual PECalendar Calendar
	{
		get { return oDCCalendar; }
	}

	public virtual void onDayMove(__Date dNewDate)
	{
		if (lDayCallback)
		{
			__Usual aHoliday = XSharp.RT.Functions.Send(Owner, "onDayMove", dNewDate);
			// Only an array result replaces the holidays. Any other return value leaves them as
			// they are.
			if (UsualType(aHoliday) == ARRAY)
			{
				oDCCalendar.Holiday = (__Array)aHoliday;
			}
		}
	}

	public virtual void onHolidayDateRightClick(__Date dMouseDate)
	{
		if (lHolidayRightclick)
		{
			XSharp.RT.Functions.Send(Owner, "onHolidayDateRightClick", new __Usual(this), dMouseDate);
		}
	}

	public virtual void onMonthYearMove(__Date dNewDate)
	{
		if (lMonthCallback)
		{
			__Usual aHoliday = XSharp.RT.Functions.Send(Owner, "onMonthYearMove", dNewDate);
			if (UsualType(aHoliday) == ARRAY)
			{
				oDCCalendar.Holiday = (__Array)aHoliday;
			}
		}
	}

	public override __Usual PostInit(params __Usual[] args)
	{
		// The edit arrives as the second argument.
		__Usual uExtra = (args != null && args.Length >= 2) ? args[1] : __Usual._NIL;

		Point aPoint;
		Dimension aSize;
		bool lAlignleft;
		__Date dToday;

		this.oDateSLE = __Usual.ToObject(uExtra);

		// Text that CToD cannot turn into a date gives the null date, and the calendar falls back
		// to today.
		dToday = CToD((string)IVarGet(this.oDateSLE, "textvalue"));
		if (dToday == __Date.NullDate())
		{
			dToday = Today();
		}

		aPoint = (Point)__Usual.ToObject(IVarGet(this.oDateSLE, "Origin"));
		aSize = (Dimension)__Usual.ToObject(IVarGet(this.oDateSLE, "Size"));
		lAlignleft = (bool)IVarGet(this.oDateSLE, "lAlignCalendarLeft");
		// Right alignment moves X by the edit's width, e.g. X 100 and width 80 give 180.
		if (!lAlignleft)
		{
			aPoint.X = aPoint.X + aSize.Width;
		}

		// Y = OwnerH − DlgH − (OwnerH − P.Y), which simplifies to P.Y − DlgH. For example, owner
		// 400, dialog 150 and P.Y 300 give 400 − 150 − 100 = 150.
		this.Origin = new __Usual(new Point(aPoint.X,
			IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(this.Owner), "Size")), "Height")
			- IVarGet(__Usual.ToObject(this.Size), "Height")
			- (IVarGet(__Usual.ToObject(IVarGet(__Usual.ToObject(this.Owner), "Size")), "Height") - aPoint.Y)));

		oDCCalendar.CurrentDate = dToday;
		oDCCalendar.FirstDayoftheweek = (uint)IVarGet(this.oDateSLE, "FirstDayoftheWeek");

		// IsAccess lets edits without a DateRange property skip this step. An empty range is
		// ignored.
		if (IsAccess(this.oDateSLE, "DateRange") && !Empty(IVarGet(this.oDateSLE, "DateRange")))
		{
			oDCCalendar.DateRange = (wmDateRange)__Usual.ToObject(IVarGet(this.oDateSLE, "DateRange"));
		}

		if (IsAccess(this.oDateSLE, "Holiday") && !Empty(IVarGet(this.oDateSLE, "Holiday")))
		{
			oDCCalendar.Holiday = (__Array)IVarGet(this.oDateSLE, "Holiday");
		}

		// Each callback is enabled only if the owner actually has the matching method.
		if (IsMethod(__Usual.ToObject(this.Owner), "onMonthYearMove"))
		{
			lMonthCallback = true;
		}
		if (IsMethod(__Usual.ToObject(this.Owner), "onHolidayDateRightClick"))
		{
			lHolidayRightclick = true;
		}
		if (IsMethod(__Usual.ToObject(this.Owner), "onDayMove"))
		{
			lDayCallback = true;
		}
		return __Usual._NIL;
	}
}
