// Stand-in for the X# runtime's types (XSharp.Core / XSharp.RT): __Usual, __Float, __Date, __Array,
// __Symbol, __Psz, codeblocks and the runtime state, written from the calls that this project makes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;

namespace XSharp
{
	public enum XSharpDialect { Core, VO, Vulcan, Harbour, FoxPro, XPP }

	public static class RuntimeState
	{
		public static Module AppModule;
		public static bool CompilerOptionOVF, CompilerOptionVO11, CompilerOptionVO13, CompilerOptionFox2;
		public static XSharpDialect Dialect;
	}

	public interface IIndexer
	{
		__Usual this[int index] { get; set; }
	}

	public class VObject
	{
		public virtual __Usual Destroy(params __Usual[] args) => __Usual._NIL;
	}

	public class CodeBlock
	{
		private readonly Func<__Usual, __Usual> oBlock;
		public CodeBlock(Func<__Usual, __Usual> block, string source) { oBlock = block; }
		public __Usual Eval(__Usual arg) => oBlock(arg);
	}

	public struct __Symbol
	{
		private readonly string cName;
		public __Symbol(string name) { cName = (name ?? "").ToUpperInvariant(); }
		public static implicit operator string(__Symbol s) => s.cName ?? "";
		public static bool operator ==(__Symbol a, __Symbol b) => (string)a == (string)b;
		public static bool operator !=(__Symbol a, __Symbol b) => !(a == b);
		public override bool Equals(object o) => o is __Symbol s && s == this;
		public override int GetHashCode() => ((string)this).GetHashCode();
		public override string ToString() => this;
	}

	public struct __Psz
	{
		private readonly IntPtr p;
		public __Psz(IntPtr ptr) { p = ptr; }
		public static implicit operator IntPtr(__Psz psz) => psz.p;
		public override string ToString() => Marshal.PtrToStringAnsi(p);
	}

	public struct __Float
	{
		internal readonly double v;
		internal readonly int nDecimals;	// the decimals it was written with, plus one; 0: SetDecimal's
		public __Float(double value) { v = value; nDecimals = 0; }
		internal __Float(double value, int nDec) { v = value; nDecimals = nDec + 1; }
		public static implicit operator __Float(double d) => new __Float(d);
		public static implicit operator __Float(long l) => new __Float(l);
		public static implicit operator double(__Float f) => f.v;
		public static __Float operator +(__Float a, __Float b) => a.v + b.v;
		public static __Float operator -(__Float a, __Float b) => a.v - b.v;
		public static __Float operator *(__Float a, __Float b) => a.v * b.v;
		public static __Float operator /(__Float a, __Float b) => a.v / b.v;
		public static __Float operator -(__Float a) => -a.v;
		public static bool operator ==(__Float a, __Float b) => a.v == b.v;
		public static bool operator !=(__Float a, __Float b) => a.v != b.v;
		public static bool operator <(__Float a, __Float b) => a.v < b.v;
		public static bool operator >(__Float a, __Float b) => a.v > b.v;
		public static bool operator <=(__Float a, __Float b) => a.v <= b.v;
		public static bool operator >=(__Float a, __Float b) => a.v >= b.v;
		public override bool Equals(object o) => o is __Float f && f.v == v;
		public override int GetHashCode() => v.GetHashCode();
		public override string ToString() => v.ToString(CultureInfo.InvariantCulture);
	}

