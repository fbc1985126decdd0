/*
 * Reads one row of a loaded table by string key or uint keyHash and returns its id, its expression
 * type and two boolean flags. Each getter fetches the row with get and returns string.Empty or
 * false when it is missing. Text and flags are cast directly rather than converted, so the flag
 * columns must already hold booleans.
 */
using static Extensions;
using MsgPackTable;
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class FacialsettingTableAccessorBase : MsgPackTableAccessorBase
    {
        public FacialsettingTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
        
        //! ID（テーブル番号）
        public string getId(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        //! 表情の種類
        public string getType(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[2363381545];
        }
        //! 表情同期させる場合にtrue
        public bool getSyncFlag(string key){ 
            Map row = get(key);
            if(row == null) return false;
            // A missing row gives false, the same result as a stored false, so an unknown key
            // reads as not synced. getCoexistenceFlag below behaves the same way.
            return (bool)row[2195924205];
        }
        //! 他表情と組み合わせる場合にtrue
        public bool getCoexistenceFlag(string key){ 
            Map row = get(key);
            if(row == null) return false;
            return (bool)row[945359372];
        }
        public string getId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        public string getType(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[2363381545];
        }
        public bool getSyncFlag(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return false;
            return (bool)row[2195924205];
        }
        public bool getCoexistenceFlag(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return false;
            return (bool)row[945359372];
        }
    }
}
