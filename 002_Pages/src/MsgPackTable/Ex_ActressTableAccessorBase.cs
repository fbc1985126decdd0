/*
 * Gives typed access to one row of a loaded table, chosen by string key or by uint keyHash,
 * covering profile text, display settings and a few layout sizes. Every getter fetches the row
 * through get and returns string.Empty or 0 when it is missing, so a missing row returns a default
 * instead of failing here. Text columns are cast straight to string. Numbers pass through
 * NumericalConvert to uint, float or byte depending on the column.
 */
using static Extensions;
using MsgPackTable;
using ParameterTable;
using PMath;

namespace MsgPackTable
{
    public class Ex_ActressTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Builds the file name by appending ".json". For a tableName of "a", reset receives
        /// "a.json", "a" and the isResources flag, which defaults to false.
        /// </summary>
        public Ex_ActressTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }
        
        //! id
        public string getId(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        //! 誕生日
        public string getBirthday(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            // Birthday is kept as text and returned as stored; no date parsing happens here.
            return (string)row[1191818290];
        }
        //! 歳
        public string getAge(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            // Age is stored and returned as text, not a number. Any formatting in the data passes
            // through unchanged, and a missing row gives an empty string rather than 0.
            return (string)row[2704281778];
        }
        //! 血液型
        public string getBlood(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[3205612991];
        }
        //! 職業
        public string getJob(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[4225294584];
        }
        //! 趣味
        public string getHobby(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[962917175];
        }
        //! 目標
        public string getGoal(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[4242336558];
        }
        //! ここでバイトしてる理由
        public string getReason(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[1001949196];
        }
        //! アピールポイント
        public string getAppeal(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[2524529489];
        }
        //! 女優のフルネーム
        public string getFullName(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            // fullName is separate from the name read by getHandleName; both are plain text cast
            // directly from the row.
            return (string)row[827839120];
        }
        //! cvID
        public uint getCvId(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            // cvId is converted to uint, so a missing row returns 0. The result alone does not
            // tell that apart from a stored id of 0.
            return NumericalConvert.ToUInt32(row[869253662]);
        }
        /// <summary>
        /// namePlate is a text column with no description. It is separate from the numeric
        /// getNameplateId and the float getNameplateOffset further down.
        /// </summary>
        public string getNamePlate(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[2865517107];
        }
        //! ハンドルアイコンのテクスチャファイル名
        public string getHandleIcon(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[440143247];
        }
        //! ハンドルアイコンの名前
        public string getHandleName(string key){ 
            Map row = get(key);
            if(row == null) return string.Empty;
            return (string)row[562780754];
        }
        //! モデルの高さ
        public float getModelHeight(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            // Model height, desk height and keyboard length are all read as floats. 0 stands for a
            // missing row as well as for a stored zero.
            return NumericalConvert.ToSingle(row[1184509010]);
        }
        /// <summary>
        /// deskHeight follows the same float conversion and 0 default as modelHeight.
        /// </summary>
        public float getDeskHeight(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            return NumericalConvert.ToSingle(row[3309291361]);
        }
        //! キーボード片方の長さ
        public float getKeyboardLength(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            return NumericalConvert.ToSingle(row[4256317172]);
        }
        public byte getResumeHeight(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            // resumeHeight is converted to a byte, unlike the neighbouring float sizes, so only
            // whole values from 0 to 255 fit the return type.
            return NumericalConvert.ToByte(row[3828272333]);
        }
        /// <summary>
        /// nameplateOffset is a float, kept apart from the uint nameplate id read below.
        /// </summary>
        public float getNameplateOffset(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            return NumericalConvert.ToSingle(row[4034076817]);
        }
        //! ネームプレートのsprite指定に吐くID
        public uint getNameplateId(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            // 0 also results when the row is missing, and callers see it as an ordinary id of 0.
            return NumericalConvert.ToUInt32(row[2483979594]);
        }
        //! 再生するモーション指定
        public uint getMotionSetting(string key){ 
            Map row = get(key);
            if(row == null) return 0;
            // motionSetting comes back as a plain uint code; this getter does no further
            // interpretation.
            return NumericalConvert.ToUInt32(row[4101677974]);
        }
        /// <summary>
        /// Each keyHash overload repeats its string counterpart with the same column key and the
        /// same default. It differs only in the get overload used for the row lookup.
        /// </summary>
        public string getId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[3208210256];
        }
        public string getBirthday(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[1191818290];
        }
        public string getAge(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[2704281778];
        }
        public string getBlood(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[3205612991];
        }
        public string getJob(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[4225294584];
        }
        public string getHobby(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[962917175];
        }
        public string getGoal(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[4242336558];
        }
        public string getReason(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[1001949196];
        }
        public string getAppeal(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[2524529489];
        }
        public string getFullName(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[827839120];
        }
        public uint getCvId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToUInt32(row[869253662]);
        }
        public string getNamePlate(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[2865517107];
        }
        public string getHandleIcon(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[440143247];
        }
        public string getHandleName(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return string.Empty;
            return (string)row[562780754];
        }
        public float getModelHeight(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToSingle(row[1184509010]);
        }
        public float getDeskHeight(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToSingle(row[3309291361]);
        }
        public float getKeyboardLength(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToSingle(row[4256317172]);
        }
        public byte getResumeHeight(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            // Like the string version, this converts the stored value to a byte.
            return NumericalConvert.ToByte(row[3828272333]);
        }
        public float getNameplateOffset(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToSingle(row[4034076817]);
        }
        public uint getNameplateId(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToUInt32(row[2483979594]);
        }
        public uint getMotionSetting(uint keyHash){ 
            Map row = get(keyHash);
            if(row == null) return 0;
            return NumericalConvert.ToUInt32(row[4101677974]);
        }
    }
}
