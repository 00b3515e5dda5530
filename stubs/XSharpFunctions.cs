// Stand-in for the X# runtime's functions (XSharp.Core.Functions, XSharp.RT.Functions): VO string functions
// with 1-based positions, late binding by name, pictures, numbers, dates and the runtime settings.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace XSharp.Core
{
	public static class Functions
	{
		/// <summary>
		/// Both separators start here as '.' and ',' whatever the current culture, while the X#
		/// runtime takes its starting separators from the culture's number settings.
		/// </summary>
		internal static uint wDecSep = '.', wThousSep = ',', wDecimals = 2;
		internal static bool lFixed, lScience;

		public static uint At(string cSearch, string cTarget) => At3(cSearch, cTarget, 0);
		public static uint At2(string cSearch, string cTarget) => At3(cSearch, cTarget, 0);
		public static uint At3(string cSearch, string cTarget, uint dwOffset)
		{
			if (string.IsNullOrEmpty(cSearch) || cTarget == null || dwOffset >= cTarget.Length) return 0;
			return (uint)(cTarget.IndexOf(cSearch, (int)dwOffset, StringComparison.Ordinal) + 1);
		}
		public static uint RAt(string cSearch, string cTarget) =>
			string.IsNullOrEmpty(cSearch) || cTarget == null ? 0 : (uint)(cTarget.LastIndexOf(cSearch, StringComparison.Ordinal) + 1);
		public static bool Instr(string cSearch, string cTarget) => At(cSearch, cTarget) != 0;
		public static uint Occurs(string cSearch, string cTarget)
		{
			uint n = 0, pos = 0;
			while ((pos = At3(cSearch, cTarget, pos)) != 0) n++;
			return n;
		}

		public static string Left(string c, uint n) => c == null ? "" : c.Substring(0, (int)Math.Min(n, (uint)c.Length));
		public static string Right(string c, uint n) => c == null ? "" : c.Substring(c.Length - (int)Math.Min(n, (uint)c.Length));
		public static string SubStr2(string c, uint nStart) => SubStr3(c, nStart, uint.MaxValue);
		public static string SubStr3(string c, uint nStart, uint nLen)
		{
			if (c == null) return "";
			int start = nStart == 0 ? 0 : (int)nStart - 1;
			if (start >= c.Length) return "";
			return c.Substring(start, (int)Math.Min(nLen, (uint)(c.Length - start)));
		}
		public static string CharPos(string c, uint nPos) => SubStr3(c, nPos, 1);
		public static string Stuff(string c, uint nStart, uint nDelete, string cInsert)
		{
			c = c ?? "";
			int start = Math.Min(Math.Max((int)nStart - 1, 0), c.Length);
			int del = (int)Math.Min(nDelete, (uint)(c.Length - start));
			return c.Substring(0, start) + cInsert + c.Substring(start + del);
		}
		public static string Space(uint n) => new string(' ', (int)n);
		public static string Replicate(string c, uint n) => new StringBuilder().Insert(0, c ?? "", (int)n).ToString();
		public static string Trim(string c) => (c ?? "").TrimEnd(' ');
		public static string RTrim(string c) => Trim(c);
		public static string LTrim(string c) => (c ?? "").TrimStart(' ');
		public static string AllTrim(string c) => (c ?? "").Trim(' ');
		public static string Upper(string c) => (c ?? "").ToUpperInvariant();
		public static string Chr(uint n) => ((char)n).ToString();
		public static uint Asc(string c) => string.IsNullOrEmpty(c) ? 0u : c[0];
		public static ushort LoWord(uint n) => (ushort)(n & 0xFFFF);
		public static uint RGB(byte r, byte g, byte b) => (uint)(r | g << 8 | b << 16);
		public static string DiskName() => System.IO.Path.GetPathRoot(Environment.CurrentDirectory).TrimEnd(':', '\\', '/') is string s && s.Length > 0 ? s : "C";

		public static uint SetDecimalSep() => wDecSep;
		public static uint SetThousandSep() => wThousSep;
		public static uint SetDecimal() => wDecimals;
		public static uint SetDecimal(uint n) { uint old = wDecimals; wDecimals = n; return old; }
		public static bool SetFixed(bool l) { bool old = lFixed; lFixed = l; return old; }
		public static bool SetScience(bool l) { bool old = lScience; lScience = l; return old; }
	}
}

