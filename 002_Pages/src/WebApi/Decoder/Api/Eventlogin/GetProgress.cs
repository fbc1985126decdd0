/*
 * Exposes a response as typed properties: the common envelope on the outer class, and a ResultType
 * with one optional list of event progress entries. Each read of that list builds new
 * CommonEventLoginBonusType wrappers from AsMapAny.
 */
using BlowFishCS;
using Ionic.Zlib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using YamlSchemaBakedClassGenerator;
  namespace WebApi.Decoder.Api.Eventlogin{
    public sealed class GetProgress : BakedBaseOuter<GetProgress>{

      public GetProgress(object yaml) : base(yaml){}

      static GetProgress(){}

      public string Debug{
      get{return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;}
      }
      public long? ExpireAt{
      get{return AsMapAny.ContainsKey("expire_at") ? new Nullable<long>(asMapInteger("expire_at")) : default(Nullable<long>);}
      }
      public long? ReqId{
      get{return AsMapAny.ContainsKey("req_id") ? new Nullable<long>(asMapInteger("req_id")) : default(Nullable<long>);}
      }
      public GetProgress.ResultType Result{
        get{
          var v = AsMapAny["result"];
          return v== null ? null : new GetProgress.ResultType(v);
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


            public IList<CommonEventLoginBonusType> EventProgresses{
            // An absent "event_progresses" key gives null rather than an empty list, so callers
            // need a null check. A present array is wrapped element by element in order, and null
            // elements stay null.
            get{return AsMapAny.ContainsKey("event_progresses") ? asMapArrayAny("event_progresses").Select(i => i == null ? null : new CommonEventLoginBonusType(i)).ToList() : null;}
            }
        }
      }
    }
