/*
 * Reads consumable item rows and converts each column to its own type. Id becomes uint and
 * DurationMinute becomes float through NumericalConvert. The text columns are read with a direct
 * string cast. EffectType and EffectValue become ushort and float arrays, each wrapped in a new
 * MsgPackArray. A null row map yields 0, string.Empty or null depending on the return type.
 * EffectType and EffectValue are separate arrays from the same row, so any pairing by index
 * depends on the data keeping their lengths equal.
 */
namespace MsgPackTable
{
    using System;
    using ParameterTable;
    using PMath;
    
    
    /// <summary>
    /// Item_Consume Table Accessor Base Class
    /// アイテムのRowデータ
    /// </summary>
    public class Item_ConsumeTableAccessorBase : MsgPackTableAccessorBase
    {
        
        /// <summary>
        /// Gives the base tableName + ".json" as the file and tableName as the second argument.
        /// isResources defaults to false.
        /// </summary>
        public Item_ConsumeTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        
        /// <summary>
        /// Id is numeric here, unlike the string Id of the home tables, and is turned into a uint
        /// by NumericalConvert.ToUInt32. A null row gives 0, which callers cannot tell apart from a
        /// stored 0.
        /// </summary>
        public uint getId(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToUInt32(value[3208210256]);
        }

        public string getName(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1579384326]));
        }

        public string getDesc(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[196455508]));
        }

        public string getShortDesc(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[2443991567]));
        }

        /// <summary>
        /// Reading is plain text returned by direct cast, with string.Empty for a null row.
        /// </summary>
        public string getReading(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3239771201]));
        }
        
        /// <summary>
        /// Converts the duration to float through NumericalConvert.ToSingle and returns 0 for a
        /// null row.
        /// </summary>
        public float getDurationMinute(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToSingle(value[3216406627]);
        }

        /// <summary>
        /// Returns null for a null row. Otherwise it returns a new MsgPackArray&lt;ushort&gt;
        /// around the stored array.
        /// </summary>
        public IArray<ushort> getEffectType(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if (value == null)
            {
                return null;
            }

            global::ParameterTable.Array inArray = ((global::ParameterTable.Array)(value[3148712418]));
            return new global::ParameterTable.MsgPackArray<ushort>(inArray);
        }
        
        public IArray<float> getEffectValue(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return null;
            }
            // Unlike every other getter here, this string-key version indexes the row by the
            // literal column name "effectValue". Its keyHash overload below uses a numeric key
            // instead, so a renamed column must be updated in both places.
            global::ParameterTable.Array inArray = ((global::ParameterTable.Array)(value["effectValue"]));
            return new global::ParameterTable.MsgPackArray<float>(inArray);
        }

        /// <summary>
        /// The keyHash overloads repeat the string-key getters with the same numeric column keys.
        /// </summary>
        public uint getId(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToUInt32(value[3208210256]);
        }
        
        public string getName(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1579384326]));
        }
        
        public string getDesc(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[196455508]));
        }
        
        public string getShortDesc(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[2443991567]));
        }
        
        public string getReading(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[3239771201]));
        }
        
        public float getDurationMinute(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToSingle(value[3216406627]);
        }
        
        public IArray<ushort> getEffectType(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if (value == null)
            {
                return null;
            }
            global::ParameterTable.Array inArray = ((global::ParameterTable.Array)(value[3148712418]));
            return new global::ParameterTable.MsgPackArray<ushort>(inArray);
        }
        
        public IArray<float> getEffectValue(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return null;
            }
            // Looks up the column by numeric key, whereas getEffectValue(string) uses the literal
            // name.
            global::ParameterTable.Array inArray = ((global::ParameterTable.Array)(value[301347026]));
            return new global::ParameterTable.MsgPackArray<float>(inArray);
        }
    }
}
