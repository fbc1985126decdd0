/*
 * Exposes a response as typed properties: the common envelope on the outer class, and a ResultType
 * holding facility lists, resources, inventory, product, rewards and a user festa record. The
 * three lists are rebuilt from the source arrays on each read, keeping order and null elements.
 * The single objects are indexed directly, without ContainsKey, so only a present null becomes
 * null. Nothing is cached between reads.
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
    public sealed class InvestFacility : BakedBaseOuter<InvestFacility>{

      public InvestFacility(object yaml) : base(yaml){}

      static InvestFacility(){}

      public string Debug{
      get{return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;}
      }
      public long? ExpireAt{
      get{return AsMapAny.ContainsKey("expire_at") ? new Nullable<long>(asMapInteger("expire_at")) : default(Nullable<long>);}
      }
      public long? ReqId{
      get{return AsMapAny.ContainsKey("req_id") ? new Nullable<long>(asMapInteger("req_id")) : default(Nullable<long>);}
      }
      public InvestFacility.ResultType Result{
        get{
          var v = AsMapAny["result"];
          return v== null ? null : new InvestFacility.ResultType(v);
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
            // Each read makes a new list. Element i wraps source element i, and null stays null,
            // so indexes line up with the source array.
            get{return asMapArrayAny("facilities").Select(i => i == null ? null : new CommonFestaFacilityType(i)).ToList();}
            }
            public IList<CommonFestaResouceType> FestaResources{
            // Same pattern as Facilities: one CommonFestaResouceType per non-null element of
            // "festa_resources".
            get{return asMapArrayAny("festa_resources").Select(i => i == null ? null : new CommonFestaResouceType(i)).ToList();}
            }
            public CommonInventoryType Inventory{
              get{
                // Inventory, Product, Resource and UserFesta share this shape: there is no
                // presence check, and a stored null maps to null.
                var v = AsMapAny["inventory"];
                return v== null ? null : new CommonInventoryType(v);
              }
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
            // Rewards has no presence check, unlike the InappbillingRequest result, and each
            // non-null element is wrapped as CommonRewardType.
            get{return asMapArrayAny("rewards").Select(i => i == null ? null : new CommonRewardType(i)).ToList();}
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
