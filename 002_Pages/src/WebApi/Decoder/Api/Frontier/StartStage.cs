/*
 * Gives typed, read-only access to a decoded map describing a started stage: identifiers for the
 * frontier, game, hex and map, the drop plan, the march, the party slots and an optional
 * supporter. The envelope leads through Result to ResultType and then through an optional Detail
 * to DetailType, which in turn builds PartyType and SupporterType wrappers over each member's
 * unit, weapons and equipment. Every getter reads its key at call time and allocates new wrappers
 * or lists. Guarded keys give null when absent, while unguarded ones are expected to be present.
 */
#pragma warning disable 1591

namespace WebApi.Decoder.Api.Frontier {
    /// <summary>
    /// ステージを開始する
    /// </summary>
    public sealed class StartStage : YamlSchemaBakedClassGenerator.BakedBaseOuter<StartStage>
    {
        
        /// <summary>
        /// Keeps the decoded object; nothing is parsed until a property is read.
        /// </summary>
        public StartStage(object yaml) : base(yaml)
        {
        }
        

        public System.String Debug
        {
            // Null when "debug" is absent.
            get { return !this.AsMapAny.ContainsKey("debug") ? default(System.String) : this.asMapString("debug"); }
        }
        
        public System.Nullable<System.Int64> ExpireAt
        {
            // Nullable so absence (null) differs from a present 0.
            get { return this.AsMapAny.ContainsKey("expire_at") ? (System.Nullable<System.Int64>)this.asMapInteger("expire_at") : default(System.Nullable<System.Int64>); }
        }
        
        public System.Nullable<System.Int64> ReqId
        {
            // Optional request id.
            get { return this.AsMapAny.ContainsKey("req_id") ? (System.Nullable<System.Int64>)this.asMapInteger("req_id") : default(System.Nullable<System.Int64>); }
        }
        
        /// <summary>
        /// ステージ開始結果
        /// </summary>
        public ResultType Result
        {
            // Requires the "result" key; an explicit null gives null.
            get { object yaml; return (yaml = this.AsMapAny["result"]) == null ? null : new ResultType(yaml); }
        }
        

        public System.Int64 ResultCode
        {
            // Mandatory, with no guard.
            get { return this.asMapInteger("result_code"); }
        }
        

        public System.Int64 ServerTime
        {
            get { return this.asMapInteger("server_time"); }
        }
        

        public System.String SessionId
        {
            get { return !this.AsMapAny.ContainsKey("session_id") ? default(System.String) : this.asMapString("session_id"); }
        }

        #region generated

        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase
        {
            public ResultType(object yaml) : base(yaml)
            {
            }

            
            public DetailType Detail
            {
                // Null when absent; a present null value is still handed to the constructor.
                get { return !this.AsMapAny.ContainsKey("detail") ? null : new DetailType(this.AsMapAny["detail"]); }
            }


            public System.Int64 Status
            {
                // Mandatory status.
                get { return this.asMapInteger("status"); }
            }

            #region generated

            public sealed class DetailType : JsonSchemaBakedClassGenerator.BakedBase
            {
                public DetailType(object yaml) : base(yaml)
                {
                }

                #region non generated

                /// <summary>
                /// ドロップ計画
                /// </summary>
            
                public System.Collections.Generic.IList<CommonDropElementType> DropPlan
                {
                    // Unguarded, so "drop_plan" must be present; null entries survive as null in
                    // the new list.
                    get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("drop_plan"), i => i == null ? null : new CommonDropElementType(i))); }
                }

            
                /// <summary>
                /// 要塞ID
                /// </summary>
                public System.String FrontierId
                {
                    // Read without a ContainsKey check, so the key is treated as mandatory, unlike
                    // MapId.
                    get { return this.asMapString("frontier_id"); }
                }

            
                /// <summary>
                /// ゲームID
                /// </summary>
                public System.String GameId
                {
                    // Mandatory like FrontierId.
                    get { return this.asMapString("game_id"); }
                }

            
                /// <summary>
                /// ヘックスID
                /// </summary>
                public System.Int64 HexId
                {
                    // Mandatory integer with no nullable fallback.
                    get { return this.asMapInteger("hex_id"); }
                }

            
                /// <summary>
                /// マップID
                /// </summary>
                public System.String MapId
                {
                    // Optional; null when "map_id" is missing.
                    get { return !this.AsMapAny.ContainsKey("map_id") ? default(System.String) : this.asMapString("map_id"); }
                }

            
                /// <summary>
                /// マーチ
                /// </summary>
                public CommonMarchType March
                {
                    // Optional; null when "march" is absent.
                    get { return !this.AsMapAny.ContainsKey("march") ? null : new CommonMarchType(this.AsMapAny["march"]); }
                }
                
