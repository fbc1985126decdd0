/*
 * Reads bingo card rows: a mission string, a card size, twelve numbered prize slots, a loss-leader
 * array and several prefab strings. Each prize slot is split into a catalog-ID array and a count
 * array. The constructor gives the base accessor the table name with ".json" appended before any
 * getter is used. Each getter looks up one row with @get, by string key or by precomputed uint
 * hash, and reads one fixed numeric field key from it. Null rows give string.Empty for strings, 0f
 * for the size and null for every array. The string-key and hash-key overload groups repeat the
 * same field constants.
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class Bingo_CardTableAccessorBase : MsgPackTableAccessorBase
	{
		/// <summary>
		/// Example: new Bingo_CardTableAccessorBase("Bingo_Card") calls reset("Bingo_Card.json",
		/// "Bingo_Card", false).
		/// </summary>
		public Bingo_CardTableAccessorBase(string tableName, bool isResources = false)
		{
			this.reset(tableName + ".json", tableName, isResources);
		}

		/// <summary>
		/// Reads the same id field constant used by getId in the other table accessors alongside
		/// this one.
		/// </summary>
		public string getId (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return string.Empty;
			return (string)result[3208210256u];
		}

		/// <summary>
		/// Returns the mission field as the stored string. Nothing here resolves it against another
		/// table.
		/// </summary>
		public string getCardMission (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return string.Empty;
			return (string)result[3570827095u];
		}

		/// <summary>
		/// Converted with NumericalConvert.ToSingle; a null row gives 0f, the same as a stored
		/// zero.
		/// </summary>
		public float getCardSize (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return 0f;
			return PMath.NumericalConvert.ToSingle(result[1248401007u]);
		}

		/// <summary>
		/// Prize 1 catalog IDs. The matching counts come from getPrize1Counts under a different
		/// field, and nothing here checks that the two arrays have the same length.
		/// </summary>
		public IArray<uint> getPrize1CatalogIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[672096108u];
			return new MsgPackArray<uint>(result2);
		}

		/// <summary>
		/// Every array getter builds a new MsgPackArray&lt;uint&gt; around the row's array on each
		/// call rather than returning a shared instance.
		/// </summary>
		public IArray<uint> getPrize1Counts (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[703101135u];
			return new MsgPackArray<uint>(result2);
		}

		/// <summary>
		/// Prize slots 2 through 12 repeat the slot 1 pattern, each with its own pair of field
		/// constants. The constants follow no order by slot number, so each slot's keys are listed
		/// explicitly.
		/// </summary>
		public IArray<uint> getPrize2CatalogIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[2985113965u];
			return new MsgPackArray<uint>(result2);
		}

		/// <summary>
		/// Counts for prize slot 2, stored separately from its catalog IDs under their own field
		/// constant.
		/// </summary>
		public IArray<uint> getPrize2Counts (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[402678354u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize3CatalogIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[1885595309u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize3Counts (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[3195496934u];
			return new MsgPackArray<uint>(result2);
		}

		/// <summary>
		/// Slot 4 works like the others: a null row gives null, and otherwise the field is cast to
		/// Array and wrapped.
		/// </summary>
		public IArray<uint> getPrize4CatalogIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[1499001646u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize4Counts (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[2077251432u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize5CatalogIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[2564173038u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize5Counts (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[3718733020u];
			return new MsgPackArray<uint>(result2);
		}

		/// <summary>
		/// Slot 6 catalog IDs; as in every slot, only the field constant differs from the
		/// neighbouring getters.
		/// </summary>
		public IArray<uint> getPrize6CatalogIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[20204271u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize6Counts (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[3964618305u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize7CatalogIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[3233453359u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize7Counts (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[1245203957u];
			return new MsgPackArray<uint>(result2);
		}

		/// <summary>
		/// Slot 8 catalog IDs, paired by slot number with getPrize8Counts.
		/// </summary>
		public IArray<uint> getPrize8CatalogIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[1396859369u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize8Counts (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[3161472284u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize9CatalogIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[2462891561u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize9Counts (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[436680360u];
			return new MsgPackArray<uint>(result2);
		}

		/// <summary>
		/// Slots 10 to 12 have no special handling; they differ from the lower slots only in their
		/// field constants.
		/// </summary>
		public IArray<uint> getPrize10CatalogIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[59696078u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize10Counts (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[1319770229u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize11CatalogIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[3254795278u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize11Counts (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[3906802625u];
			return new MsgPackArray<uint>(result2);
		}

		/// <summary>
		/// Slot 12 is the highest prize slot this accessor exposes.
		/// </summary>
		public IArray<uint> getPrize12CatalogIds (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[1541560847u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize12Counts (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[3644131676u];
			return new MsgPackArray<uint>(result2);
		}

		/// <summary>
		/// Banner is returned as the stored string; string.Empty signals a null row.
		/// </summary>
		public string getBanner (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return string.Empty;
			return (string)result[1872607463u];
		}

		/// <summary>
		/// The only signed-byte array in this table: elements are exposed as sbyte through
		/// MsgPackArray&lt;sbyte&gt;, and a null row returns null.
		/// </summary>
		public IArray<sbyte> getLossLeaders (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return null;
			Array result2 = (Array)result[2882080505u];
			return new MsgPackArray<sbyte>(result2);
		}

		/// <summary>
		/// The four prefab getters return stored strings unchanged, and a null row gives
		/// string.Empty.
		/// </summary>
		public string getBodyPrefab (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return string.Empty;
			return (string)result[2289539230u];
		}

		public string getElemPrefab (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return string.Empty;
			return (string)result[203229025u];
		}

		public string getElemBodyPrefab (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return string.Empty;
			return (string)result[1117636665u];
		}

		public string getLinePrefab (string key)
		{
			Map result = this.@get(key);
			if (result == null)
				return string.Empty;
			return (string)result[3558489045u];
		}

		/// <summary>
		/// The hash-keyed overloads start here. Each mirrors its string-key counterpart above with
		/// the same field constant and fallback, so both must be edited together.
		/// </summary>
		public string getId (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return string.Empty;
			return (string)result[3208210256u];
		}

		public string getCardMission (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return string.Empty;
			return (string)result[3570827095u];
		}

		public float getCardSize (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return 0f;
			return PMath.NumericalConvert.ToSingle(result[1248401007u]);
		}

		/// <summary>
		/// Same prize 1 catalog field as the string overload, looked up by key hash instead of key
		/// string.
		/// </summary>
		public IArray<uint> getPrize1CatalogIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[672096108u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize1Counts (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[703101135u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize2CatalogIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[2985113965u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize2Counts (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[402678354u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize3CatalogIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[1885595309u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize3Counts (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[3195496934u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize4CatalogIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[1499001646u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize4Counts (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[2077251432u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize5CatalogIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[2564173038u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize5Counts (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[3718733020u];
			return new MsgPackArray<uint>(result2);
		}

		/// <summary>
		/// Slot 6 by hash; the field constant matches getPrize6CatalogIds(string).
		/// </summary>
		public IArray<uint> getPrize6CatalogIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[20204271u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize6Counts (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[3964618305u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize7CatalogIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[3233453359u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize7Counts (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[1245203957u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize8CatalogIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[1396859369u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize8Counts (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[3161472284u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize9CatalogIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[2462891561u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize9Counts (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[436680360u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize10CatalogIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[59696078u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize10Counts (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[1319770229u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize11CatalogIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[3254795278u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize11Counts (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[3906802625u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize12CatalogIds (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[1541560847u];
			return new MsgPackArray<uint>(result2);
		}

		public IArray<uint> getPrize12Counts (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[3644131676u];
			return new MsgPackArray<uint>(result2);
		}

		public string getBanner (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return string.Empty;
			return (string)result[1872607463u];
		}

		/// <summary>
		/// Hash-keyed twin of getLossLeaders(string), also typed sbyte.
		/// </summary>
		public IArray<sbyte> getLossLeaders (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return null;
			Array result2 = (Array)result[2882080505u];
			return new MsgPackArray<sbyte>(result2);
		}

		public string getBodyPrefab (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return string.Empty;
			return (string)result[2289539230u];
		}

		public string getElemPrefab (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return string.Empty;
			return (string)result[203229025u];
		}

		public string getElemBodyPrefab (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return string.Empty;
			return (string)result[1117636665u];
		}

		/// <summary>
		/// Last hash-keyed getter; it uses the same prefab field as getLinePrefab(string).
		/// </summary>
		public string getLinePrefab (uint keyHash)
		{
			Map result = this.@get(keyHash);
			if (result == null)
				return string.Empty;
			return (string)result[3558489045u];
		}
	}
}
