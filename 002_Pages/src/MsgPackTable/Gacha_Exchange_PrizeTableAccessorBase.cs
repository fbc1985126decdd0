/*
 * Reads typed numeric and array fields from one parameter table, by string key or by uint key. The
 * scalar getters pass the stored cell through PMath.NumericalConvert to float, uint or long. They
 * fall back to that type's default of zero when the row is missing. The two array getters wrap the
 * stored array in a new MsgPackArray each call and return null for a missing row. Each field's two
 * overloads read the same column.
 */
namespace MsgPackTable {
    
    using System;
    
    public class Gacha_Exchange_PrizeTableAccessorBase : MsgPackTableAccessorBase {
        
        public Gacha_Exchange_PrizeTableAccessorBase(string tableName, bool isResources=false) {
            this.reset(tableName + ".json", tableName, isResources);
        }
        
        public float getId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                // Returns 0f for a missing row, which can't be told apart from an id stored as
                // zero.
                return default(float);
            }
            // Here the id comes back as a float rather than the string that some other accessors
            // return. A float holds every whole number exactly only up to 16,777,216, so larger
            // ids can round.
            return PMath.NumericalConvert.ToSingle(row[3208210256u]);
        }

        public uint getCatalogId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(uint);
            }
            return PMath.NumericalConvert.ToUInt32(row[1565708444u]);
        }
    
        public uint getCostId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(uint);
            }
            return PMath.NumericalConvert.ToUInt32(row[1708565048u]);
        }

        public long getCostAmount(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(long);
            }
            // The cost amount is converted to a 64-bit long, while the id fields beside it use
            // uint.
            return PMath.NumericalConvert.ToInt64(row[1488400364u]);
        }

        public uint getMovieCharaId(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(uint);
            }
            return PMath.NumericalConvert.ToUInt32(row[1271497131u]);
        }

        public float getSortPriority(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return default(float);
            }
            // The sort priority is a float, so fractional values are kept. A missing row gives 0f,
            // the same as a stored zero.
            return PMath.NumericalConvert.ToSingle(row[1244418545u]);
        }
    
        public ParameterTable.IArray<uint> getAttachmentCatalogIds(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                // Array getters return null for a missing row, not an empty array, so callers must
                // null-check before iterating.
                return null;
            }
            // Every call builds a new MsgPackArray<uint> around the row's Array. Repeated calls
            // give separate wrapper objects.
            return new ParameterTable.MsgPackArray<uint>(((ParameterTable.Array)(row[2532553306u])));
        }
    
        public ParameterTable.IArray<long> getAttachmentAmounts(string key) {
            ParameterTable.Map row = this.get(key);
            if ((row == null)) {
                return null;
            }
            // Catalog ids and amounts come from two separate columns. Nothing here checks that the
            // two arrays have the same length.
            return new ParameterTable.MsgPackArray<long>(((ParameterTable.Array)(row[4158166762u])));
        }
        
        /// <summary>
        /// The uint-key overloads start here. They mirror the string-key ones column for column and
        /// fallback for fallback.
        /// </summary>
        public float getId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(float);
            }
            return PMath.NumericalConvert.ToSingle(row[3208210256u]);
        }

        public uint getCatalogId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(uint);
            }
            return PMath.NumericalConvert.ToUInt32(row[1565708444u]);
        }
    
        public uint getCostId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(uint);
            }
            return PMath.NumericalConvert.ToUInt32(row[1708565048u]);
        }

        public long getCostAmount(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(long);
            }
            return PMath.NumericalConvert.ToInt64(row[1488400364u]);
        }

        public uint getMovieCharaId(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(uint);
            }
            return PMath.NumericalConvert.ToUInt32(row[1271497131u]);
        }

        public float getSortPriority(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return default(float);
            }
            return PMath.NumericalConvert.ToSingle(row[1244418545u]);
        }
    
        public ParameterTable.IArray<uint> getAttachmentCatalogIds(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return null;
            }
            return new ParameterTable.MsgPackArray<uint>(((ParameterTable.Array)(row[2532553306u])));
        }
    
        public ParameterTable.IArray<long> getAttachmentAmounts(uint keyHash) {
            ParameterTable.Map row = this.get(keyHash);
            if ((row == null)) {
                return null;
            }
            // The last uint-key overload. It still returns null for a missing row, like its
            // string-key twin.
            return new ParameterTable.MsgPackArray<long>(((ParameterTable.Array)(row[4158166762u])));
        }
    }
}
