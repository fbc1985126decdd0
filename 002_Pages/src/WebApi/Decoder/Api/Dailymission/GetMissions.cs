/*
 * Exposes a response as typed properties: the common envelope on the outer class, and a ResultType
 * holding a list of mission entries. Each entry is a MissionsType with six required fields read
 * directly from its map. The list and its wrappers are rebuilt from AsMapAny on every read.
 */
using BlowFishCS;
using Ionic.Zlib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using YamlSchemaBakedClassGenerator;
  namespace WebApi.Decoder.Api.Dailymission{
    public sealed class GetMissions : BakedBaseOuter<GetMissions>{

      public GetMissions(object yaml) : base(yaml){}

      static GetMissions(){}

      public string Debug{
      get{return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;}
      }
      public long? ExpireAt{
      get{return AsMapAny.ContainsKey("expire_at") ? new Nullable<long>(asMapInteger("expire_at")) : default(Nullable<long>);}
      }
      public long? ReqId{
      get{return AsMapAny.ContainsKey("req_id") ? new Nullable<long>(asMapInteger("req_id")) : default(Nullable<long>);}
      }
      public GetMissions.ResultType Result{
        get{
          var v = AsMapAny["result"];
          return v== null ? null : new GetMissions.ResultType(v);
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


            public IList<GetMissions.ResultType.MissionsType> Missions{
            // Each read builds a new list. Entry i wraps source element i, and null stays null.
            get{return asMapArrayAny("missions").Select(i => i == null ? null : new GetMissions.ResultType.MissionsType(i)).ToList();}
            }

        /// <summary>
        /// Every field here is required: none checks ContainsKey, and each returns a non-nullable
        /// value.
        /// </summary>
        public sealed class MissionsType : JsonSchemaBakedClassGenerator.BakedBase {
          public MissionsType(object yaml) : base(yaml){}

          public long EndAt{
          get{return asMapInteger("end_at");}
          }
          public string MissionId{
          // MissionId is the one string field of an entry; the other five are read as longs.
          get{return asMapString("mission_id");}
          }
          public long MissionNumber{
          get{return asMapInteger("mission_number");}
          }
          public long ProgressionRate{
          get{return asMapInteger("progression_rate");}
          }
          public long RewardStatus{
          get{return asMapInteger("reward_status");}
          }
          public long StartAt{
          get{return asMapInteger("start_at");}
          }
        }
        }
      }
    }
