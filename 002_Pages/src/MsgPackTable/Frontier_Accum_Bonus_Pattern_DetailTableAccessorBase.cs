/*
 * Reads two fields from rows of a detail table, an id and a list of catalog ids, by string key or
 * uint key hash. The constructor first hands reset the ".json" file name, the table name and the
 * resources flag.
 */
namespace MsgPackTable
{
	using ParameterTable;

	public class Frontier_Accum_Bonus_Pattern_DetailTableAccessorBase : MsgPackTableAccessorBase
	{
		public Frontier_Accum_Bonus_Pattern_DetailTableAccessorBase(string tableName, bool isResources = false)
		{
			this.reset(tableName + ".json", tableName, isResources);
		}
		/// <summary>
		/// The id is converted to float with ToSingle, and a missing row gives 0.
		/// </summary>
		public float getId(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(data[(uint)3208210256u]);
		}
		public IArray<string> getCatalogIds(string key)
		{
			var data = this.get(key) as Map;
			if(data == null)
			{
				return default(IArray<string>);
			}
			// Catalog ids are wrapped as strings here, unlike the uint catalog ids of the Festa
			// tables, and a missing row gives null.
			var array = (Array)data[(uint)3807003316u];
			return new MsgPackArray<string>(array);
		}
		public float getId(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(float);
			}
			return PMath.NumericalConvert.ToSingle(data[(uint)3208210256u]);
		}
		public IArray<string> getCatalogIds(uint keyHash)
		{
			var data = this.get(keyHash) as Map;
			if(data == null)
			{
				return default(IArray<string>);
			}
			var array = (Array)data[(uint)3807003316u];
			return new MsgPackArray<string>(array);
		}
	}
}
