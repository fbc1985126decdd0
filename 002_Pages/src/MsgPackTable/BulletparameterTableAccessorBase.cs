/*
 * Gives typed read access to the rows of a bullet parameter table loaded through
 * MsgPackTableAccessorBase. Every getter exists twice, once taking a string key and once taking a
 * uint keyHash, and each passes its key to the inherited get. When get returns null, the getter
 * falls back to a fixed default: string.Empty for text, zero for numbers and null for arrays.
 * Otherwise it reads one column of the returned ParameterTable.Map: numbers go through
 * PMath.NumericalConvert into the declared type, text is cast to string, and lists are cast to
 * ParameterTable.Array and returned as a new ParameterTable.MsgPackArray. The string overloads of
 * the float-array getters name their column by text, and all other columns use numeric keys.
 */
namespace MsgPackTable
{
    /// <summary>
    /// Declares no fields of its own. The loaded table and the get lookup that every getter starts
    /// from come from MsgPackTableAccessorBase, so each getter costs one row lookup plus one column
    /// read.
    /// </summary>
    public class BulletparameterTableAccessorBase : MsgPackTableAccessorBase
    {
        /// <summary>
        /// Passes reset the file name tableName + ".json", the bare tableName and the isResources
        /// flag; for tableName "T" and the default flag the call is reset("T.json", "T", false). No
        /// other setup happens here, so what the getters can find is decided by reset.
        /// </summary>
        public BulletparameterTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }

        /// <summary>
        /// Returns the row's id text. A missing row gives string.Empty, so an empty result can mean
        /// either an unknown key or a row whose id is empty.
        /// </summary>
        public string getId(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[3208210256u];
        }

