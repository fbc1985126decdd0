/*
 * Exposes a small response as typed properties: the common envelope on the outer class, and one
 * required Status number inside ResultType. Each getter reads AsMapAny afresh, and Result builds a
 * new wrapper on every access.
 */
using BlowFishCS;
using Ionic.Zlib;
using System;
using System.Text;
using YamlSchemaBakedClassGenerator;
  namespace WebApi.Decoder.Api.Beta{
    public sealed class CanPurchase : BakedBaseOuter<CanPurchase>{

      public CanPurchase(object yaml) : base(yaml){}

      static CanPurchase(){}

      public string Debug{
      get{return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;}
      }
      public long? ExpireAt{
      get{return AsMapAny.ContainsKey("expire_at") ? new Nullable<long>(asMapInteger("expire_at")) : default(Nullable<long>);}
      }
      public long? ReqId{
      get{return AsMapAny.ContainsKey("req_id") ? new Nullable<long>(asMapInteger("req_id")) : default(Nullable<long>);}
      }
      public CanPurchase.ResultType Result{
        get{
          // The map is indexed directly, so only a present null value yields a null Result.
          var v = AsMapAny["result"];
          return v== null ? null : new CanPurchase.ResultType(v);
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
          /// Status is required. It is read as a long with no presence check, so it has no way to
          /// report "absent" as null.
          /// </summary>
          public long Status{
          get{return asMapInteger("status");}
          }
        }
      }
    }
