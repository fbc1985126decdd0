/*
 * Looks up a row of one loaded table by string key or uint keyHash and returns either its id
 * column or its Jp message text, both cast directly to string. When get finds no row, each getter
 * returns string.Empty, so an unknown code yields an empty message rather than an exception.
 */
using static Extensions;
using MsgPackTable;
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class Error_MessageTableAccessorBase : MsgPackTableAccessorBase
    {
        public Error_MessageTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
        
        //! エラーコード
        public string getId(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        //! メッセージ
        public string getJp(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[2395922670];
        }
        public string getId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        public string getJp(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[2395922670];
        }
    }
}
