namespace MsgPackTable
{
    /// <summary>
    /// Accessor for the draw table; each getter has a string-key and a key-hash overload that read
    /// the same field, so callers can use whichever key they hold.
    /// </summary>
    public class Gacha2TableAccessorBase : MsgPackTableAccessorBase
    {
        public Gacha2TableAccessorBase(string tableName, bool isResources = false)
        {
            // The file name gets ".json" appended while the bare table name is passed separately;
            // both come from the same argument, so the two stay in step.
            reset(tableName + ".json", tableName, isResources);
        }

        /// <summary>
        /// ガチャID
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of id</returns>
        public string getId(string key)
        {
            // When no row matches, every getter returns its type's default (empty string, 0,
            // false, or null for arrays), so a missing row cannot be told apart from a row whose
            // field holds that value.
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            // The value is cast directly, so the stored value must already be a string; any other
            // stored type throws InvalidCastException instead of falling back to the empty
            // default.
            return (string)row[3208210256u];
        }

        /// <summary>
        /// ガチャ名
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of name</returns>
        public string getName(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1579384326u];
        }

        /// <summary>
        /// 説明文
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of desc</returns>
        public string getDesc(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[196455508u];
        }

        /// <summary>
        /// 警告メッセージ (ジェム用)
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of warnGem</returns>
        public string getWarnGem(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1908197369u];
        }

        /// <summary>
        /// 警告メッセージ(アイテム用)
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of warnItem</returns>
        public string getWarnItem(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[284373099u];
        }

        /// <summary>
        /// 表示順
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of index</returns>
        public float getIndex(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0.0f;
            }
            // This goes through NumericalConvert rather than a direct cast, so any stored numeric
            // width can be read as a float.
            return PMath.NumericalConvert.ToSingle(row[2155046657u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of type</returns>
        public byte getType(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            // This narrows to byte, so the stored value is expected to fit in 0..255.
            return PMath.NumericalConvert.ToByte(row[2363381545u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of bulkBehavior</returns>
        public byte getBulkBehavior(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(row[2195401793u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of attachmentBehavior</returns>
        public byte getAttachmentBehavior(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(row[2113959453u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of prize</returns>
        public string getPrize(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1372097473u];
        }

        /// <summary>
        /// チケットID
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of ticketId</returns>
        public string getTicketId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[133227565u];
        }

        /// <summary>
        /// プロモチケットID
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of promoTicketId</returns>
        public uint getPromoTicketId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            // This goes through NumericalConvert to uint, so a stored value of any numeric width
            // is accepted; the default for a missing row is 0.
            return PMath.NumericalConvert.ToUInt32(row[2193284916u]);
        }

        /// <summary>
        /// 単発一回のガチャ回数
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of singleLotCount</returns>
        public float getSingleLotCount(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0.0f;
            }
            // Lot counts are read as float, so callers that need a whole count must convert the
            // value themselves.
            return PMath.NumericalConvert.ToSingle(row[3124042581u]);
        }

        /// <summary>
        /// まとめて何回ガチャを引けるか
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of bulkLotCount</returns>
        public float getBulkLotCount(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[878774732u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of singleTicketAmount</returns>
        public float getSingleTicketAmount(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[1800402140u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of bulkTicketAmount</returns>
        public float getBulkTicketAmount(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[1618090907u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of singleGemAmount</returns>
        public float getSingleGemAmount(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[3622855194u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of bulkGemAmount</returns>
        public float getBulkGemAmount(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[1588403688u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of discountGemAmount</returns>
        public float getDiscountGemAmount(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[1385775282u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of bulkGuaranteeRarity</returns>
        public float getBulkGuaranteeRarity(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[4210537531u]);
        }

        /// <summary>
        /// 引けなくなるまでの日数
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of limitInDay</returns>
        public float getLimitInDay(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[2975089814u]);
        }

        /// <summary>
        /// 初回割引フラグ
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of isInitialDiscount</returns>
        public bool getIsInitialDiscount(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return false;
            }
            // Unboxing to bool needs a real boolean in the row; a stored number or null throws
            // instead of reading as false.
            return (bool)row[2863154545u];
        }

        /// <param name="key">key value</param>
        /// <returns>value of convertReward</returns>
        public uint getConvertReward(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            // This reads the same uint key as getConvertReward in Gacha3_PrizeTableAccessorBase,
            // so rows in both tables keep this field under that key.
            return PMath.NumericalConvert.ToUInt32(row[124205938u]);
        }

        /// <summary>
        /// 報酬を出す演出アセット名
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of stageAsset</returns>
        public string getStageAsset(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1553861334u];
        }

        /// <param name="key">key value</param>
        /// <returns>value of banner</returns>
        public string getBanner(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1872607463u];
        }

        /// <param name="key">key value</param>
        /// <returns>value of movieMotList</returns>
        public ParameterTable.IArray<string> getMovieMotList(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                // Unlike the scalar getters, a missing row gives null here rather than an empty
                // array, so callers must check for null before indexing.
                return null;
            }
            // The field must hold an array; a missing or non-array value throws on this cast
            // rather than returning null.
            var array = (ParameterTable.Array)row[2282406539u];
            // The result wraps the stored array as a list of strings and does not build a new
            // list.
            return new ParameterTable.MsgPackArray<string>(array);
        }

        /// <summary>
        /// ガチャID
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of id</returns>
        public string getId(uint keyHash)
        {
            // The hash overload looks the row up by a precomputed key hash, so it skips hashing
            // the key text; everything after the lookup matches the string overload.
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3208210256u];
        }

        /// <summary>
        /// ガチャ名
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of name</returns>
        public string getName(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1579384326u];
        }

        /// <summary>
        /// 説明文
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of desc</returns>
        public string getDesc(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[196455508u];
        }

        /// <summary>
        /// 警告メッセージ (ジェム用)
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of warnGem</returns>
        public string getWarnGem(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1908197369u];
        }

        /// <summary>
        /// 警告メッセージ(アイテム用)
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of warnItem</returns>
        public string getWarnItem(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[284373099u];
        }

        /// <summary>
        /// 表示順
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of index</returns>
        public float getIndex(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[2155046657u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of type</returns>
        public byte getType(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(row[2363381545u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of bulkBehavior</returns>
        public byte getBulkBehavior(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(row[2195401793u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of attachmentBehavior</returns>
        public byte getAttachmentBehavior(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(row[2113959453u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of prize</returns>
        public string getPrize(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1372097473u];
        }

        /// <summary>
        /// チケットID
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of ticketId</returns>
        public string getTicketId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[133227565u];
        }

        /// <summary>
        /// プロモチケットID
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of promoTicketId</returns>
        public uint getPromoTicketId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[2193284916u]);
        }

        /// <summary>
        /// 単発一回のガチャ回数
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of singleLotCount</returns>
        public float getSingleLotCount(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[3124042581u]);
        }

        /// <summary>
        /// まとめて何回ガチャを引けるか
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of bulkLotCount</returns>
        public float getBulkLotCount(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[878774732u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of singleTicketAmount</returns>
        public float getSingleTicketAmount(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[1800402140u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of bulkTicketAmount</returns>
        public float getBulkTicketAmount(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[1618090907u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of singleGemAmount</returns>
        public float getSingleGemAmount(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[3622855194u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of bulkGemAmount</returns>
        public float getBulkGemAmount(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[1588403688u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of discountGemAmount</returns>
        public float getDiscountGemAmount(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[1385775282u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of bulkGuaranteeRarity</returns>
        public float getBulkGuaranteeRarity(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[4210537531u]);
        }

        /// <summary>
        /// 引けなくなるまでの日数
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of limitInDay</returns>
        public float getLimitInDay(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[2975089814u]);
        }

        /// <summary>
        /// 初回割引フラグ
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of isInitialDiscount</returns>
        public bool getIsInitialDiscount(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return false;
            }
            // Unboxing to bool needs a real boolean in the row; a stored number or null throws
            // instead of reading as false.
            return (bool)row[2863154545u];
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of convertReward</returns>
        public uint getConvertReward(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[124205938u]);
        }

        /// <summary>
        /// 報酬を出す演出アセット名
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of stageAsset</returns>
        public string getStageAsset(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1553861334u];
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of banner</returns>
        public string getBanner(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1872607463u];
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of movieMotList</returns>
        public ParameterTable.IArray<string> getMovieMotList(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return null;
            }
            // The field must hold an array; a missing or non-array value throws on this cast
            // rather than returning null.
            var array = (ParameterTable.Array)row[2282406539u];
            return new ParameterTable.MsgPackArray<string>(array);
        }
    }


    /// <summary>
    /// Accessor for the prize table used by the draw table above; the field getters read the same
    /// keys as the prize getters in Gacha3_PrizeTableAccessorBase.
    /// </summary>
    public class Gacha2_PrizeTableAccessorBase : MsgPackTableAccessorBase
    {
        public Gacha2_PrizeTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }

        /// <summary>
        /// プライズID
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of id</returns>
        public float getId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0.0f;
            }
            // The id is read as float here, while the draw table reads its id as a string under
            // the same key, so each table fixes its own type for that field.
            return PMath.NumericalConvert.ToSingle(row[3208210256u]);
        }

        /// <summary>
        /// カタログID
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of catalogId</returns>
        public uint getCatalogId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[1565708444u]);
        }

        /// <summary>
        /// キャラレベル
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of level</returns>
        public int getLevel(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            // This reads the level as a signed int, so a negative stored value passes through
            // unchanged.
            return PMath.NumericalConvert.ToInt32(row[2599078931u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of pickup</returns>
        public bool getPickup(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return false;
            }
            // Unboxing to bool needs a real boolean; a stored number or null throws.
            return (bool)row[1100888573u];
        }

        /// <summary>
        /// フレーバーテキスト
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of flavorText</returns>
        public string getFlavorText(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3599823360u];
        }

        /// <summary>
        /// 演出ムービー名
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of movieAssetName</returns>
        public string getMovieAssetName(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[2847364864u];
        }

        /// <param name="key">key value</param>
        /// <returns>value of dupMovieAssetName</returns>
        public string getDupMovieAssetName(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            // The dup field names the asset used when the prize is a repeat; it is a separate
            // field from the movie asset name and does not fall back to it.
            return (string)row[3741934528u];
        }

        /// <summary>
        /// 演出アセット背景アセット名
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of bgImgName</returns>
        public string getBgImgName(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3742145913u];
        }

        /// <summary>
        /// ボイスID
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of voiceId</returns>
        public string getVoiceId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1941934839u];
        }

        /// <summary>
        /// ボイスのテキスト。
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of voiceText</returns>
        public string getVoiceText(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[387598332u];
        }

        /// <summary>
        /// 繰り返し景品で出た時のボイスID
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of dupVoiceId</returns>
        public string getDupVoiceId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[210546531u];
        }

        /// <summary>
        /// 繰り返し景品で出た時のボイスのテキスト
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of dupVoiceText</returns>
        public string getDupVoiceText(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1516190656u];
        }

        /// <param name="key">key value</param>
        /// <returns>value of movieCharaId</returns>
        public uint getMovieCharaId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[1271497131u]);
        }

        /// <summary>
        /// プライズID
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of id</returns>
        public float getId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[3208210256u]);
        }

        /// <summary>
        /// カタログID
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of catalogId</returns>
        public uint getCatalogId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[1565708444u]);
        }

        /// <summary>
        /// キャラレベル
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of level</returns>
        public int getLevel(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(row[2599078931u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of pickup</returns>
        public bool getPickup(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return false;
            }
            return (bool)row[1100888573u];
        }

        /// <summary>
        /// フレーバーテキスト
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of flavorText</returns>
        public string getFlavorText(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3599823360u];
        }

        /// <summary>
        /// 演出ムービー名
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of movieAssetName</returns>
        public string getMovieAssetName(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[2847364864u];
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of dupMovieAssetName</returns>
        public string getDupMovieAssetName(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3741934528u];
        }

        /// <summary>
        /// 演出アセット背景アセット名
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of bgImgName</returns>
        public string getBgImgName(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3742145913u];
        }

        /// <summary>
        /// ボイスID
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of voiceId</returns>
        public string getVoiceId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1941934839u];
        }

        /// <summary>
        /// ボイスのテキスト。
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of voiceText</returns>
        public string getVoiceText(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[387598332u];
        }

        /// <summary>
        /// 繰り返し景品で出た時のボイスID
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of dupVoiceId</returns>
        public string getDupVoiceId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[210546531u];
        }

        /// <summary>
        /// 繰り返し景品で出た時のボイスのテキスト
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of dupVoiceText</returns>
        public string getDupVoiceText(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1516190656u];
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of movieCharaId</returns>
        public uint getMovieCharaId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[1271497131u]);
        }
    }

    /// <summary>
    /// Accessor for the draw machine table; it holds each machine's rank and its rarity and pickup
    /// weights.
    /// </summary>
    public class Gacha3_MachineTableAccessorBase : MsgPackTableAccessorBase
    {
        public Gacha3_MachineTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }

        /// <summary>
        /// 抽選機ID
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of id</returns>
        public string getId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3208210256u];
        }

        /// <summary>
        /// 抽選機名
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of name</returns>
        public string getName(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1579384326u];
        }

        /// <summary>
        /// 抽選機説明文
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of desc</returns>
        public string getDesc(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[196455508u];
        }

        /// <param name="key">key value</param>
        /// <returns>value of rank</returns>
        public byte getRank(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            // This narrows to byte, so the stored rank is expected to fit in 0..255.
            return PMath.NumericalConvert.ToByte(row[2289690853u]);
        }

        /// <summary>
        /// レアリティ2の排出ウエイト
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of rarity2Weight</returns>
        public uint getRarity2Weight(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            // Each weight is a uint and only sets the relative odds. For example, weights 70, 25
            // and 5 for rarities 2, 3 and 4 give 70%, 25% and 5%. A missing row reads as 0 for
            // every weight, which gives a total of zero.
            return PMath.NumericalConvert.ToUInt32(row[2107127407u]);
        }

        /// <summary>
        /// レアリティ3の排出ウエイト
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of rarity3Weight</returns>
        public uint getRarity3Weight(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[3689889243u]);
        }

        /// <summary>
        /// レアリティ4の排出ウエイト
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of rarity4Weight</returns>
        public uint getRarity4Weight(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[508035925u]);
        }

        /// <summary>
        /// 特定キャラ抽選のウエイト
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of pickupWeight</returns>
        public uint getPickupWeight(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            // This weight is stored apart from the rarity weights; this class does not combine it
            // with them.
            return PMath.NumericalConvert.ToUInt32(row[698085671u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of isSpecifyCount</returns>
        public bool getIsSpecifyCount(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return false;
            }
            // Unboxing to bool needs a real boolean; a stored number or null throws.
            return (bool)row[2587669379u];
        }

        /// <summary>
        /// 抽選機ID
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of id</returns>
        public string getId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3208210256u];
        }

        /// <summary>
        /// 抽選機名
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of name</returns>
        public string getName(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1579384326u];
        }

        /// <summary>
        /// 抽選機説明文
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of desc</returns>
        public string getDesc(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[196455508u];
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of rank</returns>
        public byte getRank(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(row[2289690853u]);
        }

        /// <summary>
        /// レアリティ2の排出ウエイト
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of rarity2Weight</returns>
        public uint getRarity2Weight(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[2107127407u]);
        }

        /// <summary>
        /// レアリティ3の排出ウエイト
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of rarity3Weight</returns>
        public uint getRarity3Weight(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[3689889243u]);
        }

        /// <summary>
        /// レアリティ4の排出ウエイト
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of rarity4Weight</returns>
        public uint getRarity4Weight(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[508035925u]);
        }

        /// <summary>
        /// 特定キャラ抽選のウエイト
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of pickupWeight</returns>
        public uint getPickupWeight(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[698085671u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of isSpecifyCount</returns>
        public bool getIsSpecifyCount(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return false;
            }
            return (bool)row[2587669379u];
        }
    }

    /// <summary>
    /// Accessor for the prize table used by machine draws. Unlike Gacha2_PrizeTableAccessorBase, it
    /// adds rarity, a convert reward and attachment lists.
    /// </summary>
    public class Gacha3_PrizeTableAccessorBase : MsgPackTableAccessorBase
    {
        public Gacha3_PrizeTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }

        /// <summary>
        /// プライズID
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of id</returns>
        public float getId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[3208210256u]);
        }

        /// <summary>
        /// カタログID
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of catalogId</returns>
        public uint getCatalogId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[1565708444u]);
        }

        /// <summary>
        /// キャラレアリティ
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of rarity</returns>
        public byte getRarity(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            // This narrows to byte, so the stored rarity is expected to fit in 0..255.
            return PMath.NumericalConvert.ToByte(row[3082862150u]);
        }

        /// <summary>
        /// キャラレベル
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of level</returns>
        public int getLevel(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(row[2599078931u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of pickup</returns>
        public bool getPickup(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return false;
            }
            return (bool)row[1100888573u];
        }

        /// <summary>
        /// フレーバーテキスト
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of flavorText</returns>
        public string getFlavorText(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3599823360u];
        }

        /// <summary>
        /// 演出ムービー名
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of movieAssetName</returns>
        public string getMovieAssetName(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[2847364864u];
        }

        /// <param name="key">key value</param>
        /// <returns>value of dupMovieAssetName</returns>
        public string getDupMovieAssetName(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3741934528u];
        }

        /// <summary>
        /// 演出アセット背景アセット名
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of bgImgName</returns>
        public string getBgImgName(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3742145913u];
        }

        /// <summary>
        /// ボイスID
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of voiceId</returns>
        public string getVoiceId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1941934839u];
        }

        /// <summary>
        /// ボイスのテキスト。
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of voiceText</returns>
        public string getVoiceText(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[387598332u];
        }

        /// <summary>
        /// 繰り返し景品で出た時のボイスID
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of dupVoiceId</returns>
        public string getDupVoiceId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[210546531u];
        }

        /// <summary>
        /// 繰り返し景品で出た時のボイスのテキスト
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of dupVoiceText</returns>
        public string getDupVoiceText(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1516190656u];
        }

        /// <param name="key">key value</param>
        /// <returns>value of movieCharaId</returns>
        public uint getMovieCharaId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[1271497131u]);
        }

        /// <summary>
        /// 変換リワード
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of convertReward</returns>
        public uint getConvertReward(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[124205938u]);
        }

        /// <param name="key">key value</param>
        /// <returns>value of primaryAttachmentCatalogIds</returns>
        public ParameterTable.IArray<uint> getPrimaryAttachmentCatalogIds(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return null;
            }
            // The catalog-id list and the ratio list below are separate fields; this class does
            // not check that the two have the same length.
            var array = (ParameterTable.Array)row[2262929921u];
            // The elements are read as uint, so the stored array must hold non-negative integers.
            return new ParameterTable.MsgPackArray<uint>(array);
        }

        /// <param name="key">key value</param>
        /// <returns>value of primaryAttachmentRatios</returns>
        public ParameterTable.IArray<uint> getPrimaryAttachmentRatios(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return null;
            }
            // A missing row gives null here rather than an empty array, so callers must check for
            // null before reading ratios.
            var array = (ParameterTable.Array)row[2680781472u];
            return new ParameterTable.MsgPackArray<uint>(array);
        }

        /// <param name="key">key value</param>
        /// <returns>value of secondaryAttachmentCatalogIds</returns>
        public ParameterTable.IArray<uint> getSecondaryAttachmentCatalogIds(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return null;
            }
            // This list is read the same way as the primary list, under its own key, and can
            // differ in length from it.
            var array = (ParameterTable.Array)row[177621442u];
            return new ParameterTable.MsgPackArray<uint>(array);
        }

        /// <param name="key">key value</param>
        /// <returns>value of secondaryAttachmentRatios</returns>
        public ParameterTable.IArray<uint> getSecondaryAttachmentRatios(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return null;
            }
            // A missing row gives null; a row without this array throws on the cast.
            var array = (ParameterTable.Array)row[4018644120u];
            return new ParameterTable.MsgPackArray<uint>(array);
        }

        /// <summary>
        /// プライズID
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of id</returns>
        public float getId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[3208210256u]);
        }

        /// <summary>
        /// カタログID
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of catalogId</returns>
        public uint getCatalogId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[1565708444u]);
        }

        /// <summary>
        /// キャラレアリティ
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of rarity</returns>
        public byte getRarity(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToByte(row[3082862150u]);
        }

        /// <summary>
        /// キャラレベル
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of level</returns>
        public int getLevel(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToInt32(row[2599078931u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of pickup</returns>
        public bool getPickup(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return false;
            }
            return (bool)row[1100888573u];
        }

        /// <summary>
        /// フレーバーテキスト
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of flavorText</returns>
        public string getFlavorText(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3599823360u];
        }

        /// <summary>
        /// 演出ムービー名
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of movieAssetName</returns>
        public string getMovieAssetName(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[2847364864u];
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of dupMovieAssetName</returns>
        public string getDupMovieAssetName(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3741934528u];
        }

        /// <summary>
        /// 演出アセット背景アセット名
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of bgImgName</returns>
        public string getBgImgName(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3742145913u];
        }

        /// <summary>
        /// ボイスID
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of voiceId</returns>
        public string getVoiceId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1941934839u];
        }

        /// <summary>
        /// ボイスのテキスト。
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of voiceText</returns>
        public string getVoiceText(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[387598332u];
        }

        /// <summary>
        /// 繰り返し景品で出た時のボイスID
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of dupVoiceId</returns>
        public string getDupVoiceId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[210546531u];
        }

        /// <summary>
        /// 繰り返し景品で出た時のボイスのテキスト
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of dupVoiceText</returns>
        public string getDupVoiceText(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[1516190656u];
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of movieCharaId</returns>
        public uint getMovieCharaId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[1271497131u]);
        }

        /// <summary>
        /// 変換リワード
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of convertReward</returns>
        public uint getConvertReward(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0;
            }
            return PMath.NumericalConvert.ToUInt32(row[124205938u]);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of primaryAttachmentCatalogIds</returns>
        public ParameterTable.IArray<uint> getPrimaryAttachmentCatalogIds(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return null;
            }
            // This is the hash-key form of the primary catalog-id list; null is returned only when
            // no row matches.
            var array = (ParameterTable.Array)row[2262929921u];
            return new ParameterTable.MsgPackArray<uint>(array);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of primaryAttachmentRatios</returns>
        public ParameterTable.IArray<uint> getPrimaryAttachmentRatios(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return null;
            }
            var array = (ParameterTable.Array)row[2680781472u];
            return new ParameterTable.MsgPackArray<uint>(array);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of secondaryAttachmentCatalogIds</returns>
        public ParameterTable.IArray<uint> getSecondaryAttachmentCatalogIds(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return null;
            }
            var array = (ParameterTable.Array)row[177621442u];
            return new ParameterTable.MsgPackArray<uint>(array);
        }

        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of secondaryAttachmentRatios</returns>
        public ParameterTable.IArray<uint> getSecondaryAttachmentRatios(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return null;
            }
            var array = (ParameterTable.Array)row[4018644120u];
            return new ParameterTable.MsgPackArray<uint>(array);
        }
    }

    /// <summary>
    /// Accessor for caption rows; each row holds a draw id, a caption text and a sort priority.
    /// </summary>
    public class Gacha_CaptionTableAccessorBase : MsgPackTableAccessorBase
    {
        public Gacha_CaptionTableAccessorBase(string tableName, bool isResources = false)
        {
            reset(tableName + ".json", tableName, isResources);
        }

        /// <summary>
        /// ガチャID
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of id</returns>
        public string getId(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            // The id is read as a string here, the same as in the draw table, so caption ids can
            // be compared with draw ids without conversion.
            return (string)row[3208210256u];
        }

        /// <summary>
        /// キャプションテキスト
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of caption</returns>
        public string getCaption(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[4135340389u];
        }

        /// <summary>
        /// 表示順
        /// </summary>
        /// <param name="key">key value</param>
        /// <returns>value of sortPriority</returns>
        public float getSortPriority(string key)
        {
            ParameterTable.Map row = get(key);
            if(null == row) {
                return 0.0f;
            }
            // Sort priority is read as float, so priorities can be fractional; a missing row sorts
            // as 0.
            return PMath.NumericalConvert.ToSingle(row[1244418545u]);
        }

        /// <summary>
        /// ガチャID
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of id</returns>
        public string getId(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[3208210256u];
        }

        /// <summary>
        /// キャプションテキスト
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of caption</returns>
        public string getCaption(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return string.Empty;
            }
            return (string)row[4135340389u];
        }

        /// <summary>
        /// 表示順
        /// </summary>
        /// <param name="keyHash">hash of the key value</param>
        /// <returns>value of sortPriority</returns>
        public float getSortPriority(uint keyHash)
        {
            ParameterTable.Map row = get(keyHash);
            if(null == row) {
                return 0.0f;
            }
            return PMath.NumericalConvert.ToSingle(row[1244418545u]);
        }
    }
}
