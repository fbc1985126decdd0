/*
 * Reads many fields from one parameter table, by string key or by uint key. Strings and bools are
 * cast straight from the row. Byte and uint fields go through PMath.NumericalConvert. A single
 * string-array field is wrapped in a new MsgPackArray. A missing row gives string.Empty, zero,
 * false or null depending on the return type, so only the array getter can signal absence through
 * its result. Each string-key getter has a uint-key twin that reads the same column, and the two
 * sets appear in the same order.
 */
namespace MsgPackTable {
    
    using System;

    public class Gacha_GroupTableAccessorBase : MsgPackTableAccessorBase {
        
        public Gacha_GroupTableAccessorBase(string tableName, bool isResources=false) {
            // The table name is handed to the inherited reset twice, once with ".json" appended
            // and once bare, along with isResources, which defaults to false.
            this.reset(tableName + ".json", tableName, isResources);
        }
        public string getId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                // string.Empty stands in for a missing row in every string getter of this class.
                return string.Empty;
            }
            // This column key is shared with getId in all the other accessors here.
            return ((string)(row[3208210256u]));
        }
    
        public string getName(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1579384326u]));
        }
    
        public string getDesc(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[196455508u]));
        }

        public string getMusic(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            // This column key is the same one the exchange accessor's getMusic uses.
            return ((string)(row[3444712010u]));
        }

        public string getWarnGem(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            // The gem warning and the item warning are separate string columns. Each can be empty
            // on its own, and neither falls back to the other.
            return ((string)(row[1908197369u]));
        }
    
        public string getWarnItem(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[284373099u]));
        }

        public byte getType(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                // Byte fields fall back to 0 for a missing row, so a stored code of 0 reads the
                // same as no row.
                return default(byte);
            }
            // The return type is byte, so only values from 0 to 255 can come back from this field.
            return PMath.NumericalConvert.ToByte(row[2363381545u]);
        }

        public byte getInform(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(byte);
            }
            // This byte field is read the same way as getType but from its own column.
            return PMath.NumericalConvert.ToByte(row[3421967438u]);
        }
    
        public string getVcrPrefab(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1346869698u]));
        }

        public uint getCaptionId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(uint);
            }
            // The caption id is converted to uint. A missing row gives 0.
            return PMath.NumericalConvert.ToUInt32(row[1027068760u]);
        }

        public byte getBulkBehavior(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(byte);
            }
            // The bulk and attachment behaviors are separate byte columns, each converted
            // independently.
            return PMath.NumericalConvert.ToByte(row[2195401793u]);
        }

        public byte getAttachmentBehavior(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(byte);
            }
            return PMath.NumericalConvert.ToByte(row[2113959453u]);
        }

        public string getPrize(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            // This getter reads the same column key as getPrize in the exchange accessor and
            // returns it as the raw string.
            return ((string)(row[1372097473u]));
        }
    
        public uint getPromoTicketId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(uint);
            }
            // The promo ticket id is converted to uint, whereas the exchange accessor's
            // getTicketId returns a string.
            return PMath.NumericalConvert.ToUInt32(row[2193284916u]);
        }
    
        public string getStageAsset(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1553861334u]));
        }
    
        public string getBanner(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return string.Empty;
            }
            // This column key matches getBanner in the exchange and pack accessors.
            return ((string)(row[1872607463u]));
        }
    
        public ParameterTable.IArray<string> getMovieMotList(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                // The array getter returns null for a missing row, so callers must null-check it,
                // unlike the string getters.
                return null;
            }
            // Every call allocates a new MsgPackArray<string> around the stored Array.
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[2282406539u])));
        }
    
        public bool getShowGemBtn(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                // A missing row gives false, the same as a stored false.
                return default(bool);
            }
            // The bool is cast directly from the row, with no NumericalConvert.
            return ((bool)(row[567242199u]));
        }
    
        public bool getIsForFesta(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(bool);
            }
            // The same direct bool cast as getShowGemBtn, from a different column.
            return ((bool)(row[799699613u]));
        }

        public uint getGroupPackId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(uint);
            }
            // The group pack id is converted to uint through NumericalConvert, like the other
            // integer fields.
            return PMath.NumericalConvert.ToUInt32(row[3313442163u]);
        }
        
        /// <summary>
        /// The uint-key overloads begin here, in the same order as the string-key ones and with
        /// identical column keys.
        /// </summary>
        public string getId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[3208210256u]));
        }
    
        public string getName(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1579384326u]));
        }

        public string getDesc(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[196455508u]));
        }

        public string getMusic(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[3444712010u]));
        }

        public string getWarnGem(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1908197369u]));
        }

        public string getWarnItem(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[284373099u]));
        }

        public byte getType(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            // The same zero fallback as the string-key getType.
            if ((row == null)) {
                return default(byte);
            }
            return PMath.NumericalConvert.ToByte(row[2363381545u]);
        }

        public byte getInform(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(byte);
            }
            return PMath.NumericalConvert.ToByte(row[3421967438u]);
        }

        public string getVcrPrefab(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1346869698u]));
        }

        public uint getCaptionId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(uint);
            }
            return PMath.NumericalConvert.ToUInt32(row[1027068760u]);
        }

        public byte getBulkBehavior(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(byte);
            }
            return PMath.NumericalConvert.ToByte(row[2195401793u]);
        }

        public byte getAttachmentBehavior(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(byte);
            }
            return PMath.NumericalConvert.ToByte(row[2113959453u]);
        }

        public string getPrize(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1372097473u]));
        }
    
        public uint getPromoTicketId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(uint);
            }
            // This overload reads the same column as the string-key getPromoTicketId.
            return PMath.NumericalConvert.ToUInt32(row[2193284916u]);
        }
    
        public string getStageAsset(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1553861334u]));
        }
    
        public string getBanner(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return string.Empty;
            }
            return ((string)(row[1872607463u]));
        }
    
        public ParameterTable.IArray<string> getMovieMotList(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return null;
            }
            // As above, this returns a fresh wrapper on each call and null for a missing row.
            return new ParameterTable.MsgPackArray<string>(((ParameterTable.Array)(row[2282406539u])));
        }
    
        public bool getShowGemBtn(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(bool);
            }
            // A missing row still reads as false here.
            return ((bool)(row[567242199u]));
        }
    
        public bool getIsForFesta(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(bool);
            }
            return ((bool)(row[799699613u]));
        }

        public uint getGroupPackId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(uint);
            }
            // The last uint-key getter. It mirrors getGroupPackId(string) exactly.
            return PMath.NumericalConvert.ToUInt32(row[3313442163u]);
        }
    }
}
