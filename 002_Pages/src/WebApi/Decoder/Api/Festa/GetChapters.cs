/*
 * Exposes a response as typed properties: the common envelope on the outer class, and a ResultType
 * holding chapter and frontier lists and a single Festa object. The lists are rebuilt on every
 * read, with source order and null elements kept. Festa is indexed directly, so only a present
 * null gives null.
 */
using BlowFishCS;
using Ionic.Zlib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using YamlSchemaBakedClassGenerator;
  namespace WebApi.Decoder.Api.Festa{
    public sealed class GetChapters : BakedBaseOuter<GetChapters>{

      public GetChapters(object yaml) : base(yaml){}

      static GetChapters(){}

      public string Debug{
      get{return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;}
      }
      public long? ExpireAt{
      get{return AsMapAny.ContainsKey("expire_at") ? new Nullable<long>(asMapInteger("expire_at")) : default(Nullable<long>);}
      }
      public long? ReqId{
      get{return AsMapAny.ContainsKey("req_id") ? new Nullable<long>(asMapInteger("req_id")) : default(Nullable<long>);}
      }
      public GetChapters.ResultType Result{
        get{
          var v = AsMapAny["result"];
          return v== null ? null : new GetChapters.ResultType(v);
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


            public IList<CommonQuestChapterType> Chapters{
            // There is no presence check. Each non-null element becomes a CommonQuestChapterType
            // at the same index.
            get{return asMapArrayAny("chapters").Select(i => i == null ? null : new CommonQuestChapterType(i)).ToList();}
            }
            public CommonFestaType Festa{
              get{
                // Festa is read by direct indexing, unlike the ContainsKey-guarded fields of the
                // envelope.
                var v = AsMapAny["festa"];
                return v== null ? null : new CommonFestaType(v);
              }
            }
            public IList<CommonFrontierType> Frontieres{
            // "frontieres" follows the same list pattern as Chapters, giving one
            // CommonFrontierType per non-null element.
            get{return asMapArrayAny("frontieres").Select(i => i == null ? null : new CommonFrontierType(i)).ToList();}
            }
        }
      }
    }
