/*
 * Reads one row of a loaded table by string key or uint keyHash and returns a numeric id or one of
 * three text columns. Each getter fetches the row with get and returns 0 or string.Empty when it
 * is missing. The id passes through NumericalConvert to uint, while text values are cast directly.
 */
using static Extensions;
using MsgPackTable;
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class EventTableAccessorBase : MsgPackTableAccessorBase
    {
        public EventTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
        
        //! 対応番号
        public uint getId(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            // Here the column under 3208210256 is converted to uint, whereas several other
            // accessors read the same key as a string. Each table's own data decides which form is
            // stored.
            return NumericalConvert.ToUInt32(row[3208210256]);
        }
        //! 名称
        public string getName(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[1579384326];
        }
        //! 説明文
        public string getDesc(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[196455508];
        }
        //! 短い説明文
        public string getShortDesc(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[2443991567];
        }
        public uint getId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToUInt32(row[3208210256]);
        }
        public string getName(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[1579384326];
        }
        public string getDesc(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[196455508];
        }
        public string getShortDesc(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[2443991567];
        }
    }
}
