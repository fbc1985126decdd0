/*
 * Exposes a response as typed properties: the common envelope on the outer class, and a ResultType
 * that pairs After and Before snapshots with lists of received and failed rewards and an
 * inventory. After and Before share one shape of three single objects, each read by direct
 * indexing so that only a stored null maps to null. Failed entries are wrapped in
 * FailedRewardsType, which carries two required integers per entry. Every getter reads AsMapAny
 * afresh and builds new objects.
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
    public sealed class EndMissions : BakedBaseOuter<EndMissions>{

      public EndMissions(object yaml) : base(yaml){}

      static EndMissions(){}

      public string Debug{
      get{return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;}
      }
      public long? ExpireAt{
      get{return AsMapAny.ContainsKey("expire_at") ? new Nullable<long>(asMapInteger("expire_at")) : default(Nullable<long>);}
      }
      public long? ReqId{
      get{return AsMapAny.ContainsKey("req_id") ? new Nullable<long>(asMapInteger("req_id")) : default(Nullable<long>);}
      }
      public EndMissions.ResultType Result{
        get{
          var v = AsMapAny["result"];
          return v== null ? null : new EndMissions.ResultType(v);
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
          /// After and Before are indexed directly; a present null gives null for either.
          /// </summary>
          public EndMissions.ResultType.AfterType After{
            get{
              var v = AsMapAny["after"];
              return v== null ? null : new EndMissions.ResultType.AfterType(v);
            }
          }
          public EndMissions.ResultType.BeforeType Before{
            get{
              var v = AsMapAny["before"];
              return v== null ? null : new EndMissions.ResultType.BeforeType(v);
            }
          }
            /// <summary>
            /// The list is rebuilt on each read, one FailedRewardsType per element in source order,
            /// with null elements kept as null.
            /// </summary>
            public IList<EndMissions.ResultType.FailedRewardsType> FailedRewards{
            get{return asMapArrayAny("failed_rewards").Select(i => i == null ? null : new EndMissions.ResultType.FailedRewardsType(i)).ToList();}
            }
            public CommonInventoryType Inventory{
              get{
                var v = AsMapAny["inventory"];
                return v== null ? null : new CommonInventoryType(v);
              }
            }
            public IList<CommonMissionRewardType> ReceivedRewards{
            // Received rewards use the shared CommonMissionRewardType and follow the same list
            // pattern as FailedRewards.
            get{return asMapArrayAny("received_rewards").Select(i => i == null ? null : new CommonMissionRewardType(i)).ToList();}
            }

        /// <summary>
        /// AfterType and BeforeType have identical members. One reads the "after" entry and the
        /// other the "before" entry, so the same property can be compared across the two.
        /// </summary>
        public sealed class AfterType : JsonSchemaBakedClassGenerator.BakedBase {
          public AfterType(object yaml) : base(yaml){}


            public CommonMaxResourceType MaxResource{
              get{
                // MaxResource, Profile and Resource are all read by direct indexing, with no
                // ContainsKey check.
                var v = AsMapAny["max_resource"];
                return v== null ? null : new CommonMaxResourceType(v);
              }
            }
            public CommonProfileType Profile{
              get{
                var v = AsMapAny["profile"];
                return v== null ? null : new CommonProfileType(v);
              }
            }
            public CommonResourceType Resource{
              get{
                var v = AsMapAny["resource"];
                return v== null ? null : new CommonResourceType(v);
              }
            }
        }

        public sealed class BeforeType : JsonSchemaBakedClassGenerator.BakedBase {
          public BeforeType(object yaml) : base(yaml){}


            public CommonMaxResourceType MaxResource{
              get{
                var v = AsMapAny["max_resource"];
                return v== null ? null : new CommonMaxResourceType(v);
              }
            }
            public CommonProfileType Profile{
              get{
                var v = AsMapAny["profile"];
                return v== null ? null : new CommonProfileType(v);
              }
            }
            public CommonResourceType Resource{
              get{
                var v = AsMapAny["resource"];
                return v== null ? null : new CommonResourceType(v);
              }
            }
        }

        /// <summary>
        /// Each failed entry holds two required integers, mission_number and reason. Both are read
        /// by asMapInteger without a presence check.
        /// </summary>
        public sealed class FailedRewardsType : JsonSchemaBakedClassGenerator.BakedBase {
          public FailedRewardsType(object yaml) : base(yaml){}


          public long MissionNumber{
          get{return asMapInteger("mission_number");}
          }
          public long Reason{
          get{return asMapInteger("reason");}
          }
        }
        }
      }
    }
