/*
 * Supplies typed columns of one loaded table row, chosen by string key or uint keyHash. Most
 * columns are text, such as names, banner and script file names and BGM, alongside two boolean
 * switches and one float mode. Each getter first fetches the row with get and returns
 * string.Empty, false or 0 when no row exists. Text and bools are cast directly from the stored
 * value, while the mode passes through NumericalConvert to float.
 */
using static Extensions;
using MsgPackTable;
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class FestaTableAccessorBase : MsgPackTableAccessorBase
    {
        public FestaTableAccessorBase(string tableName, bool isResources = false)
        {
            // Appends ".json" to tableName, so a tableName of "f" passes "f.json" to reset, with
            // the bare name and isResources alongside.
            reset(tableName + ".json", tableName, isResources);
        }
        
        //! フェスタID
        public string getId(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        //! フェスタ開催名
        public string getName(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[1579384326];
        }
        //! ストーリー系バナー
        public string getStoryBanner(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            // Each banner getter reads its own column. string.Empty comes back both for a missing
            // row and for a column stored as an empty string.
            return (string)row[1045033454];
        }
        //! メインフロー用フェスタバナー
        public string getMainFroBanner(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[4129000613];
        }
        //! HOMEバナー
        public string getHomeBanner(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[3925059805];
        }
        //! トップページに出すバナー
        public string getTopBanner(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[1997994041];
        }
        //! BGM
        public string getBgm(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[2913806041];
        }
        //! フェスタシナリオファイル
        public string getScriptName(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            // The scenario file name is returned as raw text; this getter only reads the column.
            return (string)row[3009687997];
        }
        //! プロローグシナリオファイル
        public string getPrologueScriptName(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[2240508503];
        }
        //! フェスタショップボタン 表示するにはTrue
        public bool getShowShopButton(string key){ 
            Map row = get(key);
            if(row == null) return false;
            // The shop button flag is cast directly as bool. A missing row returns false, which
            // reads as the button not being shown.
            return (bool)row[1120478720];
        }
        //! フェスタリワードけんボタンを使用するならTrue
        public bool getEnableFestaReward(string key){ 
            Map row = get(key);
            if(row == null) return false;
            // This is likewise false when the row is missing, so an unknown festa reads as having
            // the reward button disabled.
            return (bool)row[3637539156];
        }
        /// <summary>
        /// bodyPrefab is plain text with the empty-string default.
        /// </summary>
        public string getBodyPrefab(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[2289539230];
        }
        public float getMode(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            // mode is the only numeric column here and is converted to float. 0 is returned for a
            // missing row as well as for a stored 0.
            return NumericalConvert.ToSingle(row[2546616235]);
        }
        /// <summary>
        /// The keyHash overloads read the same column keys with the same defaults. Only the row
        /// lookup goes through the uint overload of get.
        /// </summary>
        public string getId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        public string getName(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[1579384326];
        }
        public string getStoryBanner(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[1045033454];
        }
        public string getMainFroBanner(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[4129000613];
        }
        public string getHomeBanner(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[3925059805];
        }
        public string getTopBanner(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[1997994041];
        }
        public string getBgm(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[2913806041];
        }
        public string getScriptName(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[3009687997];
        }
        public string getPrologueScriptName(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[2240508503];
        }
        public bool getShowShopButton(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return false;
            return (bool)row[1120478720];
        }
        public bool getEnableFestaReward(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return false;
            return (bool)row[3637539156];
        }
        public string getBodyPrefab(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[2289539230];
        }
        public float getMode(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToSingle(row[2546616235]);
        }
    }
}
