/*
 * Reads the "id" and "jp" text columns of rows in a JSON table, found by string key or uint key
 * through the inherited get. A missing row gives string.Empty, so it looks the same as an empty
 * cell. A non-string cell makes the cast throw.
 */
namespace JsonTable
{
    public class JSON_MessageTableAccessorBase : JsonTableAccessorBase
    {
        public JSON_MessageTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }

        public string getId(string key)
        {
            var row = get(key);

            return row == null ? string.Empty : (string)row["id"];
        }

        public string getJp(string key)
        {
            var row = get(key);

            return row == null ? string.Empty : (string)row["jp"];
        }

        public string getId(uint keyHash)
        {
            var row = get(keyHash);

            return row == null ? string.Empty : (string)row["id"];
        }

        public string getJp(uint keyHash)
        {
            var row = get(keyHash);

            return row == null ? string.Empty : (string)row["jp"];
        }
    }
}
