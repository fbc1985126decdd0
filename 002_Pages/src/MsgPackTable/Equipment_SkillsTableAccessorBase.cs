/*
 * Reads two columns of one loaded table by string key or uint keyHash: a text id and a list of
 * catalog ids held as strings. Each getter looks the row up with get and returns string.Empty or
 * null when it is missing. Otherwise the id is cast directly and the list is wrapped in a new
 * MsgPackArray on each call.
 */
using static Extensions;
using MsgPackTable;
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class Equipment_SkillsTableAccessorBase : MsgPackTableAccessorBase
    {
        public Equipment_SkillsTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
        
        //! Equipment_Skills.idにアクセスします
        public string getId(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        //! Equipment_Skills.catalogIdsにアクセスします
        public IArray<string> getCatalogIds(string key){ 
            Map row = get(key);
            if(row == null) return null;
            return new MsgPackArray<string>((Array)row[3807003316]);
        }
        public string getId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        public IArray<string> getCatalogIds(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return null;
            return new MsgPackArray<string>((Array)row[3807003316]);
        }
    }
}
