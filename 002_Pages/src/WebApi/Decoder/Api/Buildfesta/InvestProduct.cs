/*
 * Exposes a response as typed properties: the common envelope on the outer class, and a ResultType
 * that holds the same facility, resource, inventory, product, rewards and user festa entries as
 * the facility response, plus unread-scenario data. Lists are rebuilt on every read with nulls
 * kept in place. Single objects are indexed directly and become null only for a stored null. Two
 * fields in the result are optional by key presence.
 */
using BlowFishCS;
using Ionic.Zlib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using YamlSchemaBakedClassGenerator;
  namespace WebApi.Decoder.Api.Buildfesta{
    public sealed class InvestProduct : BakedBaseOuter<InvestProduct>{

      public InvestProduct(object yaml) : base(yaml){}

      static InvestProduct(){}

      public string Debug{
      get{return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;}
      }
      public long? ExpireAt{
      get{return AsMapAny.ContainsKey("expire_at") ? new Nullable<long>(asMapInteger("expire_at")) : default(Nullable<long>);}
      }
      public long? ReqId{
      get{return AsMapAny.ContainsKey("req_id") ? new Nullable<long>(asMapInteger("req_id")) : default(Nullable<long>);}
      }
      public InvestProduct.ResultType Result{
        get{
          var v = AsMapAny["result"];
          return v== null ? null : new InvestProduct.ResultType(v);
        }
      }
      public long ResultCode{
      get{return asMapInteger("result_code");}
      }
      public long ServerTime{
      get{return asMapInteger("server_time");}
      }
      public string SessionId{
      get{return AsMapAny.ContainsKey("session_id") ? asMapString("session_id") : null;}
      }



        public sealed class ResultType : JsonSchemaBakedClassGenerator.BakedBase {
          public ResultType(object yaml) : base(yaml){}


            public IList<CommonFestaFacilityType> Facilities{
            // Each read builds a new list in source order, and null elements stay null.
            get{return asMapArrayAny("facilities").Select(i => i == null ? null : new CommonFestaFacilityType(i)).ToList();}
            }
            public IList<CommonFestaResouceType> FestaResources{
            get{return asMapArrayAny("festa_resources").Select(i => i == null ? null : new CommonFestaResouceType(i)).ToList();}
            }
            public CommonInventoryType Inventory{
              get{
                // Inventory, Product, Resource and UserFesta use direct indexing with no
                // ContainsKey check. Only a present null maps to null.
                var v = AsMapAny["inventory"];
                return v== null ? null : new CommonInventoryType(v);
              }
            }
            public string NewUnreadScenarioId{
            // NewUnreadScenarioId and UnreadCount are the only fields in this result guarded by
            // ContainsKey. An absent key gives null.
            get{return AsMapAny.ContainsKey("new_unread_scenario_id") ? asMapString("new_unread_scenario_id") : null;}
            }
            public CommonFestaProductType Product{
              get{
                var v = AsMapAny["product"];
                return v== null ? null : new CommonFestaProductType(v);
              }
            }
            public CommonResourceType Resource{
              get{
                var v = AsMapAny["resource"];
                return v== null ? null : new CommonResourceType(v);
              }
            }
            public IList<CommonRewardType> Rewards{
            // There is no presence check, and each non-null element becomes a CommonRewardType.
            get{return asMapArrayAny("rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();}
            }
            public long? UnreadCount{
            // The nullable return separates a missing unread_count (HasValue false) from a present
            // 0 (HasValue true, Value 0).
            get{return AsMapAny.ContainsKey("unread_count") ? new Nullable<long>(asMapInteger("unread_count")) : default(Nullable<long>);}
            }
            public CommonUserFestaType UserFesta{
              get{
                var v = AsMapAny["user_festa"];
                return v== null ? null : new CommonUserFestaType(v);
              }
            }
        }
      }
    }
