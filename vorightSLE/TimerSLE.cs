/*
 * An edit field that shows the time of day or a stopwatch, driven by a window timer with id 1.
 * Start creates the timer and records Seconds(), and each WM_TIMER that reaches Dispatch calls
 * sleTimer, which writes the value picked by Style. Stop kills the timer and banks the elapsed
 * seconds in nPrevCount, so a later Start resumes the count. Reset also zeroes it.
 */
using System;
using XSharp;
using XSharp.Internal;
using static XSharp.Core.Functions;
using static XSharp.RT.Functions;
using static VOWin32APILibrary.Functions;

public class TimerSLE : rightSLE
{
	public TimerSLE(object oOwner, object xID, object oPoint, object oDimension, object kStyle = null) : base(oOwner, xID, oPoint, oDimension, kStyle)
	{
	}

	protected uint nTimerHandle;
	protected int nPrevCount;
	protected __Float nStartSeconds;
	protected __Float nSeconds;
	protected int nStyle;
	protected int nTimeOut;

	public virtual int Interval
	{
		set
		{
			nTimeOut = value;
		}
	}

	public virtual __Usual Style
	{
		set
		{
			nStyle = (int)value;
		}
	}

	[ClipperCallingConvention(new string[] { "oCE" })]
	public override unsafe __Usual Destroy(params __Usual[] args)
	{
		__Usual oCE = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;
		if (nTimerHandle != 0)
		{
			KillTimer(this.Handle(), 1);
		}
		return base.Destroy(oCE);
	}

	[ClipperCallingConvention(new string[] { "oE" })]
	public override __Usual Dispatch(params __Usual[] args)
	{
		__Usual oE = args != null && args.Length >= 1 ? args[0] : __Usual._NIL;

		if (IVarGet(__Usual.ToObject(oE), "Message") == WM_TIMER)
		{
			this.sleTimer();
		}
		return base.Dispatch(oE);
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void Reset(params __Usual[] args)
	{
		this.Stop();
		nStartSeconds = 0;
		nPrevCount = 0;
		this.Value = 0;
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual void sleTimer(params __Usual[] args)
	{
		// SLE Füllen
		// wenn Style 0 dann gehöart
		// wenn Style 1 dann Sekunden zlähen
		if (nStyle == 0)
		{
			this.Value = Time();
		}
		else if (nStyle == 1)
		{
			// Style 1 shows whole seconds from earlier runs plus this one. For example, 30 seconds
			// banked by Stop and a tick 10 seconds after Start show 40.
			this.Value = checked(nPrevCount + (int)(double)((__Float)Seconds() - nStartSeconds));
		}
		else if (nStyle == 2)
		{
			// Style 2 divides the same seconds by 60 as integers, so 130 seconds shows 2.
			this.Value = checked(nPrevCount + (int)(double)((__Float)Seconds() - nStartSeconds)) / 60;
		}
		else if (nStyle == 3)
		{
			// Style 3 gives minutes to two decimals, for example (30 + 10) / 60 rounds to 0.67.
			this.Value = Round((__Usual)(((__Float)(nPrevCount + Seconds()) - nStartSeconds) / (__Float)60), 2);
		}
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual unsafe void Start(params __Usual[] args)
	{
		if (nTimerHandle == 0) // Timer ist nicht gestartet
		{
			// nTimeOut is read only here, so Interval must be set first. A nonzero handle makes
			// repeated Starts do nothing.
			nTimerHandle = SetTimer(this.Handle(), 1, checked((uint)nTimeOut), (void*)IntPtr.Zero);
			nStartSeconds = Seconds();
			this.Timer();
		}
	}

	[ClipperCallingConvention(new string[] { })]
	public virtual unsafe void Stop(params __Usual[] args)
	{
		if (nTimerHandle != 0)
		{
			KillTimer(this.Handle(), 1);
			// Stoppen des Timers
			nTimerHandle = 0;
			nPrevCount = checked(nPrevCount + (int)(double)((__Float)Seconds() - nStartSeconds));
		}
	}
}
