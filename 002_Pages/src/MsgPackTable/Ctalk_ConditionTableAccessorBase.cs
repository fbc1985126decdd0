/*
 * Gives access to a condition table in the same way as the other accessors, with one difference.
 * Each getter indexes the fetched row by a string column name such as "id" or "area" instead of a
 * uint constant. The constructor loads tableName + ".json" with reset. Every getter has a
 * string-key and a uint keyHash overload that read the same column name. A missing row yields
 * string.Empty, or 0f for the single float column.
 */
namespace MsgPackTable
{
	public class Ctalk_ConditionTableAccessorBase : MsgPackTableAccessorBase
	{
		public Ctalk_ConditionTableAccessorBase(string tableName, bool isResources = false)
		{
			reset(tableName + ".json", tableName, isResources);
		}

		public string getId(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			// The column is addressed by the literal name "id". Renaming a column in the data
			// requires changing the string in both overloads.
			return (string)value["id"];
		}

		public float getArea(string key)
		{
			var value = @get(key);
			if (value == null) {
				return 0f;
			}

			// The only numeric column here, converted with ToSingle. A missing row gives 0f.
			return PMath.NumericalConvert.ToSingle(value["area"]);
		}

		public string getCheck_func(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value["check_func"];
		}

		public string getArg1(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value["arg1"];
		}

		public string getArg2(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value["arg2"];
		}

		public string getScriptFile(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value["scriptFile"];
		}

		public string getScriptLabel(string key)
		{
			var value = @get(key);
			if (value == null) {
				return string.Empty;
			}

			return (string)value["scriptLabel"];
		}

		/// <summary>
		/// The uint-key overloads mirror the string-key getters above. They use the same literal
		/// column names and the same empty-string and 0f results for a missing row.
		/// </summary>
		public string getId(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value["id"];
		}

		public float getArea(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return 0f;
			}

			return PMath.NumericalConvert.ToSingle(value["area"]);
		}

		public string getCheck_func(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value["check_func"];
		}

		public string getArg1(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value["arg1"];
		}

		public string getArg2(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value["arg2"];
		}

		public string getScriptFile(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value["scriptFile"];
		}

		public string getScriptLabel(uint keyHash)
		{
			var value = @get(keyHash);
			if (value == null) {
				return string.Empty;
			}

			return (string)value["scriptLabel"];
		}
	}
}