namespace XSharp.RT
{
	using Core = XSharp.Core.Functions;

	public static class Functions
	{
		private const BindingFlags AnyMember = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase | BindingFlags.FlattenHierarchy;
		private static readonly string[] aDays = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };
		private static readonly string[] aMonths = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
		/// <summary>
		/// The date format is fixed here to month, day and a four-digit year, and every date parse
		/// and DToC call here uses it; the X# runtime starts from the current culture's short date
		/// pattern and lets SetDateFormat change it.
		/// </summary>
		private static readonly string cDateFormat = "MM/DD/YYYY";

		// init and exit procedures of the runtime libraries
		public static void Init1() { }
		public static void Exit() { }

		#region late binding
		private static PropertyInfo FindProperty(Type t, string name, bool lSet)
		{
			for (; t != null; t = t.BaseType)
			{
				var p = t.GetProperties(AnyMember | BindingFlags.DeclaredOnly).FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase) && (lSet ? x.CanWrite : x.CanRead) && x.GetIndexParameters().Length == 0);
				if (p != null) return p;
			}
			return null;
		}

		private static FieldInfo FindField(Type t, string name)
		{
			for (; t != null; t = t.BaseType)
			{
				var f = t.GetField(name, AnyMember | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			return null;
		}

		private static MethodInfo[] FindMethods(Type t, string name) =>
			t.GetMethods(AnyMember).Where(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)).ToArray();

		internal static unsafe object ToType(__Usual u, Type t)
		{
			if (t == typeof(__Usual)) return u;
			if (t.IsByRef) t = t.GetElementType();
			if (t == typeof(object)) return __Usual.ToObject(u);
			if (t == typeof(int)) return (int)u;
			if (t == typeof(uint)) return (uint)u;
			if (t == typeof(long)) return (long)u;
			if (t == typeof(short)) return (short)u;
			if (t == typeof(ushort)) return (ushort)(int)u;
			if (t == typeof(byte)) return (byte)u;
			if (t == typeof(double)) return (double)u;
			if (t == typeof(bool)) return (bool)u;
			if (t == typeof(string)) return (string)u;
			if (t == typeof(__Float)) return (__Float)u;
			if (t == typeof(__Date)) return (__Date)u;
			if (t == typeof(__Array)) return (__Array)u;
			if (t == typeof(__Symbol)) return (__Symbol)u;
			if (t == typeof(IntPtr)) return (IntPtr)u;
			if (t.IsPointer) return Pointer.Box((void*)(IntPtr)u, t);
			return __Usual.ToObject(u);
		}

		private static __Usual FromResult(object o) => o is Pointer p ? new __Usual((object)(IntPtr)GetPointer(p)) : new __Usual(o);
		private static unsafe IntPtr GetPointer(Pointer p) => (IntPtr)Pointer.Unbox(p);

		private static object Invoke(object o, MethodInfo m, __Usual[] args)
		{
			var pars = m.GetParameters();
			object[] values;
			if (pars.Length == 1 && pars[0].ParameterType == typeof(__Usual[]))
				values = new object[] { args };
			else
			{
				values = new object[pars.Length];
				for (int i = 0; i < pars.Length; i++)
					values[i] = i < args.Length ? ToType(args[i], pars[i].ParameterType) : pars[i].HasDefaultValue ? pars[i].DefaultValue : ToType(__Usual._NIL, pars[i].ParameterType);
			}
			try
			{
				return m.Invoke(o, values);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		public static __Usual IVarGet(object o, string cName)
		{
			var p = FindProperty(o.GetType(), cName, false);
			if (p != null) return FromResult(p.GetValue(o));
			var f = FindField(o.GetType(), cName) ?? throw new MissingMemberException(o.GetType().Name, cName);
			return FromResult(f.GetValue(o));
		}

		public static void IVarPut(object o, string cName, __Usual uValue)
		{
			var p = FindProperty(o.GetType(), cName, true);
			if (p != null)
			{
				p.SetValue(o, ToType(uValue, p.PropertyType));
				return;
			}
			var f = FindField(o.GetType(), cName) ?? throw new MissingMemberException(o.GetType().Name, cName);
			if (f.FieldType.IsPointer)
				SetPointer(f, o, (IntPtr)uValue);
			else
				f.SetValue(o, ToType(uValue, f.FieldType));
		}

		// reflection can't set a pointer field here: a small method stores it
		private static void SetPointer(FieldInfo f, object o, IntPtr p)
		{
			var dm = new System.Reflection.Emit.DynamicMethod("", null, new[] { typeof(object), typeof(IntPtr) }, f.DeclaringType.Module, true);
			var il = dm.GetILGenerator();
			il.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
			il.Emit(System.Reflection.Emit.OpCodes.Castclass, f.DeclaringType);
			il.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
			il.Emit(System.Reflection.Emit.OpCodes.Stfld, f);
			il.Emit(System.Reflection.Emit.OpCodes.Ret);
			((Action<object, IntPtr>)dm.CreateDelegate(typeof(Action<object, IntPtr>)))(o, p);
		}

		public static __Usual Send(__Usual oObject, __Usual symMethod, params __Usual[] args) => __InternalSend(__Usual.ToObject(oObject), (string)symMethod, args);
		public static __Usual __InternalSend(__Usual oObject, string cMethod, params __Usual[] args) => __InternalSend(__Usual.ToObject(oObject), cMethod, args);
		public static __Usual __InternalSend(object o, string cMethod, params __Usual[] args)
		{
			args = args ?? new __Usual[0];
			var aMethods = FindMethods(o.GetType(), cMethod);
			var m = aMethods.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(__Usual[]))
				?? aMethods.FirstOrDefault(x => x.GetParameters().Length == args.Length)
				?? aMethods.FirstOrDefault() ?? throw new MissingMethodException(o.GetType().Name, cMethod);
			return FromResult(Invoke(o, m, args));
		}

		public static bool IsMethod(object o, string cMethod) => o != null && FindMethods(o.GetType(), cMethod).Length > 0;
		public static bool IsAccess(object o, string cName) => o != null && FindProperty(o.GetType(), cName, false) != null;
		public static bool IsInstanceOf(object o, string cClass)
		{
			for (var t = o?.GetType(); t != null; t = t.BaseType)
				if (string.Equals(t.Name, cClass, StringComparison.OrdinalIgnoreCase)) return true;
			return false;
		}
		public static bool IsInstanceOfUsual(__Usual u, string cClass) => IsInstanceOf(__Usual.ToObject(u), cClass);

		public static object CreateInstance(__Usual symClass, params __Usual[] args)
		{
			string cName = (string)symClass;
			var t = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
				.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
				.First(x => string.Equals(x.Name, cName, StringComparison.OrdinalIgnoreCase) && !x.IsAbstract);
			var ctors = t.GetConstructors();
			var c = ctors.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(__Usual[]));
			if (c != null) return c.Invoke(new object[] { args });
			c = ctors.First(x => x.GetParameters().Length == args.Length);
			return c.Invoke(c.GetParameters().Select((p, i) => ToType(args[i], p.ParameterType)).ToArray());
		}
		#endregion

		#region values
		public static bool IsNil(__Usual u) => u.IsNil;
		public static bool IsString(__Usual u) => u.nType == __Usual.STRING;
		public static bool IsDate(__Usual u) => u.nType == __Usual.DATE;
		public static uint UsualType(__Usual u) => (uint)u.nType;
		public static string ValType(__Usual u)
		{
			switch (u.nType)
			{
				case __Usual.LONG: case __Usual.FLOAT: return "N";
				case __Usual.STRING: return "C";
				case __Usual.DATE: return "D";
				case __Usual.LOGIC: return "L";
				case __Usual.ARRAY: return "A";
				case __Usual.OBJECT: return "O";
				case __Usual.SYMBOL: return "#";
				case __Usual.CODEBLOCK: return "B";
				case __Usual.PTR: return "-";
				default: return "U";
			}
		}

		public static bool Empty(__Usual u)
		{
			switch (u.nType)
			{
				case __Usual.NIL: return true;
				case __Usual.STRING: return ((string)u).Trim(' ', '\t', '\r', '\n').Length == 0;
				case __Usual.LONG: case __Usual.FLOAT: return u.AsDouble == 0;
				case __Usual.LOGIC: return !(bool)u;
				case __Usual.DATE: return ((__Date)u).IsEmpty;
				case __Usual.ARRAY: return ((__Array)u).Length == 0;
				case __Usual.PTR: return (IntPtr)u == IntPtr.Zero;
				case __Usual.SYMBOL: return ((string)u).Length == 0;
				default: return __Usual.ToObject(u) == null;
			}
		}

		public static string AsString(__Usual u)
		{
			switch (u.nType)
			{
				case __Usual.STRING: case __Usual.SYMBOL: return (string)u;
				case __Usual.LONG: case __Usual.FLOAT: return Str(u);
				case __Usual.DATE: return DToC((__Date)u);
				case __Usual.LOGIC: return (bool)u ? ".T." : ".F.";
				case __Usual.NIL: return "NIL";
				default: return u.ToString();
			}
		}

		public static bool InList(__Usual u, params __Usual[] args) => args.Any(x => __Usual.__InexactEquals(u, x));

		public static uint Len(__Usual u) => u.nType == __Usual.ARRAY ? (uint)((__Array)u).Length : (uint)((string)u).Length;
		public static uint ALen(__Array a) => a == null ? 0u : (uint)a.Length;
		public static __Usual AAdd(__Array a, __Usual u) { a.aItems.Add(u); return u; }
		public static uint AScan(__Array a, CodeBlock cb)
		{
			for (int i = 0; a != null && i < a.Length; i++)
				if ((bool)cb.Eval(a[i])) return (uint)(i + 1);
			return 0;
		}

		public static string SubStr(__Usual c, __Usual nStart, __Usual nLen = default) =>
			nLen.IsNil ? Core.SubStr2((string)c, (uint)nStart) : Core.SubStr3((string)c, (uint)nStart, (uint)nLen);

		public static __Psz StringAlloc(string c) => new __Psz(Marshal.StringToHGlobalAnsi(c ?? ""));
		public static void MemFree(IntPtr p) => Marshal.FreeHGlobal(p);
		public static string Psz2String(__Psz p) => p.ToString() ?? "";
		public static uint PszLen(__Psz p) => (uint)Psz2String(p).Length;

		/// <summary>
		/// Debug.WriteLine only writes when this stub is compiled with DEBUG defined, while the
		/// runtime's _DebOut32 sends the text to the debugger output in any build.
		/// </summary>
		public static void _DebOut32(string c) => System.Diagnostics.Debug.WriteLine(c);
		#endregion

		#region numbers
		public static __Usual Val(string c)
		{
			c = (c ?? "").Trim(' ');
			int i = 0;
			if (i < c.Length && (c[i] == '-' || c[i] == '+')) i++;
			while (i < c.Length && char.IsDigit(c[i])) i++;
			bool lDec = i < c.Length && c[i] == '.';
			if (lDec)
				for (i++; i < c.Length && char.IsDigit(c[i]); i++) { }
			string cNum = c.Substring(0, i);
			if (cNum == "" || cNum == "-" || cNum == "+" || cNum == ".") return 0;
			if (!lDec && long.TryParse(cNum, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long l)) return l;
			return new __Float(double.Parse(cNum.TrimEnd('.') is string s && s != "" && s != "-" && s != "+" ? s : "0", CultureInfo.InvariantCulture), lDec ? cNum.Length - cNum.IndexOf('.') - 1 : 0);
		}

		private static int Decimals(__Usual n) => n.nType == __Usual.LONG ? 0 : ((__Float)n).nDecimals > 0 ? ((__Float)n).nDecimals - 1 : (int)Core.wDecimals;

		public static string Str3(__Float f, uint nLen, uint nDec) => Format((double)f, (int)nLen, (int)nDec);
		public static string Str(__Usual n, __Usual nLen = default, __Usual nDec = default)
		{
			int dec = nDec.IsNil ? Decimals(n) : (int)nDec;
			int len = nLen.IsNil ? (n.nType == __Usual.LONG ? 10 : 10 + (dec > 0 ? dec + 1 : 0)) : (int)nLen;
			return Format(n.AsDouble, len, dec);
		}

		private static string Format(double d, int len, int dec)
		{
			string s = Math.Round(d, Math.Min(dec, 15), MidpointRounding.AwayFromZero).ToString("F" + dec, CultureInfo.InvariantCulture);
			if (s.StartsWith("-") && double.Parse(s, CultureInfo.InvariantCulture) == 0) s = s.Substring(1);
			return s.Length > len ? new string('*', len) : s.PadLeft(len);
		}

		public static string StrZero(__Usual n, int nLen, __Usual nDec = default)
		{
			string s = Str(n, nLen, nDec);
			bool lNeg = s.Contains("-");
			s = s.Replace("-", " ").Replace(' ', '0');
			return lNeg ? "-" + s.Substring(1) : s;
		}

		public static string NTrim(__Usual n) => Str(n).Trim();
		public static __Usual Round(__Usual n, int nDec) => Math.Round(n.AsDouble, nDec, MidpointRounding.AwayFromZero);
		public static __Usual Integer(__Usual n) => n.nType == __Usual.LONG ? n : (__Usual)(long)Math.Truncate(n.AsDouble);
		public static __Usual Abs(__Usual n) => n.nType == __Usual.LONG ? (__Usual)Math.Abs((long)(int)n) : Math.Abs(n.AsDouble);
		public static __Float SQrt(__Usual n) => Math.Sqrt(n.AsDouble);
		#endregion

		#region pictures
		private static bool IsDigitChar(char c) => c == '9' || c == '#' || c == '*' || c == '$';

		public static string Transform(__Usual u, string cPicture)
		{
			cPicture = cPicture ?? "";
			string cFunc = "", cTempl = cPicture;
			if (cPicture.StartsWith("@"))
			{
				int nSpace = cPicture.IndexOf(' ');
				cFunc = (nSpace < 0 ? cPicture : cPicture.Substring(0, nSpace)).ToUpperInvariant();
				cTempl = nSpace < 0 ? "" : cPicture.Substring(nSpace + 1);
			}
			if (u.nType == __Usual.DATE || cFunc.Contains("D"))
				return DToC(u.nType == __Usual.DATE ? (__Date)u : CToD((string)u));
			if (u.IsNumeric)
				return TransformNumber(u.AsDouble, cTempl == "" ? new string('9', 10) : cTempl, cFunc.Contains("R"));
			string c = (string)u;
			if (cTempl == "") return c;
			var sb = new StringBuilder();
			int nPos = 0;
			foreach (char t in cTempl)
			{
				if ("9#ANX!LY".IndexOf(t) >= 0)
				{
					char ch = nPos < c.Length ? c[nPos++] : ' ';
					sb.Append(t == '!' ? char.ToUpperInvariant(ch) : ch);
				}
				else
				{
					sb.Append(t);
					if (!cFunc.Contains("R") && nPos < c.Length) nPos++;
				}
			}
			return sb.ToString();
		}

		private static string TransformNumber(double d, string cTempl, bool lInsert)
		{
			int nDot = cTempl.IndexOf('.');
			int nDec = nDot < 0 ? 0 : cTempl.Substring(nDot + 1).Count(IsDigitChar);
			int nInt = (nDot < 0 ? cTempl : cTempl.Substring(0, nDot)).Count(IsDigitChar);
			string cDigits = Math.Abs(Math.Round(d, nDec, MidpointRounding.AwayFromZero)).ToString("F" + nDec, CultureInfo.InvariantCulture);
			string cWhole = nDec > 0 ? cDigits.Substring(0, cDigits.IndexOf('.')) : cDigits;
			string cFrac = nDec > 0 ? cDigits.Substring(cDigits.IndexOf('.') + 1) : "";
			if (d < 0 && Math.Round(d, nDec) != 0) cWhole = "-" + cWhole;
			if (cWhole.Length > nInt) return new string('*', cTempl.Length);
			var sb = new StringBuilder();
			// whole part: fill from the right; a blank $ or * position shows itself
			string cWholeTempl = nDot < 0 ? cTempl : cTempl.Substring(0, nDot);
			int nWhole = cWhole.Length - 1;
			for (int i = cWholeTempl.Length - 1; i >= 0; i--)
			{
				char t = cWholeTempl[i];
				if (IsDigitChar(t))
					sb.Insert(0, nWhole >= 0 ? cWhole[nWhole--] : t == '9' || t == '#' ? ' ' : t);
				else if (t == ',')
					sb.Insert(0, nWhole < 0 ? ' ' : cWhole[nWhole] == '-' ? cWhole[nWhole--] : (char)Core.wThousSep);
				else
					sb.Insert(0, lInsert ? t : ' ');
			}
			if (nDot >= 0)
			{
				sb.Append((char)Core.wDecSep);
				int nFrac = 0;
				foreach (char t in cTempl.Substring(nDot + 1))
					sb.Append(IsDigitChar(t) ? cFrac[nFrac++] : t);
			}
			return sb.ToString();
		}

		public static __Usual Unformat(string c, string cPicture, string cType)
		{
			c = c ?? "";
			switch ((cType ?? "C").ToUpperInvariant())
			{
				case "N":
					var sb = new StringBuilder();
					foreach (char ch in c)
						if (char.IsDigit(ch) || ch == '-') sb.Append(ch);
						else if (ch == (char)Core.wDecSep) sb.Append('.');
					return Val(sb.ToString());
				case "D":
					return CToD(c);
				default:
					string cTempl = cPicture != null && cPicture.StartsWith("@") ? (cPicture.IndexOf(' ') < 0 ? "" : cPicture.Substring(cPicture.IndexOf(' ') + 1)) : cPicture ?? "";
					if (cTempl == "") return c;
					var sbC = new StringBuilder();
					for (int i = 0; i < c.Length; i++)
						if (i >= cTempl.Length || "9#ANX!LY".IndexOf(cTempl[i]) >= 0) sbC.Append(c[i]);
					return sbC.ToString();
			}
		}
		#endregion

		#region dates
		private static string DatePart(string c, string cFormat, char cPart)
		{
			int nStart = cFormat.IndexOf(cPart);
			if (nStart < 0) return "";
			int nLen = cFormat.LastIndexOf(cPart) - nStart + 1;
			return nStart < c.Length ? c.Substring(nStart, Math.Min(nLen, c.Length - nStart)) : "";
		}

		public static __Date ConDate(uint dwYear, uint dwMonth, uint dwDay)
		{
			if (dwYear < 1 || dwYear > 9999 || dwMonth < 1 || dwMonth > 12 || dwDay < 1 || dwDay > DateTime.DaysInMonth((int)dwYear, (int)dwMonth))
				return __Date.NullDate();
			return new __Date(new DateTime((int)dwYear, (int)dwMonth, (int)dwDay));
		}

		private static __Date ParseDate(string c, string cFormat)
		{
			c = c ?? "";
			var aParts = c.Split(new[] { '/', '.', '-', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			var aOrder = cFormat.Split('/', '.', '-').Select(x => x[0]).ToArray();
			if (aParts.Length != 3) return __Date.NullDate();
			uint d = 0, m = 0, y = 0;
			for (int i = 0; i < 3; i++)
			{
				if (!uint.TryParse(aParts[i], out uint n)) return __Date.NullDate();
				if (aOrder[i] == 'D') d = n; else if (aOrder[i] == 'M') m = n; else y = n;
			}
			if (y < 100) y += y < 50 ? 2000u : 1900u;
			return ConDate(y, m, d);
		}

		public static __Date CToD(string c) => ParseDate(c, cDateFormat);
		public static __Date CToDAnsi(string c) => ParseDate(c, "YYYY.MM.DD");
		public static string DToC(__Date d)
		{
			if (d.IsEmpty) return new string(cDateFormat.Select(x => char.IsLetter(x) ? ' ' : x).ToArray());
			DateTime dt = d.Value;
			return cDateFormat.Replace("YYYY", dt.Year.ToString("D4")).Replace("MM", dt.Month.ToString("D2")).Replace("DD", dt.Day.ToString("D2"));
		}

		public static uint Day(__Date d) => d.IsEmpty ? 0u : (uint)d.Value.Day;
		public static uint Month(__Date d) => d.IsEmpty ? 0u : (uint)d.Value.Month;
		public static uint Year(__Date d) => d.IsEmpty ? 0u : (uint)d.Value.Year;
		public static uint DoW(__Date d) => d.IsEmpty ? 0u : (uint)d.Value.DayOfWeek + 1;
		public static string CDoW(__Date d) => d.IsEmpty ? "" : aDays[(int)d.Value.DayOfWeek];
		public static string CMonth(__Date d) => d.IsEmpty ? "" : aMonths[d.Value.Month - 1];
		public static __Date Today() => new __Date(DateTime.Today);
		public static string Time() => DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
		public static __Float Seconds() => DateTime.Now.TimeOfDay.TotalSeconds;
		#endregion
	}
}

namespace XSharp.VO
{
	public static class Functions
	{
		public static void Init1() { }
		public static void Exit() { }
	}
}
