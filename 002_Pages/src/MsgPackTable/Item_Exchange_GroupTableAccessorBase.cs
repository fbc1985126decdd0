/*
 * Reads exchange group rows with mixed column types. Id becomes uint and SortPriority becomes
 * float through NumericalConvert. The name and banner columns come back as strings, Enable as a
 * bool, and Resource and FilterId as uint arrays. Each getter fetches the row map by string key or
 * uint keyHash. When the map is null it returns a fallback that depends on the type: 0,
 * string.Empty, false or null. Both array getters cast the stored value to ParameterTable.Array
 * and wrap it in a new MsgPackArray<uint> on every call.
 */
namespace MsgPackTable
{
    using System;
    using ParameterTable;
    using PMath;
    
    
    /// <summary>
    /// Item_Exchange_Group Table Accessor Base Class
    /// ユーザーが持つリソース交換リスト
    /// </summary>
    public class Item_Exchange_GroupTableAccessorBase : MsgPackTableAccessorBase
    {
        
        /// <summary>
        /// Gives the base tableName + ".json" as the file and tableName as the second argument.
        /// isResources defaults to false.
        /// </summary>
        public Item_Exchange_GroupTableAccessorBase(string tableName, bool isResources = false)
        {
            this.reset(tableName + ".json", tableName, isResources);
        }
        
        /// <summary>
        /// Converts the stored Id to uint and returns 0 for a null row.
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

        /// <summary>
        /// Converts the priority to float. A null row gives 0, the same value as a stored priority
        /// of 0.
        /// </summary>
        public float getSortPriority(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToSingle(value[1244418545]);
        }
        
        public string getExchangeName(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[235973736]));
        }

        /// <summary>
        /// Casts the stored column straight to ParameterTable.Array inside the constructor call. A
        /// null row returns null instead of an empty array.
        /// </summary>
        public IArray<uint> getResource(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if (value == null)
            {
                return null;
            }
            return new global::ParameterTable.MsgPackArray<uint>((global::ParameterTable.Array)value[3163681814]);
        }

        /// <summary>
        /// The list banner and top banner are separate text columns. Each returns string.Empty for
        /// a null row.
        /// </summary>
        public string getListBanner(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[999998798]));
        }

        public string getTopBanner(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1997994041]));
        }
        
        /// <summary>
        /// Enable is read with a plain bool cast, not through NumericalConvert. A null row gives
        /// false, so an unknown key reads as disabled.
        /// </summary>
        public bool getEnable(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if ((value == null))
            {
                return false;
            }
            return ((bool)(value[4087400498]));
        }

        /// <summary>
        /// Same shape as getResource but for a different column. The two arrays are independent and
        /// need not share a length.
        /// </summary>
        public IArray<uint> getFilterId(string key)
        {
            global::ParameterTable.Map value = this.get(key);
            if (value == null)
            {
                return null;
            }
            return new global::ParameterTable.MsgPackArray<uint>((global::ParameterTable.Array)value[772086863]);
        }

        /// <summary>
        /// The keyHash overloads repeat the string-key getters with identical column keys,
        /// differing only in the get overload used.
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
        
        public float getSortPriority(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return 0;
            }
            return global::PMath.NumericalConvert.ToSingle(value[1244418545]);
        }
        
        public string getExchangeName(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[235973736]));
        }
        
        public IArray<uint> getResource(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if (value == null)
            {
                return null;
            }
            return new global::ParameterTable.MsgPackArray<uint>((global::ParameterTable.Array)value[3163681814]);
        }
        
        public string getListBanner(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[999998798]));
        }
        
        public string getTopBanner(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return string.Empty;
            }
            return ((string)(value[1997994041]));
        }
        
        /// <summary>
        /// keyHash form of getEnable; false again covers a null row.
        /// </summary>
        public bool getEnable(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if ((value == null))
            {
                return false;
            }
            return ((bool)(value[4087400498]));
        }
        
        /// <summary>
        /// Returns null for a null row, like getFilterId(string).
        /// </summary>
        public IArray<uint> getFilterId(uint keyHash)
        {
            global::ParameterTable.Map value = this.get(keyHash);
            if (value == null)
            {
                return null;
            }
            return new global::ParameterTable.MsgPackArray<uint>((global::ParameterTable.Array)value[772086863]);
        }
    }
}
