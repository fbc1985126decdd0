/*
 * Reads one row of a loaded table by string key or uint keyHash and returns its text columns or
 * its lists. Each getter calls get and returns string.Empty or null on a missing row. Text is cast
 * directly, while list columns are wrapped in a new MsgPackArray on every call, as strings or as
 * floats.
 */
using static Extensions;
using MsgPackTable;
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class Evo_CompareTableAccessorBase : MsgPackTableAccessorBase
    {
        public Evo_CompareTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
        
        //! ID（テーブル番号）
        public string getId(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        //! 変更箇所対象
        public IArray<string> getItemPattern(string key){ 
            Map row = get(key);
            if(row == null) return null;
            return new MsgPackArray<string>((Array)row[332093278]);
        }
        //! 変更値
        public IArray<float> getItemValue(string key){ 
            Map row = get(key);
            if(row == null) return null;
            // The itemValue floats are returned independently of the itemPattern strings. No
            // length check links them, so matching entries by index depends on the data having
            // equal lengths.
            return new MsgPackArray<float>((Array)row[1235436496]);
        }
        public string getEvoType(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[2404619639];
        }
        /// <summary>
        /// evoDesc uses the same column key as getEvoDesc in the recipe accessor, but the value
        /// comes from this table's own row.
        /// </summary>
        public string getEvoDesc(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[137915914];
        }
        public IArray<string> getSpecial(string key){ 
            Map row = get(key);
            if(row == null) return null;
            return new MsgPackArray<string>((Array)row[1282097123]);
        }
        public string getId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        public IArray<string> getItemPattern(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return null;
            return new MsgPackArray<string>((Array)row[332093278]);
        }
        public IArray<float> getItemValue(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return null;
            return new MsgPackArray<float>((Array)row[1235436496]);
        }
        public string getEvoType(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[2404619639];
        }
        public string getEvoDesc(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[137915914];
        }
        public IArray<string> getSpecial(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return null;
            return new MsgPackArray<string>((Array)row[1282097123]);
        }
    }
}
