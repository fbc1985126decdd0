/*
 * Exposes a response as typed properties: the common envelope on the outer class, and a ResultType
 * that holds a required Status plus optional Inventory, Resource and Rewards. Optional entries
 * check ContainsKey and give null when absent. Every read builds new wrapper objects from
 * AsMapAny.
 */
using BlowFishCS;
using Ionic.Zlib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using YamlSchemaBakedClassGenerator;
  namespace WebApi.Decoder.Api.Beta{
    public sealed class InappbillingRequest : BakedBaseOuter<InappbillingRequest>{

      public InappbillingRequest(object yaml) : base(yaml){}

      static InappbillingRequest(){}

      public string Debug{
      get{return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;}
      }
      public long? ExpireAt{
      get{return AsMapAny.ContainsKey("expire_at") ? new Nullable<long>(asMapInteger("expire_at")) : default(Nullable<long>);}
      }
      public long? ReqId{
      get{return AsMapAny.ContainsKey("req_id") ? new Nullable<long>(asMapInteger("req_id")) : default(Nullable<long>);}
      }
      public InappbillingRequest.ResultType Result{
        get{
          var v = AsMapAny["result"];
          return v== null ? null : new InappbillingRequest.ResultType(v);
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


            /// <summary>
            /// Inventory and Resource are optional: an absent key gives null rather than a wrapper
            /// around nothing.
            /// </summary>
            public CommonInventoryType Inventory{
            get{return AsMapAny.ContainsKey("inventory") ? new CommonInventoryType(AsMapAny["inventory"]) : null;}
            }
            public CommonResourceType Resource{
            get{return AsMapAny.ContainsKey("resource") ? new CommonResourceType(AsMapAny["resource"]) : null;}
            }
            public IList<CommonRewardType> Rewards{
            // Unlike the plain list pattern, this returns null, not an empty list, when "rewards"
            // is absent, so callers must null-check before iterating. When the key is present,
            // each element is wrapped in order and null elements are kept as null.
            get{return AsMapAny.ContainsKey("rewards") ? asMapArrayAny("rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList() : null;}
            }
          public long Status{
          // Status is the one required field of this result and has no presence check.
          get{return asMapInteger("status");}
          }
        }
      }
    }
