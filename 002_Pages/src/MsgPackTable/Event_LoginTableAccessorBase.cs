/*
 * Returns typed columns of one loaded table row, chosen by string key or uint keyHash: mostly text
 * fields, plus one int column and one float column. Each getter calls get for the row and returns
 * string.Empty or 0 when none is found. Numbers go through NumericalConvert, while text columns
 * are cast directly and so must already hold strings.
 */
using static Extensions;
using MsgPackTable;
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class Event_LoginTableAccessorBase : MsgPackTableAccessorBase
    {
        public Event_LoginTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
        
        //! ID（テーブル番号）
        public string getId(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        //! タイトル
        public string getTitle(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[724990059];
        }
        //! メッセージ
        public string getMessage(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[3065852031];
        }
        //! プライズ
        public string getPrize(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[1372097473];
        }
        //! バナー
        public string getBanner(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[1872607463];
        }
        //! ボーナスタイプ
        public int getBonusType(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            // A missing row and a stored 0 both give 0 here, so the two cannot be told apart from
            // the result.
            return NumericalConvert.ToInt32(row[2934643013]);
        }
        //! ソート優先度
        public float getSortPriority(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            // sortPriority comes back as a float. An unknown key returns the same 0 as a row whose
            // priority is stored as 0.
            return NumericalConvert.ToSingle(row[1244418545]);
        }
        /// <summary>
        /// prefabName has no description of its own but follows the same pattern, returning
        /// string.Empty when get finds no row.
        /// </summary>
        public string getPrefabName(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[1156851531];
        }
        /// <summary>
        /// The keyHash overloads mirror the string ones, reading identical column keys with
        /// identical defaults.
        /// </summary>
        public string getId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        public string getTitle(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[724990059];
        }
        public string getMessage(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[3065852031];
        }
        public string getPrize(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[1372097473];
        }
        public string getBanner(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[1872607463];
        }
        public int getBonusType(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToInt32(row[2934643013]);
        }
        public float getSortPriority(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToSingle(row[1244418545]);
        }
        public string getPrefabName(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[1156851531];
        }
    }
}
