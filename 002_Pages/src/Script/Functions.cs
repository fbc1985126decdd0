/*
 * Keeps a table of named callbacks so that script code can call C# functions by name, with
 * arguments passed as an untyped ArrayList. Each bind overload wraps a typed delegate in a Proxy
 * subclass and stores it under a key built from a return-value flag, the argument count and the
 * name. call rebuilds the same key from the argument list, finds the matching Proxy and lets it
 * convert each argument to the delegate's parameter type before invoking it. A function must be
 * bound before it is called, and the same name can be bound once per combination of return flag
 * and argument count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

namespace Script
{
public class Functions {
	/// <summary>
	/// Common base for every wrapper, so that the table can hold delegates of any arity and return
	/// type behind one untyped call signature.
	/// </summary>
	public class Proxy {
		protected delegate object Function(System.Collections.ArrayList arg);
		/// <summary>
		/// Assigned only by a subclass constructor; a bare Proxy has no function, and calling it
		/// would invoke a null delegate.
		/// </summary>
		protected Function f_;
		/// <summary>
		/// Hands the whole argument list to the wrapped lambda, which reads only as many entries as
		/// its delegate has parameters.
		/// </summary>
		public object call(System.Collections.ArrayList argv){
			return f_(argv);
		}
	}

	/// <summary>
	/// The wrappers are named Proxy plus a return digit (1 returns a value, 0 is void) plus the
	/// parameter count, matching the prefixes the bind overloads put on keys. This one ignores argv
	/// completely, so a null list is accepted.
	/// </summary>
	public class Proxy00 : Proxy {
		public delegate void FType();
		public Proxy00(FType f)
		{
			f_ = (argv) => { f(); return null; };
		}
	}
	/// <summary>
	/// Ignores argv like Proxy00, and returns the function's result boxed as object.
	/// </summary>
	public class Proxy10<T> : Proxy {
		public delegate T FType();
		public Proxy10(FType f)
		{
			f_ = (argv) => { return f(); };
		}
	}
	public class Proxy11<T,A1> : Proxy {
		public delegate T FType(A1 _1);
		public Proxy11(FType f)
		{
			// argv[0] goes through Cast.auto_cast for the parameter type, then a direct cast to
			// A1. If argv is null or empty, indexing it throws before the delegate runs.
			f_ = (argv) => { return f((A1)Cast.auto_cast<A1>(argv[0])); };
		}
	}
	/// <summary>
	/// Void counterpart of Proxy11; the lambda returns null after the call, so callers get null
	/// back from every void function.
	/// </summary>
	public class Proxy01<A1> : Proxy {
		public delegate void FType(A1 _1);
		public Proxy01(FType f)
		{
			f_ = (argv) => { f((A1)Cast.auto_cast<A1>(argv[0])); return null; };
		}
	}
	/// <summary>
	/// From here up to ten parameters the pattern repeats: argument i comes from argv[i-1] and is
	/// converted on its own through Cast.auto_cast for its type, in parameter order.
	/// </summary>
	public class Proxy12<T,A1,A2> : Proxy {
		public delegate T FType(A1 _1,A2 _2);
		public Proxy12(FType f)
		{
			f_ = (argv) => { return f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1])); };
		}
	}
	public class Proxy02<A1,A2> : Proxy {
		public delegate void FType(A1 _1,A2 _2);
		public Proxy02(FType f)
		{
			f_ = (argv) => { f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1])); return null; };
		}
	}
	public class Proxy13<T,A1,A2,A3> : Proxy {
		public delegate T FType(A1 _1,A2 _2,A3 _3);
		public Proxy13(FType f)
		{
			f_ = (argv) => { return f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2])); };
		}
	}
	public class Proxy03<A1,A2,A3> : Proxy {
		public delegate void FType(A1 _1,A2 _2,A3 _3);
		public Proxy03(FType f)
		{
			f_ = (argv) => { f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2])); return null; };
		}
	}
	public class Proxy14<T,A1,A2,A3,A4> : Proxy {
		public delegate T FType(A1 _1,A2 _2,A3 _3,A4 _4);
		public Proxy14(FType f)
		{
			f_ = (argv) => { return f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3])); };
		}
	}
	public class Proxy04<A1,A2,A3,A4> : Proxy {
		public delegate void FType(A1 _1,A2 _2,A3 _3,A4 _4);
		public Proxy04(FType f)
		{
			f_ = (argv) => { f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3])); return null; };
		}
	}
	public class Proxy15<T,A1,A2,A3,A4,A5> : Proxy {
		public delegate T FType(A1 _1,A2 _2,A3 _3,A4 _4,A5 _5);
		public Proxy15(FType f)
		{
			f_ = (argv) => { return f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3]),(A5)Cast.auto_cast<A5>(argv[4])); };
		}
	}
	public class Proxy05<A1,A2,A3,A4,A5> : Proxy {
		public delegate void FType(A1 _1,A2 _2,A3 _3,A4 _4,A5 _5);
		public Proxy05(FType f)
		{
			f_ = (argv) => { f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3]),(A5)Cast.auto_cast<A5>(argv[4])); return null; };
		}
	}
	public class Proxy16<T,A1,A2,A3,A4,A5,A6> : Proxy {
		public delegate T FType(A1 _1,A2 _2,A3 _3,A4 _4,A5 _5,A6 _6);
		public Proxy16(FType f)
		{
			f_ = (argv) => { return f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3]),(A5)Cast.auto_cast<A5>(argv[4]),(A6)Cast.auto_cast<A6>(argv[5])); };
		}
	}
	public class Proxy06<A1,A2,A3,A4,A5,A6> : Proxy {
		public delegate void FType(A1 _1,A2 _2,A3 _3,A4 _4,A5 _5,A6 _6);
		public Proxy06(FType f)
		{
			f_ = (argv) => { f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3]),(A5)Cast.auto_cast<A5>(argv[4]),(A6)Cast.auto_cast<A6>(argv[5])); return null; };
		}
	}
	public class Proxy17<T,A1,A2,A3,A4,A5,A6,A7> : Proxy {
		public delegate T FType(A1 _1,A2 _2,A3 _3,A4 _4,A5 _5,A6 _6,A7 _7);
		public Proxy17(FType f)
		{
			f_ = (argv) => { return f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3]),(A5)Cast.auto_cast<A5>(argv[4]),(A6)Cast.auto_cast<A6>(argv[5]),(A7)Cast.auto_cast<A7>(argv[6])); };
		}
	}
	public class Proxy07<A1,A2,A3,A4,A5,A6,A7> : Proxy {
		public delegate void FType(A1 _1,A2 _2,A3 _3,A4 _4,A5 _5,A6 _6,A7 _7);
		public Proxy07(FType f)
		{
			f_ = (argv) => { f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3]),(A5)Cast.auto_cast<A5>(argv[4]),(A6)Cast.auto_cast<A6>(argv[5]),(A7)Cast.auto_cast<A7>(argv[6])); return null; };
		}
	}
	public class Proxy18<T,A1,A2,A3,A4,A5,A6,A7,A8> : Proxy {
		public delegate T FType(A1 _1,A2 _2,A3 _3,A4 _4,A5 _5,A6 _6,A7 _7,A8 _8);
		public Proxy18(FType f)
		{
			f_ = (argv) => { return f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3]),(A5)Cast.auto_cast<A5>(argv[4]),(A6)Cast.auto_cast<A6>(argv[5]),(A7)Cast.auto_cast<A7>(argv[6]),(A8)Cast.auto_cast<A8>(argv[7])); };
		}
	}
	public class Proxy08<A1,A2,A3,A4,A5,A6,A7,A8> : Proxy {
		public delegate void FType(A1 _1,A2 _2,A3 _3,A4 _4,A5 _5,A6 _6,A7 _7,A8 _8);
		public Proxy08(FType f)
		{
			f_ = (argv) => { f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3]),(A5)Cast.auto_cast<A5>(argv[4]),(A6)Cast.auto_cast<A6>(argv[5]),(A7)Cast.auto_cast<A7>(argv[6]),(A8)Cast.auto_cast<A8>(argv[7])); return null; };
		}
	}
	public class Proxy19<T,A1,A2,A3,A4,A5,A6,A7,A8,A9> : Proxy {
		public delegate T FType(A1 _1,A2 _2,A3 _3,A4 _4,A5 _5,A6 _6,A7 _7,A8 _8,A9 _9);
		public Proxy19(FType f)
		{
			f_ = (argv) => { return f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3]),(A5)Cast.auto_cast<A5>(argv[4]),(A6)Cast.auto_cast<A6>(argv[5]),(A7)Cast.auto_cast<A7>(argv[6]),(A8)Cast.auto_cast<A8>(argv[7]),(A9)Cast.auto_cast<A9>(argv[8])); };
		}
	}
	public class Proxy09<A1,A2,A3,A4,A5,A6,A7,A8,A9> : Proxy {
		public delegate void FType(A1 _1,A2 _2,A3 _3,A4 _4,A5 _5,A6 _6,A7 _7,A8 _8,A9 _9);
		public Proxy09(FType f)
		{
			f_ = (argv) => { f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3]),(A5)Cast.auto_cast<A5>(argv[4]),(A6)Cast.auto_cast<A6>(argv[5]),(A7)Cast.auto_cast<A7>(argv[6]),(A8)Cast.auto_cast<A8>(argv[7]),(A9)Cast.auto_cast<A9>(argv[8])); return null; };
		}
	}
	/// <summary>
	/// The parameter count is written in decimal with no padding, so ten parameters give the class
	/// suffix 110 and the key prefix "110".
	/// </summary>
	public class Proxy110<T,A1,A2,A3,A4,A5,A6,A7,A8,A9,A10> : Proxy {
		public delegate T FType(A1 _1,A2 _2,A3 _3,A4 _4,A5 _5,A6 _6,A7 _7,A8 _8,A9 _9,A10 _10);
		public Proxy110(FType f)
		{
			f_ = (argv) => { return f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3]),(A5)Cast.auto_cast<A5>(argv[4]),(A6)Cast.auto_cast<A6>(argv[5]),(A7)Cast.auto_cast<A7>(argv[6]),(A8)Cast.auto_cast<A8>(argv[7]),(A9)Cast.auto_cast<A9>(argv[8]),(A10)Cast.auto_cast<A10>(argv[9])); };
		}
	}
	/// <summary>
	/// Void form with ten parameters; its key prefix is "010".
	/// </summary>
	public class Proxy010<A1,A2,A3,A4,A5,A6,A7,A8,A9,A10> : Proxy {
		public delegate void FType(A1 _1,A2 _2,A3 _3,A4 _4,A5 _5,A6 _6,A7 _7,A8 _8,A9 _9,A10 _10);
		public Proxy010(FType f)
		{
			f_ = (argv) => { f((A1)Cast.auto_cast<A1>(argv[0]),(A2)Cast.auto_cast<A2>(argv[1]),(A3)Cast.auto_cast<A3>(argv[2]),(A4)Cast.auto_cast<A4>(argv[3]),(A5)Cast.auto_cast<A5>(argv[4]),(A6)Cast.auto_cast<A6>(argv[5]),(A7)Cast.auto_cast<A7>(argv[6]),(A8)Cast.auto_cast<A8>(argv[7]),(A9)Cast.auto_cast<A9>(argv[8]),(A10)Cast.auto_cast<A10>(argv[9])); return null; };
		}
	}
	/// <summary>
	/// Maps full keys (prefix plus name) to wrappers; bare names are never stored on their own.
	/// </summary>
	private Dictionary<string, Proxy> collenction_ = new Dictionary<string, Functions.Proxy>();

	/// <summary>
	/// Refuses to overwrite: if the key is already taken it returns null and the first binding
	/// stays. Otherwise it returns the key, which the caller needs in order to unbind.
	/// </summary>
	private string regist(string name, Proxy proxy)
	{
		if (collenction_.ContainsKey(name))
		{
			return null;
		}
		collenction_.Add(name, proxy);
		return name;
	}

	/// <summary>
	/// Expects the full key that bind returned (for example "11len"), not the bare name, because
	/// the table is indexed only by full keys.
	/// </summary>
	public void unbind(string name)
	{
		unregist(name);
	}

	private void unregist(string name)
	{
		// A null or empty key is ignored; Dictionary.Remove on a missing key does nothing, so
		// removing the same key twice is harmless.
		if (name == null || string.Empty == name)
		{
			return;
		}
		collenction_.Remove(name);
	}
	public void clear()
	{
		collenction_.Clear();
	}
	/// <summary>
	/// The argument count is appended as plain decimal text. For example, name "len", a return
	/// value and 1 argument give "1" + "1" + "len" = "11len", the same key that bind&lt;T,A1&gt;
	/// stores.
	/// </summary>
	public static string createKey(string name, bool needRreturnValue, int argc)
	{
		return (needRreturnValue ? "1" : "0") + argc + name;
	}
	public bool isExist(string name, bool needRreturnValue, int argc)
	{
		string key = createKey(name, needRreturnValue, argc);
		return isExist(key);
	}
	/// <summary>
	/// Looks the string up exactly as given, so it must already include the prefix; a bare name is
	/// not found.
	/// </summary>
	public bool isExist(string key)
	{
		return collenction_.ContainsKey(key);
	}
	public Proxy getProxy(string name, bool needRreturnValue, int argc)
	{
		string key = createKey(name, needRreturnValue, argc);
		return getProxy(key);
	}
	/// <summary>
	/// Returns null for an unknown key rather than throwing, which lets call report a missing
	/// binding as a null result.
	/// </summary>
	public Proxy getProxy(string key)
	{
		if (!isExist(key))
		{
			return null;
		}
		return collenction_[key];
	}
	/// <summary>
	/// A null result can mean either that no function matched the key or that the bound function
	/// returns void, so the two cases look the same to a caller.
	/// </summary>
	public Object call(string name, bool needRreturnValue, ArrayList argv)
	{
		// A null argv counts as zero arguments, so it can only select the Proxy00 or Proxy10
		// wrappers, which never read argv.
		Proxy proxy = getProxy(name, needRreturnValue, (argv == null) ? 0 : argv.Count);
		if (proxy == null)
		{
			return null;
		}
		return proxy.call(argv);
	}
	/// <summary>
	/// Shortcut for functions with no parameters; it passes a null list, which the zero-argument
	/// wrappers accept.
	/// </summary>
	public Object call(string name, bool needRreturnValue)
	{
		return call(name, needRreturnValue, null);
	}
	/// <summary>
	/// The "00" prefix here and the prefixes in the overloads below are written out by hand, and
	/// each must equal what createKey gives for the same return flag and parameter count, or call
	/// will not find the binding.
	/// </summary>
	public string bind(string name, Proxy00.FType f)
	{
		return regist("00" + name, new Proxy00(f));
	}
	public string bind<T>(string name, Proxy10<T>.FType f)
	{
		return regist("10" + name, new Proxy10<T>(f));
	}
	/// <summary>
	/// With one argument and a return value the key becomes "11" + name, which is what call builds
	/// when asked for a return value with one argument.
	/// </summary>
	public string bind<T,A1>(string name, Proxy11<T,A1>.FType f)
	{
		return regist("11" + name, new Proxy11<T,A1>(f));
	}
	/// <summary>
	/// A void and a value-returning function with the same name and arity are stored under
	/// different keys ("01" and "11"), so both can be bound together.
	/// </summary>
	public string bind<A1>(string name, Proxy01<A1>.FType f)
	{
		return regist("01" + name, new Proxy01<A1>(f));
	}
	public string bind<T,A1,A2>(string name, Proxy12<T,A1,A2>.FType f)
	{
		return regist("12" + name, new Proxy12<T,A1,A2>(f));
	}
	public string bind<A1,A2>(string name, Proxy02<A1,A2>.FType f)
	{
		return regist("02" + name, new Proxy02<A1,A2>(f));
	}
	public string bind<T,A1,A2,A3>(string name, Proxy13<T,A1,A2,A3>.FType f)
	{
		return regist("13" + name, new Proxy13<T,A1,A2,A3>(f));
	}
	public string bind<A1,A2,A3>(string name, Proxy03<A1,A2,A3>.FType f)
	{
		return regist("03" + name, new Proxy03<A1,A2,A3>(f));
	}
	public string bind<T,A1,A2,A3,A4>(string name, Proxy14<T,A1,A2,A3,A4>.FType f)
	{
		return regist("14" + name, new Proxy14<T,A1,A2,A3,A4>(f));
	}
	public string bind<A1,A2,A3,A4>(string name, Proxy04<A1,A2,A3,A4>.FType f)
	{
		return regist("04" + name, new Proxy04<A1,A2,A3,A4>(f));
	}
	public string bind<T,A1,A2,A3,A4,A5>(string name, Proxy15<T,A1,A2,A3,A4,A5>.FType f)
	{
		return regist("15" + name, new Proxy15<T,A1,A2,A3,A4,A5>(f));
	}
	public string bind<A1,A2,A3,A4,A5>(string name, Proxy05<A1,A2,A3,A4,A5>.FType f)
	{
		return regist("05" + name, new Proxy05<A1,A2,A3,A4,A5>(f));
	}
	public string bind<T,A1,A2,A3,A4,A5,A6>(string name, Proxy16<T,A1,A2,A3,A4,A5,A6>.FType f)
	{
		return regist("16" + name, new Proxy16<T,A1,A2,A3,A4,A5,A6>(f));
	}
	public string bind<A1,A2,A3,A4,A5,A6>(string name, Proxy06<A1,A2,A3,A4,A5,A6>.FType f)
	{
		return regist("06" + name, new Proxy06<A1,A2,A3,A4,A5,A6>(f));
	}
	public string bind<T,A1,A2,A3,A4,A5,A6,A7>(string name, Proxy17<T,A1,A2,A3,A4,A5,A6,A7>.FType f)
	{
		return regist("17" + name, new Proxy17<T,A1,A2,A3,A4,A5,A6,A7>(f));
	}
	public string bind<A1,A2,A3,A4,A5,A6,A7>(string name, Proxy07<A1,A2,A3,A4,A5,A6,A7>.FType f)
	{
		return regist("07" + name, new Proxy07<A1,A2,A3,A4,A5,A6,A7>(f));
	}
	public string bind<T,A1,A2,A3,A4,A5,A6,A7,A8>(string name, Proxy18<T,A1,A2,A3,A4,A5,A6,A7,A8>.FType f)
	{
		return regist("18" + name, new Proxy18<T,A1,A2,A3,A4,A5,A6,A7,A8>(f));
	}
	public string bind<A1,A2,A3,A4,A5,A6,A7,A8>(string name, Proxy08<A1,A2,A3,A4,A5,A6,A7,A8>.FType f)
	{
		return regist("08" + name, new Proxy08<A1,A2,A3,A4,A5,A6,A7,A8>(f));
	}
	public string bind<T,A1,A2,A3,A4,A5,A6,A7,A8,A9>(string name, Proxy19<T,A1,A2,A3,A4,A5,A6,A7,A8,A9>.FType f)
	{
		return regist("19" + name, new Proxy19<T,A1,A2,A3,A4,A5,A6,A7,A8,A9>(f));
	}
	public string bind<A1,A2,A3,A4,A5,A6,A7,A8,A9>(string name, Proxy09<A1,A2,A3,A4,A5,A6,A7,A8,A9>.FType f)
	{
		return regist("09" + name, new Proxy09<A1,A2,A3,A4,A5,A6,A7,A8,A9>(f));
	}
	/// <summary>
	/// Ten parameters give the prefix "110", the same as createKey(name, true, 10).
	/// </summary>
	public string bind<T,A1,A2,A3,A4,A5,A6,A7,A8,A9,A10>(string name, Proxy110<T,A1,A2,A3,A4,A5,A6,A7,A8,A9,A10>.FType f)
	{
		return regist("110" + name, new Proxy110<T,A1,A2,A3,A4,A5,A6,A7,A8,A9,A10>(f));
	}
	/// <summary>
	/// Ten-parameter void binding under the prefix "010", which matches createKey(name, false, 10).
	/// </summary>
	public string bind<A1,A2,A3,A4,A5,A6,A7,A8,A9,A10>(string name, Proxy010<A1,A2,A3,A4,A5,A6,A7,A8,A9,A10>.FType f)
	{
		return regist("010" + name, new Proxy010<A1,A2,A3,A4,A5,A6,A7,A8,A9,A10>(f));
	}
}
}