	public struct __Date : IComparable
	{
		// days since 0001-01-01 plus one; 0 is the empty date
		internal readonly int n;
		private __Date(int days) { n = days; }
		public __Date(DateTime d) { n = (int)(d.Date.Ticks / TimeSpan.TicksPerDay) + 1; }
		public static __Date NullDate() => default;
		public bool IsEmpty => n == 0;
		public DateTime Value => n == 0 ? DateTime.MinValue : new DateTime((long)(n - 1) * TimeSpan.TicksPerDay);
		public static __Date operator +(__Date d, long days) => d.n == 0 ? d : new __Date((int)(d.n + days));
		public static __Date operator -(__Date d, long days) => d.n == 0 ? d : new __Date((int)(d.n - days));
		public static int operator -(__Date a, __Date b) => a.n - b.n;
		public static bool operator ==(__Date a, __Date b) => a.n == b.n;
		public static bool operator !=(__Date a, __Date b) => a.n != b.n;
		public static bool operator <(__Date a, __Date b) => a.n < b.n;
		public static bool operator >(__Date a, __Date b) => a.n > b.n;
		public static bool operator <=(__Date a, __Date b) => a.n <= b.n;
		public static bool operator >=(__Date a, __Date b) => a.n >= b.n;
		public int CompareTo(object o) => n.CompareTo(((__Date)o).n);
		public override bool Equals(object o) => o is __Date d && d.n == n;
		public override int GetHashCode() => n;
		public override string ToString() => XSharp.RT.Functions.DToC(this);
	}

	public class __Array : IIndexer
	{
		internal readonly List<__Usual> aItems;
		public __Array() { aItems = new List<__Usual>(); }
		public __Array(__Usual[] items) { aItems = new List<__Usual>(items ?? new __Usual[0]); }
		public int Length => aItems.Count;
		public __Usual this[int index] { get => aItems[index]; set => aItems[index] = value; }
		public __Usual this[int index, int index2] => ((IIndexer)aItems[index])[index2];
	}

	public struct __Usual : IIndexer
	{
		// VO usual types
		internal const int NIL = 0, LONG = 1, DATE = 2, FLOAT = 3, ARRAY = 5, OBJECT = 6, STRING = 7, LOGIC = 8, CODEBLOCK = 9, SYMBOL = 10, PTR = 18;
		internal readonly int nType;
		internal readonly object oValue;
		public static readonly __Usual _NIL = default;

		private __Usual(int type, object value) { nType = type; oValue = value; }
		public __Usual(object o) { this = FromObject(o); }

		internal static __Usual FromObject(object o)
		{
			switch (o)
			{
				case null: return _NIL;
				case __Usual u: return u;
				case int i: return i;
				case uint ui: return ui;
				case long l: return l;
				case short s: return (int)s;
				case ushort us: return (int)us;
				case byte b: return (int)b;
				case double d: return d;
				case float f: return (double)f;
				case decimal m: return (double)m;
				case __Float fl: return fl;
				case bool lg: return lg;
				case string c: return c;
				case __Date dt: return dt;
				case DateTime dtm: return new __Date(dtm);
				case __Array a: return a;
				case __Symbol sy: return sy;
				case IntPtr p: return p;
				case CodeBlock cb: return new __Usual(CODEBLOCK, cb);
				default: return new __Usual(OBJECT, o);
			}
		}

		public static object ToObject(__Usual u) => u.oValue;
		public int Type => nType;
		public bool IsNil => nType == NIL;
		internal bool IsNumeric => nType == LONG || nType == FLOAT;
		internal double AsDouble => nType == LONG ? (int)oValue : nType == FLOAT ? ((__Float)oValue).v : nType == LOGIC ? ((bool)oValue ? 1 : 0) : nType == NIL ? 0 : nType == PTR ? (long)(IntPtr)oValue : throw new InvalidCastException("usual of type " + nType + " is no number");

