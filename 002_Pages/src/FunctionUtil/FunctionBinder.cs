/*
 * Keeps a registry that lets script code call C# functions. Each bind overload wraps a delegate in
 * a Proxy subclass fixed to one argument count and one result style: nothing, a ScrArg, or an
 * IEnumerator handed back through running. regist files the proxy under createKey(name, Argc), and
 * isExist and getProxy look it up by the same name and count. call then reads exactly Argc entries
 * from argv, in order. A binding can't be replaced or removed once made.
 */
using System.Collections;
using System.Collections.Generic;

namespace FunctionUtil
{
/// <summary>
/// スクリプトから呼べるネイティブ関数を名前と引数の数で束ねる。
/// Proxy の名前は Script.Functions と同じ並び（先頭 1 = 戻り値あり / 0 = なし、続いて引数の数）で、
/// 末尾 E は IEnumerator を返し、スクリプトはそれが終わるまで待つ
/// </summary>
public class FunctionBinder
{
	/// <summary>
	/// Subclasses differ only in Argc and in how call turns f's result into the return value or
	/// into running.
	/// </summary>
	public abstract class Proxy {
		/// <summary>
		/// Argc is constant for each subclass and becomes part of the registry key, so it must
		/// match the number of argv entries call reads.
		/// </summary>
		public abstract int Argc { get; }
		/// <summary>
		/// コルーチン版は running に IEnumerator を入れて null を返す
		/// </summary>
		public abstract ScrArg call(ScrArg[] argv, ref IEnumerator running);
	}
	/// <summary>
	/// Never touches argv or running, so argv may even be null for this proxy.
	/// </summary>
	public class Proxy00 : Proxy {
		public delegate void FType();
		FType f;
		public Proxy00(FType f) { this.f = f; }
		public override int Argc { get { return 0; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { f(); return null; }
	}
	/// <summary>
	/// Reads only argv[0]: extra entries are ignored, and an empty argv throws
	/// IndexOutOfRangeException.
	/// </summary>
	public class Proxy01 : Proxy {
		public delegate void FType(ScrArg _1);
		FType f;
		public Proxy01(FType f) { this.f = f; }
		public override int Argc { get { return 1; } }
		/// <summary>
		/// Void proxies always return null to the script.
		/// </summary>
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { f(argv[0]); return null; }
	}
	/// <summary>
	/// From here up to ten arguments the pattern repeats: argv[0] goes to the first parameter,
	/// argv[1] to the second, and so on.
	/// </summary>
	public class Proxy02 : Proxy {
		public delegate void FType(ScrArg _1,ScrArg _2);
		FType f;
		public Proxy02(FType f) { this.f = f; }
		public override int Argc { get { return 2; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { f(argv[0],argv[1]); return null; }
	}
	public class Proxy03 : Proxy {
		public delegate void FType(ScrArg _1,ScrArg _2,ScrArg _3);
		FType f;
		public Proxy03(FType f) { this.f = f; }
		public override int Argc { get { return 3; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { f(argv[0],argv[1],argv[2]); return null; }
	}
	public class Proxy04 : Proxy {
		public delegate void FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4);
		FType f;
		public Proxy04(FType f) { this.f = f; }
		public override int Argc { get { return 4; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { f(argv[0],argv[1],argv[2],argv[3]); return null; }
	}
	public class Proxy05 : Proxy {
		public delegate void FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5);
		FType f;
		public Proxy05(FType f) { this.f = f; }
		public override int Argc { get { return 5; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { f(argv[0],argv[1],argv[2],argv[3],argv[4]); return null; }
	}
	/// <summary>
	/// All non-coroutine proxies leave running exactly as the caller passed it in.
	/// </summary>
	public class Proxy06 : Proxy {
		public delegate void FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5,ScrArg _6);
		FType f;
		public Proxy06(FType f) { this.f = f; }
		public override int Argc { get { return 6; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { f(argv[0],argv[1],argv[2],argv[3],argv[4],argv[5]); return null; }
	}
	public class Proxy07 : Proxy {
		public delegate void FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5,ScrArg _6,ScrArg _7);
		FType f;
		public Proxy07(FType f) { this.f = f; }
		public override int Argc { get { return 7; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { f(argv[0],argv[1],argv[2],argv[3],argv[4],argv[5],argv[6]); return null; }
	}
	public class Proxy08 : Proxy {
		public delegate void FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5,ScrArg _6,ScrArg _7,ScrArg _8);
		FType f;
		public Proxy08(FType f) { this.f = f; }
		public override int Argc { get { return 8; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { f(argv[0],argv[1],argv[2],argv[3],argv[4],argv[5],argv[6],argv[7]); return null; }
	}
	public class Proxy09 : Proxy {
		public delegate void FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5,ScrArg _6,ScrArg _7,ScrArg _8,ScrArg _9);
		FType f;
		public Proxy09(FType f) { this.f = f; }
		public override int Argc { get { return 9; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { f(argv[0],argv[1],argv[2],argv[3],argv[4],argv[5],argv[6],argv[7],argv[8]); return null; }
	}
	/// <summary>
	/// Void with ten arguments, the most any proxy takes; an argv shorter than ten throws before f
	/// runs.
	/// </summary>
	public class Proxy010 : Proxy {
		public delegate void FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5,ScrArg _6,ScrArg _7,ScrArg _8,ScrArg _9,ScrArg _10);
		FType f;
		public Proxy010(FType f) { this.f = f; }
		public override int Argc { get { return 10; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { f(argv[0],argv[1],argv[2],argv[3],argv[4],argv[5],argv[6],argv[7],argv[8],argv[9]); return null; }
	}
	/// <summary>
	/// Returns whatever f returns, null included, so a null result looks the same as a void
	/// proxy's.
	/// </summary>
	public class Proxy10 : Proxy {
		public delegate ScrArg FType();
		FType f;
		public Proxy10(FType f) { this.f = f; }
		public override int Argc { get { return 0; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { return f(); }
	}
	/// <summary>
	/// Has the same key as Proxy01 for one argument, so a void binding and a returning binding of
	/// one name can't both be kept.
	/// </summary>
	public class Proxy11 : Proxy {
		public delegate ScrArg FType(ScrArg _1);
		FType f;
		public Proxy11(FType f) { this.f = f; }
		public override int Argc { get { return 1; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { return f(argv[0]); }
	}
	public class Proxy12 : Proxy {
		public delegate ScrArg FType(ScrArg _1,ScrArg _2);
		FType f;
		public Proxy12(FType f) { this.f = f; }
		public override int Argc { get { return 2; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { return f(argv[0],argv[1]); }
	}
	public class Proxy13 : Proxy {
		public delegate ScrArg FType(ScrArg _1,ScrArg _2,ScrArg _3);
		FType f;
		public Proxy13(FType f) { this.f = f; }
		public override int Argc { get { return 3; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { return f(argv[0],argv[1],argv[2]); }
	}
	public class Proxy14 : Proxy {
		public delegate ScrArg FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4);
		FType f;
		public Proxy14(FType f) { this.f = f; }
		public override int Argc { get { return 4; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { return f(argv[0],argv[1],argv[2],argv[3]); }
	}
	public class Proxy15 : Proxy {
		public delegate ScrArg FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5);
		FType f;
		public Proxy15(FType f) { this.f = f; }
		public override int Argc { get { return 5; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { return f(argv[0],argv[1],argv[2],argv[3],argv[4]); }
	}
	public class Proxy16 : Proxy {
		public delegate ScrArg FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5,ScrArg _6);
		FType f;
		public Proxy16(FType f) { this.f = f; }
		public override int Argc { get { return 6; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { return f(argv[0],argv[1],argv[2],argv[3],argv[4],argv[5]); }
	}
	public class Proxy17 : Proxy {
		public delegate ScrArg FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5,ScrArg _6,ScrArg _7);
		FType f;
		public Proxy17(FType f) { this.f = f; }
		public override int Argc { get { return 7; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { return f(argv[0],argv[1],argv[2],argv[3],argv[4],argv[5],argv[6]); }
	}
	public class Proxy18 : Proxy {
		public delegate ScrArg FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5,ScrArg _6,ScrArg _7,ScrArg _8);
		FType f;
		public Proxy18(FType f) { this.f = f; }
		public override int Argc { get { return 8; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { return f(argv[0],argv[1],argv[2],argv[3],argv[4],argv[5],argv[6],argv[7]); }
	}
	public class Proxy19 : Proxy {
		public delegate ScrArg FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5,ScrArg _6,ScrArg _7,ScrArg _8,ScrArg _9);
		FType f;
		public Proxy19(FType f) { this.f = f; }
		public override int Argc { get { return 9; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { return f(argv[0],argv[1],argv[2],argv[3],argv[4],argv[5],argv[6],argv[7],argv[8]); }
	}
	/// <summary>
	/// Returning form with ten arguments, reading argv[0] through argv[9].
	/// </summary>
	public class Proxy110 : Proxy {
		public delegate ScrArg FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5,ScrArg _6,ScrArg _7,ScrArg _8,ScrArg _9,ScrArg _10);
		FType f;
		public Proxy110(FType f) { this.f = f; }
		public override int Argc { get { return 10; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { return f(argv[0],argv[1],argv[2],argv[3],argv[4],argv[5],argv[6],argv[7],argv[8],argv[9]); }
	}
	/// <summary>
	/// Stores f's enumerator in running. If f is an iterator method, none of its body runs until
	/// running is advanced.
	/// </summary>
	public class Proxy10E : Proxy {
		public delegate IEnumerator FType();
		FType f;
		public Proxy10E(FType f) { this.f = f; }
		public override int Argc { get { return 0; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { running = f(); return null; }
	}
	/// <summary>
	/// The call still returns null, so the script gets no value from a coroutine function.
	/// </summary>
	public class Proxy11E : Proxy {
		public delegate IEnumerator FType(ScrArg _1);
		FType f;
		public Proxy11E(FType f) { this.f = f; }
		public override int Argc { get { return 1; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { running = f(argv[0]); return null; }
	}
	public class Proxy12E : Proxy {
		public delegate IEnumerator FType(ScrArg _1,ScrArg _2);
		FType f;
		public Proxy12E(FType f) { this.f = f; }
		public override int Argc { get { return 2; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { running = f(argv[0],argv[1]); return null; }
	}
	/// <summary>
	/// As in every E proxy, a null enumerator from f is stored in running as it is.
	/// </summary>
	public class Proxy13E : Proxy {
		public delegate IEnumerator FType(ScrArg _1,ScrArg _2,ScrArg _3);
		FType f;
		public Proxy13E(FType f) { this.f = f; }
		public override int Argc { get { return 3; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { running = f(argv[0],argv[1],argv[2]); return null; }
	}
	public class Proxy14E : Proxy {
		public delegate IEnumerator FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4);
		FType f;
		public Proxy14E(FType f) { this.f = f; }
		public override int Argc { get { return 4; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { running = f(argv[0],argv[1],argv[2],argv[3]); return null; }
	}
	public class Proxy15E : Proxy {
		public delegate IEnumerator FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5);
		FType f;
		public Proxy15E(FType f) { this.f = f; }
		public override int Argc { get { return 5; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { running = f(argv[0],argv[1],argv[2],argv[3],argv[4]); return null; }
	}
	public class Proxy16E : Proxy {
		public delegate IEnumerator FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5,ScrArg _6);
		FType f;
		public Proxy16E(FType f) { this.f = f; }
		public override int Argc { get { return 6; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { running = f(argv[0],argv[1],argv[2],argv[3],argv[4],argv[5]); return null; }
	}
	/// <summary>
	/// Coroutine proxies stop at seven arguments; there is no E form for eight to ten.
	/// </summary>
	public class Proxy17E : Proxy {
		public delegate IEnumerator FType(ScrArg _1,ScrArg _2,ScrArg _3,ScrArg _4,ScrArg _5,ScrArg _6,ScrArg _7);
		FType f;
		public Proxy17E(FType f) { this.f = f; }
		public override int Argc { get { return 7; } }
		public override ScrArg call(ScrArg[] argv, ref IEnumerator running) { running = f(argv[0],argv[1],argv[2],argv[3],argv[4],argv[5],argv[6]); return null; }
	}

	/// <summary>
	/// Maps createKey(name, Argc) to its proxy; nothing here ever removes an entry.
	/// </summary>
	Dictionary<string, Proxy> collection_ = new Dictionary<string, Proxy>();

	public static string createKey(string name, int argc)
	{
		// createKey("wait", 2) gives "wait@@2", so the same name with another count is a separate
		// entry.
		return name + "@@" + argc;
	}

	/// <summary>
	/// 同じ名前・同じ引数の数の二度目の登録は捨て、最初のものを残す
	/// </summary>
	void regist(string name, Proxy proxy)
	{
		// The key uses the proxy's own Argc, not any count passed in by the binder.
		string key = createKey(name, proxy.Argc);
		if (!collection_.ContainsKey(key)) {
			collection_.Add(key, proxy);
		}
	}

	public bool isExist(string name, int argc)
	{
		return collection_.ContainsKey(createKey(name, argc));
	}

	/// <summary>
	/// Returns null when nothing is bound, so callers need to test the result before calling it.
	/// </summary>
	public Proxy getProxy(string name, int argc)
	{
		Proxy proxy;
		return collection_.TryGetValue(createKey(name, argc), out proxy) ? proxy : null;
	}

	/// <summary>
	/// bind and the first bindSA register the same Proxy00, so either can be used for a void
	/// function with no arguments.
	/// </summary>
	public void bind(string name, Proxy00.FType f) { regist(name, new Proxy00(f)); }
	public void bindSA(string name, Proxy00.FType f) { regist(name, new Proxy00(f)); }
	/// <summary>
	/// The delegate's parameter count and return type pick the overload, and with it the proxy and
	/// the key that are used.
	/// </summary>
	public void bindSA(string name, Proxy01.FType f) { regist(name, new Proxy01(f)); }
	public void bindSA(string name, Proxy02.FType f) { regist(name, new Proxy02(f)); }
	public void bindSA(string name, Proxy03.FType f) { regist(name, new Proxy03(f)); }
	public void bindSA(string name, Proxy04.FType f) { regist(name, new Proxy04(f)); }
	public void bindSA(string name, Proxy05.FType f) { regist(name, new Proxy05(f)); }
	public void bindSA(string name, Proxy06.FType f) { regist(name, new Proxy06(f)); }
	public void bindSA(string name, Proxy07.FType f) { regist(name, new Proxy07(f)); }
	public void bindSA(string name, Proxy08.FType f) { regist(name, new Proxy08(f)); }
	public void bindSA(string name, Proxy09.FType f) { regist(name, new Proxy09(f)); }
	public void bindSA(string name, Proxy010.FType f) { regist(name, new Proxy010(f)); }
	/// <summary>
	/// Returning overloads begin here; whichever of a void and a returning overload with the same
	/// name and count is registered first keeps the key.
	/// </summary>
	public void bindSA(string name, Proxy10.FType f) { regist(name, new Proxy10(f)); }
	public void bindSA(string name, Proxy11.FType f) { regist(name, new Proxy11(f)); }
	/// <summary>
	/// bindSA1r accepts only a Proxy11 delegate, so a call through it can't resolve to any other
	/// proxy.
	/// </summary>
	public void bindSA1r(string name, Proxy11.FType f) { regist(name, new Proxy11(f)); }
	public void bindSA(string name, Proxy12.FType f) { regist(name, new Proxy12(f)); }
	public void bindSA(string name, Proxy13.FType f) { regist(name, new Proxy13(f)); }
	public void bindSA(string name, Proxy14.FType f) { regist(name, new Proxy14(f)); }
	public void bindSA(string name, Proxy15.FType f) { regist(name, new Proxy15(f)); }
	public void bindSA(string name, Proxy16.FType f) { regist(name, new Proxy16(f)); }
	public void bindSA(string name, Proxy17.FType f) { regist(name, new Proxy17(f)); }
	public void bindSA(string name, Proxy18.FType f) { regist(name, new Proxy18(f)); }
	public void bindSA(string name, Proxy19.FType f) { regist(name, new Proxy19(f)); }
	/// <summary>
	/// Ten arguments is also the top for returning functions.
	/// </summary>
	public void bindSA(string name, Proxy110.FType f) { regist(name, new Proxy110(f)); }
	/// <summary>
	/// bindSAE shares the key space, so bindSAE("x", one-argument) after bindSA("x", one-argument)
	/// is dropped.
	/// </summary>
	public void bindSAE(string name, Proxy10E.FType f) { regist(name, new Proxy10E(f)); }
	public void bindSAE(string name, Proxy11E.FType f) { regist(name, new Proxy11E(f)); }
	public void bindSAE(string name, Proxy12E.FType f) { regist(name, new Proxy12E(f)); }
	public void bindSAE(string name, Proxy13E.FType f) { regist(name, new Proxy13E(f)); }
	public void bindSAE(string name, Proxy14E.FType f) { regist(name, new Proxy14E(f)); }
	public void bindSAE(string name, Proxy15E.FType f) { regist(name, new Proxy15E(f)); }
	public void bindSAE(string name, Proxy16E.FType f) { regist(name, new Proxy16E(f)); }
	/// <summary>
	/// Largest coroutine binding, with seven arguments.
	/// </summary>
	public void bindSAE(string name, Proxy17E.FType f) { regist(name, new Proxy17E(f)); }
}
}
