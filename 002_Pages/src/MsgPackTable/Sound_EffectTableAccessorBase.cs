/*
 * Exposes typed getters over the columns of one table row, built on MsgPackTableAccessorBase. The
 * constructor calls reset once with the table name and its .json form. Each getter then asks get
 * for the row map, by string key or by uint keyHash, and reads one column from it under a fixed
 * numeric field key. A missing row gives a default (0, false or string.Empty) rather than an
 * error, so callers cannot tell an absent row from one that stores that default. Both overloads of
 * a getter read the same field key, so a change to one must be made in the other as well.
 */
namespace MsgPackTable
{
	public class Sound_EffectTableAccessorBase : global::MsgPackTableAccessorBase
	{
		/// <summary>
		/// Passes tableName with .json appended as the first argument and the bare name as the
		/// second, so "se" becomes ("se.json", "se", false) when isResources is left at its
		/// default.
		/// </summary>
		public Sound_EffectTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		/// <summary>
		/// The column goes through NumericalConvert.ToSingle instead of an unbox, because a direct
		/// (float) cast throws InvalidCastException unless the boxed value is exactly a float.
		/// </summary>
		public float getId(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[3208210256u]);
		}

		/// <summary>
		/// The (string) cast passes a stored null through as null, so this can return null even
		/// though a missing row yields string.Empty.
		/// </summary>
		public string getKey(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[2324736937u];
		}

		public string getFileName(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[2620999259u];
		}

		public string getBundleName(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[3347438054u];
		}

		public float getVolume(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[3113930206u]);
		}

		/// <summary>
		/// Unlike the numeric columns, this one is unboxed directly, so the stored value must be a
		/// boxed bool; a null or any other type throws at the cast.
		/// </summary>
		public bool getLoop(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return false;
			}
			return (bool)map[2707365358u];
		}

		public float getLowCent(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[142701995u]);
		}

		public float getHighCent(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[2937742123u]);
		}

		public float getStepCent(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[2509950480u]);
		}

		public float getDelaySec(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[2274710345u]);
		}

		public bool getIsLowLatency(string key)
		{
			global::ParameterTable.Map map = get(key);
			if (map == null)
			{
				return false;
			}
			return (bool)map[1842217164u];
		}

		/// <summary>
		/// The uint overloads repeat the string-key ones but find the row with get(uint); each
		/// reads the same field key as its string twin.
		/// </summary>
		public float getId(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[3208210256u]);
		}

		public string getKey(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[2324736937u];
		}

		public string getFileName(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[2620999259u];
		}

		public string getBundleName(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return string.Empty;
			}
			return (string)map[3347438054u];
		}

		public float getVolume(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[3113930206u]);
		}

		public bool getLoop(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return false;
			}
			return (bool)map[2707365358u];
		}

		public float getLowCent(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[142701995u]);
		}

		public float getHighCent(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[2937742123u]);
		}

		public float getStepCent(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[2509950480u]);
		}

		public float getDelaySec(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return 0f;
			}
			return global::PMath.NumericalConvert.ToSingle(map[2274710345u]);
		}

		public bool getIsLowLatency(uint keyHash)
		{
			global::ParameterTable.Map map = get(keyHash);
			if (map == null)
			{
				return false;
			}
			return (bool)map[1842217164u];
		}
	}
}