		public static implicit operator __Usual(int i) => new __Usual(LONG, i);
		public static implicit operator __Usual(ushort i) => new __Usual(LONG, (int)i);
		public static implicit operator __Usual(uint i) => i <= int.MaxValue ? new __Usual(LONG, (int)i) : new __Usual(FLOAT, new __Float(i));
		/// <summary>
		/// A long outside the int range becomes a FLOAT usual in this stub, so its exact value can
		/// be lost, unlike X#, which keeps it as an Int64 usual.
		/// </summary>
		public static implicit operator __Usual(long i) => i >= int.MinValue && i <= int.MaxValue ? new __Usual(LONG, (int)i) : new __Usual(FLOAT, new __Float(i));
		public static implicit operator __Usual(double d) => new __Usual(FLOAT, new __Float(d));
		public static implicit operator __Usual(__Float f) => new __Usual(FLOAT, f);
		public static implicit operator __Usual(bool b) => new __Usual(LOGIC, b);
		public static implicit operator __Usual(string s) => s == null ? _NIL : new __Usual(STRING, s);
		public static implicit operator __Usual(__Date d) => new __Usual(DATE, d);
		public static implicit operator __Usual(__Array a) => a == null ? _NIL : new __Usual(ARRAY, a);
		public static implicit operator __Usual(__Symbol s) => new __Usual(SYMBOL, s);
		public static implicit operator __Usual(IntPtr p) => new __Usual(PTR, p);
		public static unsafe implicit operator __Usual(void* p) => new __Usual(PTR, (IntPtr)p);

		public static explicit operator int(__Usual u) => u.nType == LONG ? (int)u.oValue : (int)Math.Round(u.AsDouble, MidpointRounding.AwayFromZero);
		public static explicit operator uint(__Usual u) => u.nType == LONG ? unchecked((uint)(int)u.oValue) : (uint)(long)Math.Round(u.AsDouble, MidpointRounding.AwayFromZero);
		public static explicit operator long(__Usual u) => u.nType == LONG ? (int)u.oValue : (long)Math.Round(u.AsDouble, MidpointRounding.AwayFromZero);
		public static explicit operator short(__Usual u) => (short)(int)u;
		public static explicit operator byte(__Usual u) => (byte)(int)u;
		public static explicit operator double(__Usual u) => u.AsDouble;
		public static explicit operator __Float(__Usual u) => u.nType == FLOAT ? (__Float)u.oValue : new __Float(u.AsDouble);
		public static explicit operator bool(__Usual u) => u.nType == LOGIC ? (bool)u.oValue : u.nType == NIL ? false : u.IsNumeric ? u.AsDouble != 0 : throw new InvalidCastException("usual is no logic");
		public static explicit operator string(__Usual u) => u.nType == STRING ? (string)u.oValue : u.nType == NIL ? "" : u.nType == SYMBOL ? (string)(__Symbol)u.oValue : throw new InvalidCastException("usual is no string");
		public static explicit operator __Date(__Usual u) => u.nType == DATE ? (__Date)u.oValue : u.nType == NIL ? default : throw new InvalidCastException("usual is no date");
		public static explicit operator __Array(__Usual u) => u.nType == NIL ? null : (__Array)u.oValue;
		public static explicit operator __Symbol(__Usual u) => u.nType == SYMBOL ? (__Symbol)u.oValue : new __Symbol((string)u);
		public static explicit operator IntPtr(__Usual u) => u.nType == PTR ? (IntPtr)u.oValue : u.nType == NIL ? IntPtr.Zero : (IntPtr)(long)u;
		public static unsafe explicit operator void*(__Usual u) => (void*)(IntPtr)u;

		public __Usual this[int index]
		{
			get => ((IIndexer)oValue)[index];
			set => ((IIndexer)oValue)[index] = value;
		}

		private static __Usual Number(double d, __Usual a, __Usual b) =>
			a.nType == LONG && b.nType == LONG && d == Math.Floor(d) && d >= int.MinValue && d <= int.MaxValue ? (__Usual)(int)d : (__Usual)d;