                /// <summary>
                /// パーティ
                /// </summary>
                public System.Collections.Generic.IList<PartyType> Party
                {
                    // Unguarded, so "party" must exist. Each element becomes a PartyType, and null
                    // elements stay null; for example, three entries with the middle one null give
                    // a three-slot list with null at index 1.
                    get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("party"), i => i == null ? null : new PartyType(i))); }
                }

            
                /// <summary>
                /// パーティ数
                /// </summary>
                public System.Int64 PartyNumber
                {
                    // Mandatory integer; it is read separately from the Party list, so nothing
                    // here checks it against Party.Count.
                    get { return this.asMapInteger("party_number"); }
                }

            
                /// <summary>
                /// パーフェクトボーナス情報
                /// </summary>
                public CommonPerfectBonusInfo PerfectBonusInfo
                {
                    // Null when there is no perfect bonus information.
                    get { return !this.AsMapAny.ContainsKey("perfect_bonus_info") ? null : new CommonPerfectBonusInfo(this.AsMapAny["perfect_bonus_info"]); }
                }

            
                /// <summary>
                /// サポーター
                /// </summary>
                public SupporterType Supporter
                {
                    // Optional; null when "supporter" is absent.
                    get { return !this.AsMapAny.ContainsKey("supporter") ? null : new SupporterType(this.AsMapAny["supporter"]); }
                }

                #endregion

                #region generated

                /// <summary>
                /// Wraps one party entry: its slot, unit, weapons and equipment.
                /// </summary>
                public sealed class PartyType : JsonSchemaBakedClassGenerator.BakedBase
                {
                    public PartyType(object yaml) : base(yaml)
                    {
                    }

                    
                    public System.Collections.Generic.IList<CommonEquipmentV2Type> Equipments
                    {
                        // Unguarded; "equipments" must be present, and a new list is built per
                        // read.
                        get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("equipments"), i => i == null ? null : new CommonEquipmentV2Type(i))); }
                    }


                    public System.Int64 Slot
                    {
                        // Mandatory slot number with no guard.
                        get { return this.asMapInteger("slot"); }
                    }

                    
                    public CommonUnitV2Type Unit
                    {
                        // Required key; an explicit null gives null.
                        get { object yaml; return (yaml = this.AsMapAny["unit"]) == null ? null : new CommonUnitV2Type(yaml); }
                    }

                    
                    public System.Collections.Generic.IList<CommonWeaponV2Type> Weapons
                    {
                        // Unguarded, with null entries preserved.
                        get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("weapons"), i => i == null ? null : new CommonWeaponV2Type(i))); }
                    }
                }

                #endregion

                #region generated

                /// <summary>
                /// Mirrors PartyType but has no Slot, since the supporter is a single object.
                /// </summary>
                public sealed class SupporterType : JsonSchemaBakedClassGenerator.BakedBase
                {
                    public SupporterType(object yaml) : base(yaml)
                    {
                    }

                    
                    public System.Collections.Generic.IList<CommonEquipmentV2Type> Equipments
                    {
                        // Unguarded; a new list is built on each read.
                        get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("equipments"), i => i == null ? null : new CommonEquipmentV2Type(i))); }
                    }

                    
                    public CommonUnitV2Type Unit
                    {
                        // Required key; an explicit null gives null.
                        get { object yaml; return (yaml = this.AsMapAny["unit"]) == null ? null : new CommonUnitV2Type(yaml); }
                    }

                    
                    public System.Collections.Generic.IList<CommonWeaponV2Type> Weapons
                    {
                        // Unguarded, so "weapons" must be present; null entries stay null.
                        get { return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(this.asMapArrayAny("weapons"), i => i == null ? null : new CommonWeaponV2Type(i))); }
                    }
                }

                #endregion
            }

            #endregion
        }

        #endregion
    }
}
#pragma warning restore 1591