        /// <summary>
        /// Hands the stored value to NumericalConvert.ToSByte as an object, so the converter
        /// receives whatever numeric type the row holds. A missing row returns 0, the same as a
        /// stored 0, so callers cannot tell the two apart from the result.
        /// </summary>
        public sbyte getUsage(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[3505086064u]);
        }

        /// <summary>
        /// Reads the group column as sbyte in the same way as getUsage; 0 stands for both a stored
        /// group 0 and an unknown key.
        /// </summary>
        public sbyte getGroupId(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[3984689328u]);
        }

        /// <summary>
        /// Same lookup and sbyte conversion as getUsage, applied to the contact attack column; 0
        /// when key has no row.
        /// </summary>
        public sbyte getContactAttack(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[3883848862u]);
        }

        /// <summary>
        /// Returns the override effect set text. string.Empty comes back when no row exists;
        /// otherwise the stored value goes through the string cast.
        /// </summary>
        public string getOverrideEffectSet(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[459210489u];
        }

        /// <summary>
        /// The effect, muzzle effect and end-of-life effect ids are three separate text columns,
        /// each read by its own numeric key. Each one falls back to string.Empty when the whole row
        /// is missing.
        /// </summary>
        public string getEffectId(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[2336216447u];
        }

        public string getMuzzleEffectId(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[1442013845u];
        }

        public string getEndLifeTimeEffectId(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[2595505208u];
        }

        /// <summary>
        /// Unlike the scalar getters, this overload finds its column by the text "effectScale"
        /// instead of a numeric key. The column is cast to ParameterTable.Array and a new
        /// MsgPackArray&lt;float&gt; is built from it on every call. A missing row returns null
        /// rather than an empty array, so callers must test for null before reading elements.
        /// </summary>
        public ParameterTable.IArray<float> getEffectScale(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[(object)"effectScale"];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// Same pattern as getEffectScale, reading the column named "muzzleEffectScale"; null when
        /// key has no row.
        /// </summary>
        public ParameterTable.IArray<float> getMuzzleEffectScale(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[(object)"muzzleEffectScale"];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// Same pattern as getEffectScale, reading the column named "endLifeTimeEffectScale"; null
        /// when key has no row.
        /// </summary>
        public ParameterTable.IArray<float> getEndLifeTimeEffectScale(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[(object)"endLifeTimeEffectScale"];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// Converts the stored radius with NumericalConvert.ToSingle, so a whole number stored in
        /// the table still comes back as a float. A missing row yields 0f.
        /// </summary>
        public float getCollisionRadius(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[2126494519u]);
        }

        /// <summary>
        /// A second radius kept in its own column, with no fallback to getCollisionRadius. For an
        /// unknown key both return 0f, and for a known key each returns its own stored value.
        /// </summary>
        public float getCollisionRadius2(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[2719392953u]);
        }

        /// <summary>
        /// Returns the stored angle converted to float and nothing more; whatever unit the table
        /// uses is passed through without conversion.
        /// </summary>
        public float getAngle(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[8471817u]);
        }

        /// <summary>
        /// No clamping or scaling is applied, so a stored ratio of 1.5 comes back as 1.5f and a
        /// missing row as 0f.
        /// </summary>
        public float getDamageRatio(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[3916001578u]);
        }

        /// <summary>
        /// Converted to byte, which is unsigned, whereas usage, group and hit delete are converted
        /// to sbyte; a missing row gives 0.
        /// </summary>
        public byte getKnockBackType(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte((object)row[733266175u]);
        }

        /// <summary>
        /// Knock-back force is a float column read independently of getKnockBackType; nothing here
        /// relates the two values.
        /// </summary>
        public float getKnockBackForce(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[4169113182u]);
        }

        /// <summary>
        /// Blow-out time and the blow-out force read by the next getter are separate float columns,
        /// each 0f when key has no row.
        /// </summary>
        public float getBlowOutTime(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[2260179869u]);
        }

        public float getBlowOutForce(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[529136333u]);
        }

        /// <summary>
        /// Read as sbyte through NumericalConvert.ToSByte; 0 when no row matches key.
        /// </summary>
        public sbyte getHitDelete(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[1515036840u]);
        }

        /// <summary>
        /// Float column converted with ToSingle and returned as stored; 0f without a row.
        /// </summary>
        public float getHitDelay(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[1573419524u]);
        }

        /// <summary>
        /// The value is converted to float rather than an integer type, so any rounding to a whole
        /// number is left to the caller; 0f for a missing row.
        /// </summary>
        public float getHitCountMax(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[403397918u]);
        }

        /// <summary>
        /// Converted to int with NumericalConvert.ToInt32; 0 for a missing row.
        /// </summary>
        public int getHitLife(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32((object)row[2653391805u]);
        }

        /// <summary>
        /// Hit effect id text; string.Empty for an unknown key, otherwise the cast value.
        /// </summary>
        public string getHitEffectId(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[373691314u];
        }

        /// <summary>
        /// Float array found by the column name "hitEffectScale" and returned as a new
        /// MsgPackArray&lt;float&gt;, or null without a row.
        /// </summary>
        public ParameterTable.IArray<float> getHitEffectScale(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[(object)"hitEffectScale"];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// Unlike the float-array getters among the string overloads, this one indexes the row by a
        /// numeric key, the same key its uint overload uses. It builds a MsgPackArray&lt;uint&gt;
        /// from the array, or returns null when no row matches.
        /// </summary>
        public ParameterTable.IArray<uint> getHitSeIds(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[741124294u];
            return new ParameterTable.MsgPackArray<uint>(values);
        }

        /// <summary>
        /// Float array found by the column name "hitStop"; null for a missing row, so callers must
        /// check before reading elements.
        /// </summary>
        public ParameterTable.IArray<float> getHitStop(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[(object)"hitStop"];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// Float ratio read as stored with no range check, so a table value above 1 or below 0 is
        /// returned unchanged.
        /// </summary>
        public float getSpDampRatio(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[2146546218u]);
        }

        /// <summary>
        /// Separate float column from getSpDampRatio; 0f when key is unknown.
        /// </summary>
        public float getSpDampResetTime(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[720484498u]);
        }

        /// <summary>
        /// Converted to int, wider than the sbyte used by getEventDirType and the other sbyte
        /// columns; 0 for a missing row.
        /// </summary>
        public int getEventType(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32((object)row[1883776062u]);
        }

        /// <summary>
        /// sbyte column read like getUsage; 0 without a row.
        /// </summary>
        public sbyte getEventDirType(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[1204016371u]);
        }

        /// <summary>
        /// Returns the event bullet id text as stored; no lookup of that id is done here.
        /// </summary>
        public string getEventBulletId(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[1447390842u];
        }

        /// <summary>
        /// Converted to uint with NumericalConvert.ToUInt32; 0u for a missing row.
        /// </summary>
        public uint getEventBulletSeId(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32((object)row[1795233112u]);
        }

        /// <summary>
        /// Float column converted with ToSingle; 0f for an unknown key.
        /// </summary>
        public float getScaleEaseTime(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[1707697456u]);
        }

        /// <summary>
        /// sbyte column read like getUsage; 0 when no row matches key.
        /// </summary>
        public sbyte getSkillEventType(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[2664533519u]);
        }

        /// <summary>
        /// Like getHitSeIds, this string overload reads its array by a numeric key rather than a
        /// name. It returns a MsgPackArray&lt;uint&gt;, or null without a row.
        /// </summary>
        public ParameterTable.IArray<uint> getSkillEventIds(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[3370832321u];
            return new ParameterTable.MsgPackArray<uint>(values);
        }

        /// <summary>
        /// Read as byte, unlike the sbyte columns such as getSkillEventType; 0 for a missing row.
        /// </summary>
        public byte getScaleEaseType(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte((object)row[2256775772u]);
        }

        /// <summary>
        /// The three scale ease arrays (value, start value and end value) are found by their column
        /// names "scaleEaseValue", "scaleEaseStartValue" and "scaleEaseEndValue". All three return
        /// null when key has no row.
        /// </summary>
        public ParameterTable.IArray<float> getScaleEaseValue(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[(object)"scaleEaseValue"];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        public ParameterTable.IArray<float> getScaleEaseStartValue(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[(object)"scaleEaseStartValue"];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        public ParameterTable.IArray<float> getScaleEaseEndValue(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[(object)"scaleEaseEndValue"];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// Float array found by the column name "shakeParams"; the number of elements is whatever
        /// the table stores, and nothing here checks it.
        /// </summary>
        public ParameterTable.IArray<float> getShakeParams(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[(object)"shakeParams"];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// The first and second attributes are two byte columns read the same way; each gives 0
        /// when key has no row.
        /// </summary>
        public byte getAttribute1st(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte((object)row[1496654447u]);
        }

        public byte getAttribute2nd(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte((object)row[3114852430u]);
        }

        /// <summary>
        /// Text column returned as stored; string.Empty without a row.
        /// </summary>
        public string getBadStatusWreak(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[2847728247u];
        }

        public sbyte getSetoffType(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[2022930625u]);
        }

        /// <summary>
        /// Float array found by the column name "setoffValues"; its length is not checked against
        /// anything here.
        /// </summary>
        public ParameterTable.IArray<float> getSetoffValues(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[(object)"setoffValues"];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// sbyte column read like getSetoffType but from its own key; 0 without a row.
        /// </summary>
        public sbyte getSetoffDeleteType(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[3712234518u]);
        }

        public sbyte getShellEffectType(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[205950034u]);
        }

        /// <summary>
        /// Float array found by the column name "shellEffectParams"; null for a missing row.
        /// </summary>
        public ParameterTable.IArray<float> getShellEffectParams(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[(object)"shellEffectParams"];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// Converted to uint with ToUInt32; 0u without a row.
        /// </summary>
        public uint getBallisticsId(string key)
        {
            ParameterTable.Map row = get(key);
            if (row == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32((object)row[1570709354u]);
        }

        /// <summary>
        /// From here on, each getter repeats the one above with the same name but takes a uint
        /// keyHash, which is passed to the get overload for that type. Scalar and text columns use
        /// the same numeric keys and defaults as the string versions, while the float arrays are
        /// read by numeric keys instead of names.
        /// </summary>
        public string getId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[3208210256u];
        }

        /// <summary>
        /// Same column and sbyte conversion as getUsage(string); 0 when get finds no row for
        /// keyHash.
        /// </summary>
        public sbyte getUsage(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[3505086064u]);
        }

        public sbyte getGroupId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[3984689328u]);
        }

        public sbyte getContactAttack(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[3883848862u]);
        }

        public string getOverrideEffectSet(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[459210489u];
        }

        /// <summary>
        /// Effect id text from the same column as the string overload; string.Empty without a row.
        /// </summary>
        public string getEffectId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[2336216447u];
        }

        public string getMuzzleEffectId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[1442013845u];
        }

        public string getEndLifeTimeEffectId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[2595505208u];
        }

        /// <summary>
        /// Reads the scale array by a numeric column key, where getEffectScale(string) uses the
        /// name "effectScale". The result is a new MsgPackArray&lt;float&gt;, or null when keyHash
        /// matches no row.
        /// </summary>
        public ParameterTable.IArray<float> getEffectScale(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[3771157858u];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// Numeric-key counterpart of getMuzzleEffectScale(string); null without a row.
        /// </summary>
        public ParameterTable.IArray<float> getMuzzleEffectScale(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[2112138798u];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// Numeric-key counterpart of getEndLifeTimeEffectScale(string); null without a row.
        /// </summary>
        public ParameterTable.IArray<float> getEndLifeTimeEffectScale(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[2267166661u];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// Float radius read with ToSingle from the same key as the string overload; 0f when
        /// keyHash matches no row.
        /// </summary>
        public float getCollisionRadius(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[2126494519u]);
        }

        /// <summary>
        /// Second radius from its own column, read the same way and with no fallback to
        /// getCollisionRadius.
        /// </summary>
        public float getCollisionRadius2(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[2719392953u]);
        }

        public float getAngle(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[8471817u]);
        }

        /// <summary>
        /// Returns the stored ratio unchanged as float; 0f for an unknown keyHash, the same value a
        /// stored 0 would give.
        /// </summary>
        public float getDamageRatio(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[3916001578u]);
        }

        /// <summary>
        /// byte column, unsigned as in the string overload; 0 without a row.
        /// </summary>
        public byte getKnockBackType(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte((object)row[733266175u]);
        }

        public float getKnockBackForce(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[4169113182u]);
        }

        public float getBlowOutTime(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[2260179869u]);
        }

        public float getBlowOutForce(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[529136333u]);
        }

        public sbyte getHitDelete(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[1515036840u]);
        }

        public float getHitDelay(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[1573419524u]);
        }

        /// <summary>
        /// Float result, as in the string overload; 0f without a row.
        /// </summary>
        public float getHitCountMax(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[403397918u]);
        }

        /// <summary>
        /// int via ToInt32; 0 for an unknown keyHash.
        /// </summary>
        public int getHitLife(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32((object)row[2653391805u]);
        }

        public string getHitEffectId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[373691314u];
        }

        /// <summary>
        /// Numeric-key version of getHitEffectScale(string); builds a MsgPackArray&lt;float&gt; or
        /// returns null.
        /// </summary>
        public ParameterTable.IArray<float> getHitEffectScale(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[3452563900u];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// Uses the same numeric column key as getHitSeIds(string), so both overloads read the
        /// identical column; null without a row.
        /// </summary>
        public ParameterTable.IArray<uint> getHitSeIds(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[741124294u];
            return new ParameterTable.MsgPackArray<uint>(values);
        }

        /// <summary>
        /// Numeric-key version of getHitStop(string); null when no row matches.
        /// </summary>
        public ParameterTable.IArray<float> getHitStop(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[1052550133u];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        public float getSpDampRatio(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[2146546218u]);
        }

        public float getSpDampResetTime(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[720484498u]);
        }

        /// <summary>
        /// int column via ToInt32; 0 for a missing row.
        /// </summary>
        public int getEventType(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32((object)row[1883776062u]);
        }

        public sbyte getEventDirType(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[1204016371u]);
        }

        public string getEventBulletId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[1447390842u];
        }

        /// <summary>
        /// uint column via ToUInt32; 0u for a missing row.
        /// </summary>
        public uint getEventBulletSeId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32((object)row[1795233112u]);
        }

        public float getScaleEaseTime(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0f;
            }
            return PMath.NumericalConvert.ToSingle((object)row[1707697456u]);
        }

        public sbyte getSkillEventType(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[2664533519u]);
        }

        /// <summary>
        /// Same numeric column key as getSkillEventIds(string); returns a MsgPackArray&lt;uint&gt;
        /// or null.
        /// </summary>
        public ParameterTable.IArray<uint> getSkillEventIds(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[3370832321u];
            return new ParameterTable.MsgPackArray<uint>(values);
        }

        public byte getScaleEaseType(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte((object)row[2256775772u]);
        }

        /// <summary>
        /// The three scale ease arrays in this overload are read by numeric keys rather than the
        /// names used by the string overloads; each gives null without a row.
        /// </summary>
        public ParameterTable.IArray<float> getScaleEaseValue(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[1024622714u];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        public ParameterTable.IArray<float> getScaleEaseStartValue(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[1636905182u];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        public ParameterTable.IArray<float> getScaleEaseEndValue(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[2708271429u];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// Numeric-key version of getShakeParams(string); the element count is not checked.
        /// </summary>
        public ParameterTable.IArray<float> getShakeParams(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[3904905652u];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// byte column via ToByte; 0 without a row.
        /// </summary>
        public byte getAttribute1st(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte((object)row[1496654447u]);
        }

        public byte getAttribute2nd(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToByte((object)row[3114852430u]);
        }

        /// <summary>
        /// Text column; string.Empty when keyHash matches no row.
        /// </summary>
        public string getBadStatusWreak(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return string.Empty;
            }
            return (string)row[2847728247u];
        }

        public sbyte getSetoffType(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[2022930625u]);
        }

        /// <summary>
        /// Numeric-key version of getSetoffValues(string); null without a row.
        /// </summary>
        public ParameterTable.IArray<float> getSetoffValues(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[131202070u];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        public sbyte getSetoffDeleteType(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[3712234518u]);
        }

        public sbyte getShellEffectType(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0;
            }
            return PMath.NumericalConvert.ToSByte((object)row[205950034u]);
        }

        /// <summary>
        /// Numeric-key version of getShellEffectParams(string); null without a row.
        /// </summary>
        public ParameterTable.IArray<float> getShellEffectParams(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return null;
            }
            ParameterTable.Array values = (ParameterTable.Array)row[1376003338u];
            return new ParameterTable.MsgPackArray<float>(values);
        }

        /// <summary>
        /// uint via ToUInt32, from the same column as getBallisticsId(string); 0u without a row.
        /// </summary>
        public uint getBallisticsId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if (row == null)
            {
                return 0u;
            }
            return PMath.NumericalConvert.ToUInt32((object)row[1570709354u]);
        }
    }
}