		public static __Usual operator +(__Usual a, __Usual b)
		{
			if (a.nType == STRING || b.nType == STRING) return (string)a + (string)b;
			if (a.nType == DATE) return (__Date)a + (long)b;
			if (b.nType == DATE) return (__Date)b + (long)a;
			return Number(a.AsDouble + b.AsDouble, a, b);
		}
		public static __Usual operator -(__Usual a, __Usual b)
		{
			if (a.nType == DATE && b.nType == DATE) return (__Date)a - (__Date)b;
			if (a.nType == DATE) return (__Date)a - (long)b;
			return Number(a.AsDouble - b.AsDouble, a, b);
		}
		public static __Usual operator *(__Usual a, __Usual b) => Number(a.AsDouble * b.AsDouble, a, b);
		public static __Usual operator /(__Usual a, __Usual b) => Number(a.AsDouble / b.AsDouble, a, b);
		public static __Usual operator %(__Usual a, __Usual b) => Number(a.AsDouble % b.AsDouble, a, b);
		public static __Usual operator -(__Usual a) => Number(-a.AsDouble, a, a);

		private static int Compare(__Usual a, __Usual b)
		{
			if (a.IsNumeric && b.IsNumeric) return a.AsDouble.CompareTo(b.AsDouble);
			if (a.nType == DATE && b.nType == DATE) return ((__Date)a).CompareTo(b.oValue);
			if (a.nType == STRING && b.nType == STRING) return string.CompareOrdinal((string)a.oValue, (string)b.oValue);
			throw new InvalidOperationException("usuals of types " + a.nType + " and " + b.nType + " can't be compared");
		}
		/// <summary>
		/// Two strings compare inexactly here, on the length of the right-hand side, so "abc" ==
		/// "ab" is true in this stub, unlike X#, where == compares strings exactly.
		/// </summary>
		public static bool operator ==(__Usual a, __Usual b)
		{
			if (a.IsNumeric && b.IsNumeric) return a.AsDouble == b.AsDouble;
			if (a.nType == STRING && b.nType == STRING) return __InexactEquals(a, b);
			if (a.nType == NIL || b.nType == NIL) return a.nType == b.nType || (a.nType == OBJECT && a.oValue == null) || (b.nType == OBJECT && b.oValue == null);
			return Equals(a.oValue, b.oValue);
		}
		public static bool operator !=(__Usual a, __Usual b) => !(a == b);
		public static bool operator <(__Usual a, __Usual b) => Compare(a, b) < 0;
		public static bool operator >(__Usual a, __Usual b) => Compare(a, b) > 0;
		public static bool operator <=(__Usual a, __Usual b) => Compare(a, b) <= 0;
		public static bool operator >=(__Usual a, __Usual b) => Compare(a, b) >= 0;

		// VO's "=": strings compare on the length of the right-hand side
		public static bool __InexactEquals(__Usual a, __Usual b)
		{
			if (a.nType == STRING && b.nType == STRING)
			{
				string l = (string)a.oValue, r = (string)b.oValue;
				return l.Length >= r.Length && string.CompareOrdinal(l, 0, r, 0, r.Length) == 0;
			}
			return a == b;
		}

		public override bool Equals(object o) => o is __Usual u && u == this;
		public override int GetHashCode() => oValue?.GetHashCode() ?? 0;
		public override string ToString() => oValue?.ToString() ?? "NIL";
	}
}

namespace XSharp.Internal
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class ClipperCallingConventionAttribute : Attribute
	{
		public ClipperCallingConventionAttribute(string[] parameterNames) { }
	}

	public class WrappedException : Exception
	{
		public WrappedException(object value) : base("BREAK " + value) { }
	}

	public static class CompilerServices
	{
		public static IntPtr String2Psz(string s, List<IntPtr> pszList)
		{
			IntPtr p = Marshal.StringToHGlobalAnsi(s ?? "");
			pszList.Add(p);
			return p;
		}

		public static void String2PszRelease(List<IntPtr> pszList)
		{
			foreach (IntPtr p in pszList)
				Marshal.FreeHGlobal(p);
			pszList.Clear();
		}

		public static void EnterBeginSequence() { }
		public static void ExitBeginSequence() { }
	}
}
