/*
 * Reads typed fields of one row from a MsgPack table. Each getter finds the row through the
 * inherited get by string key or uint key, then indexes the row Map with a fixed uint column key.
 * Numbers are converted to int through NumericalConvert, text is cast, and list cells are wrapped
 * as MsgPackArray. A missing row gives 0, string.Empty or null.
 */
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class Achievement_MissionTableAccessorBase : MsgPackTableAccessorBase
    {
        public Achievement_MissionTableAccessorBase(string tableName, bool isResources = false)
        {
            // As in the other accessors, reset gets the name with ".json" appended and the bare
            // name.
            reset(tableName + ".json", tableName, isResources);
        }

        public string getId(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[3208210256u];
        }

        public int getCategory(string key)
        {
            Map row = get(key);

            // A missing row and a stored 0 both give 0, so category 0 cannot signal absence.
            return row == null ? 0 : NumericalConvert.ToInt32(row[105650625u]);
        }

        public int getValue1(string key)
        {
            Map row = get(key);

            return row == null ? 0 : NumericalConvert.ToInt32(row[2725604442u]);
        }

        public IArray<string> getRewardCatalogIds(string key)
        {
            Map row = get(key);
            
            // The cell must be a MsgPack Array, or the cast throws. A missing row returns null
            // rather than an empty array, so callers must null-check before reading it.
            return row == null ? null : new MsgPackArray<string>((Array)row[4282576858u]);
        }

        public IArray<uint> getRewardAmounts(string key)
        {
            Map row = get(key);
            
            // Amounts come from a different column than the catalog ids, and nothing here checks
            // that the two arrays have equal length, so pairing them by index depends on the table
            // data.
            return row == null ? null : new MsgPackArray<uint>((Array)row[3613806940u]);
        }

        public int getGem(string key)
        {
            Map row = get(key);

            return row == null ? 0 : NumericalConvert.ToInt32(row[2572191408u]);
        }

        public int getPlayerExp(string key)
        {
            Map row = get(key);

            return row == null ? 0 : NumericalConvert.ToInt32(row[3243516948u]);
        }

        public int getGold(string key)
        {
            Map row = get(key);

            return row == null ? 0 : NumericalConvert.ToInt32(row[1202265425u]);
        }

        public int getEnergy(string key)
        {
            Map row = get(key);

            return row == null ? 0 : NumericalConvert.ToInt32(row[2534504849u]);
        }

        public string getPlatformId(string key)
        {
            Map row = get(key);

            return row == null ? string.Empty : (string)row[2220926705u];
        }

        public string getId(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? string.Empty : (string)row[3208210256u];
        }

        public int getCategory(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0 : NumericalConvert.ToInt32(row[105650625u]);
        }

        public int getValue1(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0 : NumericalConvert.ToInt32(row[2725604442u]);
        }

        public IArray<string> getRewardCatalogIds(uint keyHash)
        {
            Map row = get(keyHash);
            
            // Follows the string overload: null on a missing row, and a throw if the cell is not
            // an Array.
            return row == null ? null : new MsgPackArray<string>((Array)row[4282576858u]);
        }

        public IArray<uint> getRewardAmounts(uint keyHash)
        {
            Map row = get(keyHash);
            
            return row == null ? null : new MsgPackArray<uint>((Array)row[3613806940u]);
        }

        public int getGem(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0 : NumericalConvert.ToInt32(row[2572191408u]);
        }

        public int getPlayerExp(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0 : NumericalConvert.ToInt32(row[3243516948u]);
        }

        public int getGold(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0 : NumericalConvert.ToInt32(row[1202265425u]);
        }

        public int getEnergy(uint keyHash)
        {
            Map row = get(keyHash);

            return row == null ? 0 : NumericalConvert.ToInt32(row[2534504849u]);
        }

        public string getPlatformId(uint keyHash)
        {
            Map row = get(keyHash);

            // Follows the same text rule as the string overload: a missing row gives string.Empty.
            return row == null ? string.Empty : (string)row[2220926705u];
        }
    }
}
