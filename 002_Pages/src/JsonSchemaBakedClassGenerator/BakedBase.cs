/*
 * Wraps one parsed JSON value, a tree of string-keyed dictionaries, object lists and boxed
 * primitives, and lets derived classes read it as typed values. The As* properties convert the
 * whole wrapped value. The asMap* and getPropertyAs* methods first view it as a map and convert
 * one entry, and the asArray* methods view it as a list and convert one element. Every conversion
 * goes through the private cast helpers, which accept only specific boxed types and throw
 * InvalidCastException otherwise. Typed maps and lists are rebuilt on every access, so each
 * repeated read pays the conversion cost again.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace JsonSchemaBakedClassGenerator
{
	public abstract class BakedBase
	{
		/// <summary>
		/// Kept exactly as given, and null is allowed; every accessor reads it afresh instead of
		/// caching a converted form.
		/// </summary>
		private object json_ = null;
		public BakedBase(object json)
		{
			json_ = json;
		}

		public object CoreJson
		{
			get
			{
				return this.json_;
			}
		}

		protected long AsInteger
		{
			get
			{
				return BakedBase.castInteger(this.json_);
			}
		}

		protected double AsNumber
		{
			get
			{
				return BakedBase.castNumber(this.json_);
			}
		}

		protected bool AsBoolean
		{
			get
			{
				return BakedBase.castBoolean(this.json_);
			}
		}

		protected string AsString
		{
			get
			{
				return BakedBase.castString(this.json_);
			}
		}

		protected Dictionary<string, long> AsMapInteger
		{
			get
			{
				return BakedBase.castMapInteger(this.json_);
			}
		}

		protected Dictionary<string, double> AsMapNumber
		{
			get
			{
				return BakedBase.castMapNumber(this.json_);
			}
		}

		protected Dictionary<string, bool> AsMapBoolean
		{
			get
			{
				return BakedBase.castMapBoolean(this.json_);
			}
		}

		protected Dictionary<string, string> AsMapString
		{
			get
			{
				return BakedBase.castMapString(this.json_);
			}
		}

		protected Dictionary<string, object> AsMapAny
		{
			get
			{
				// Returns the wrapped dictionary itself when the value is one, so edits made
				// through this map change the wrapped JSON; any other value yields a fresh empty
				// map.
				return BakedBase.castMapAny(this.json_);
			}
		}

		protected IList<long> AsArrayInteger
		{
			get
			{
				return BakedBase.castArrayInteger(this.json_);
			}
		}

		protected IList<double> AsArrayNumber
		{
			get
			{
				return BakedBase.castArrayNumber(this.json_);
			}
		}

		protected IList<bool> AsArrayBoolean
		{
			get
			{
				return BakedBase.castArrayBoolean(this.json_);
			}
		}

		protected IList<string> AsArrayString
		{
			get
			{
				return BakedBase.castArrayString(this.json_);
			}
		}

		protected IList<object> AsArrayAny
		{
			get
			{
				// Throws InvalidCastException unless the wrapped value is an IList<object>; a null
				// value comes back as null.
				return BakedBase.castArrayAny(this.json_);
			}
		}

		protected object AsAny
		{
			get
			{
				return this.json_;
			}
		}

		/// <summary>
		/// A missing key throws KeyNotFoundException; if the wrapped value is not a map, AsMapAny
		/// is empty, so every key counts as missing.
		/// </summary>
		protected long getPropertyAsInteger(string key)
		{
			return BakedBase.castInteger(AsMapAny[key]);
		}

		protected double getPropertyAsNumber(string key)
		{
			return BakedBase.castNumber(AsMapAny[key]);
		}

		protected bool getPropertyAsBoolean(string key)
		{
			return BakedBase.castBoolean(AsMapAny[key]);
		}

		protected string getPropertyAsString(string key)
		{
			return BakedBase.castString(this.AsMapAny[key]);
		}

		protected long asMapInteger(string key)
		{
			return BakedBase.castInteger(AsMapAny[key]);
		}

		protected double asMapNumber(string key)
		{
			return BakedBase.castNumber(AsMapAny[key]);
		}

		protected bool asMapBoolean(string key)
		{
			return BakedBase.castBoolean(AsMapAny[key]);
		}

		protected string asMapString(string key)
		{
			return BakedBase.castString(this.AsMapAny[key]);
		}

		protected Dictionary<string, long> asMapMapInteger(string key)
		{
			return BakedBase.castMapInteger(AsMapAny[key]);
		}

		protected Dictionary<string, double> asMapMapNumber(string key)
		{
			return BakedBase.castMapNumber(AsMapAny[key]);
		}

		protected Dictionary<string, bool> asMapMapBoolean(string key)
		{
			return BakedBase.castMapBoolean(AsMapAny[key]);
		}

		protected Dictionary<string, string> asMapMapString(string key)
		{
			return BakedBase.castMapString(AsMapAny[key]);
		}

		protected Dictionary<string, object> asMapMapAny(string key)
		{
			return BakedBase.castMapAny(AsMapAny[key]);
		}

		protected IList<long> asMapArrayInteger(string key)
		{
			return BakedBase.castArrayInteger(this.AsMapAny[key]);
		}

		protected IList<double> asMapArrayNumber(string key)
		{
			return BakedBase.castArrayNumber(this.AsMapAny[key]);
		}

		protected IList<bool> asMapArrayBoolean(string key)
		{
			return BakedBase.castArrayBoolean(this.AsMapAny[key]);
		}

		protected IList<string> asMapArrayString(string key)
		{
			return BakedBase.castArrayString(this.AsMapAny[key]);
		}

		protected IList<object> asMapArrayAny(string key)
		{
			return BakedBase.castArrayAny(this.AsMapAny[key]);
		}

		protected object asMapAny(string key)
		{
			return this.AsMapAny[key];
		}

		/// <summary>
		/// The index must lie inside the list; each element is converted on its own, so other
		/// elements may hold different types.
		/// </summary>
		protected long asArrayInteger(int index)
		{
			return BakedBase.castInteger(this.AsArrayAny[index]);
		}

		protected double asArrayNumber(int index)
		{
			return BakedBase.castNumber(this.AsArrayAny[index]);
		}

		protected bool asArrayBoolean(int index)
		{
			return BakedBase.castBoolean(this.AsArrayAny[index]);
		}

		protected string asArrayString(int index)
		{
			return BakedBase.castString(this.AsArrayAny[index]);
		}

		protected object asArrayAny(int index)
		{
			return this.AsArrayAny[index];
		}

		/// <summary>
		/// Unboxing needs the exact boxed type, hence one test per type: long, int, short and sbyte
		/// widen to long, while byte, unsigned types, floating values and null all throw
		/// InvalidCastException.
		/// </summary>
		private static long castInteger(object src)
		{
			if (src is long)
			{
				return (long)src;
			}
			else if (src is int)
			{
				return (int)src;
			}
			else if (src is short)
			{
				return (short)src;
			}
			else if (src is sbyte)
			{
				return (sbyte)src;
			}
			throw new InvalidCastException();
		}

		/// <summary>
		/// Tries the floating types first, then the same signed integers as castInteger; a boxed
		/// long such as 9007199254740993 comes back as 9007199254740992, because double cannot hold
		/// every long exactly.
		/// </summary>
		private static double castNumber(object src)
		{
			if (src is double)
			{
				return (double)src;
			}
			else if (src is float)
			{
				return (float)src;
			}
			else if (src is long)
			{
				return (long)src;
			}
			else if (src is int)
			{
				return (int)src;
			}
			else if (src is short)
			{
				return (short)src;
			}
			else if (src is sbyte)
			{
				return (sbyte)src;
			}
			throw new InvalidCastException();
		}

		/// <summary>
		/// A number counts as true only when it equals 1: a boxed int 1 gives true, while 0, 2 or
		/// -1 all give false.
		/// </summary>
		private static bool castBoolean(object src)
		{
			if (src is bool)
			{
				return (bool)src;
			}
			else if (src is long)
			{
				return (long)src == 1L;
			}
			else if (src is int)
			{
				return (int)src == 1;
			}
			else if (src is short)
			{
				return (short)src == 1;
			}
			else if (src is sbyte)
			{
				return (sbyte)src == 1;
			}
			throw new InvalidCastException();
		}

		/// <summary>
		/// Null passes through as null; any non-string value throws InvalidCastException.
		/// </summary>
		private static string castString(object src)
		{
			return (string)src;
		}

		/// <summary>
		/// Builds a new dictionary on each call; a value that fails castInteger throws and the
		/// partial result is dropped. The keys come from a dictionary, so Add never meets a
		/// duplicate.
		/// </summary>
		private static Dictionary<string, long> castMapInteger(object src)
		{
			var result = new Dictionary<string, long>();
			foreach (var pair in BakedBase.castMapAny(src))
			{
				result.Add(pair.Key, BakedBase.castInteger(pair.Value));
			}
			return result;
		}

		private static Dictionary<string, double> castMapNumber(object src)
		{
			var result = new Dictionary<string, double>();
			foreach (var pair in BakedBase.castMapAny(src))
			{
				result.Add(pair.Key, BakedBase.castNumber(pair.Value));
			}
			return result;
		}

		private static Dictionary<string, bool> castMapBoolean(object src)
		{
			var result = new Dictionary<string, bool>();
			foreach (var pair in BakedBase.castMapAny(src))
			{
				result.Add(pair.Key, BakedBase.castBoolean(pair.Value));
			}
			return result;
		}

		private static Dictionary<string, string> castMapString(object src)
		{
			var result = new Dictionary<string, string>();
			foreach (var pair in BakedBase.castMapAny(src))
			{
				result.Add(pair.Key, BakedBase.castString(pair.Value));
			}
			return result;
		}

		private static Dictionary<string, object> castMapAny(object src)
		{
			// The as test turns null, lists and primitives into an empty dictionary instead of
			// throwing.
			var dict = src as Dictionary<string, object>;
			return dict != null ? dict : new Dictionary<string, object>();
		}

		private static IList<long> castArrayInteger(object src)
		{
			var data = BakedBase.castArrayAny(src);
			// ToList converts every element now, so a bad element throws here rather than during
			// later enumeration.
			return data.Select<object, long>(BakedBase.castInteger).ToList();
		}

		private static IList<double> castArrayNumber(object src)
		{
			var data = BakedBase.castArrayAny(src);
			return data.Select<object, double>(BakedBase.castNumber).ToList();
		}

		private static IList<bool> castArrayBoolean(object src)
		{
			var data = BakedBase.castArrayAny(src);
			return data.Select<object, bool>(BakedBase.castBoolean).ToList();
		}

		private static IList<string> castArrayString(object src)
		{
			var data = BakedBase.castArrayAny(src);
			return data.Select<object, string>(BakedBase.castString).ToList();
		}

		private static IList<object> castArrayAny(object src)
		{
			return (IList<object>)src;
		}
	}
}
