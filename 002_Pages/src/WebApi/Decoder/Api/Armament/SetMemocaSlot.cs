/*
 * Turns a decoded response object into typed, read-only properties: the envelope fields sit on the
 * outer class, and Result leads to a ResultType whose After and Before views expose the same four
 * fields. Every getter reads AsMapAny again on each access and builds a new wrapper or list, so
 * nothing is cached and two reads of one property give distinct objects. Optional fields check
 * ContainsKey and yield null when the key is absent. Required fields are read directly, with no
 * presence check.
 */
using BlowFishCS;
using Ionic.Zlib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using YamlSchemaBakedClassGenerator;
  namespace WebApi.Decoder.Api.Armament{
    public sealed class SetMemocaSlot : BakedBaseOuter<SetMemocaSlot>{

      public SetMemocaSlot(object yaml) : base(yaml){}

      /// <summary>
      /// The empty static constructor runs no code. Declaring it still means the type is not marked
      /// beforefieldinit, so static initialization happens at first use.
      /// </summary>
      static SetMemocaSlot(){}

      public string Debug{
      // The key's presence alone decides the result: an absent key gives null, and a present one
      // is converted by asMapString.
      get{return AsMapAny.ContainsKey("debug") ? asMapString("debug") : null;}
      }
      public long? ExpireAt{
      // Choosing between a wrapped value and default(Nullable<long>) lets callers tell an absent
      // expire_at (HasValue false) from a present value such as 0 (HasValue true, Value 0).
      get{return AsMapAny.ContainsKey("expire_at") ? new Nullable<long>(asMapInteger("expire_at")) : default(Nullable<long>);}
      }
      public long? ReqId{
      get{return AsMapAny.ContainsKey("req_id") ? new Nullable<long>(asMapInteger("req_id")) : default(Nullable<long>);}
      }
      public SetMemocaSlot.ResultType Result{
        get{
          // Unlike Debug, this indexes the map without a ContainsKey check, so only a present
          // entry whose value is null turns into a null Result.
          var v = AsMapAny["result"];
          return v== null ? null : new SetMemocaSlot.ResultType(v);
        }
      }
      public long ResultCode{
      // ResultCode and ServerTime are required: they return plain long with no presence check,
      // unlike the nullable envelope fields above.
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


          public SetMemocaSlot.ResultType.AfterType After{
            get{
              var v = AsMapAny["after"];
              return v== null ? null : new SetMemocaSlot.ResultType.AfterType(v);
            }
          }
          public SetMemocaSlot.ResultType.BeforeType Before{
            get{
              var v = AsMapAny["before"];
              return v== null ? null : new SetMemocaSlot.ResultType.BeforeType(v);
            }
          }

        /// <summary>
        /// AfterType and BeforeType declare the same four properties; one wraps the "after" entry
        /// and the other the "before" entry.
        /// </summary>
        public sealed class AfterType : JsonSchemaBakedClassGenerator.BakedBase {
          public AfterType(object yaml) : base(yaml){}


            public CommonEquipmentV2Type Equipment{
            get{return AsMapAny.ContainsKey("equipment") ? new CommonEquipmentV2Type(AsMapAny["equipment"]) : null;}
            }
            public IList<CommonMemocaType> Memocas{
            // No presence check guards memocas, and the list is rebuilt on every read. Null
            // elements stay null at the same index, so a source array of 3 items with one null
            // gives a 3-item list with one null.
            get{return asMapArrayAny("memocas").Select(i => i == null ? null : new CommonMemocaType(i)).ToList();}
            }
            public CommonUnitV2Type Unit{
            get{return AsMapAny.ContainsKey("unit") ? new CommonUnitV2Type(AsMapAny["unit"]) : null;}
            }
            public CommonWeaponV2Type Weapon{
            get{return AsMapAny.ContainsKey("weapon") ? new CommonWeaponV2Type(AsMapAny["weapon"]) : null;}
            }
        }

        public sealed class BeforeType : JsonSchemaBakedClassGenerator.BakedBase {
          public BeforeType(object yaml) : base(yaml){}


            public CommonEquipmentV2Type Equipment{
            get{return AsMapAny.ContainsKey("equipment") ? new CommonEquipmentV2Type(AsMapAny["equipment"]) : null;}
            }
            public IList<CommonMemocaType> Memocas{
            get{return asMapArrayAny("memocas").Select(i => i == null ? null : new CommonMemocaType(i)).ToList();}
            }
            public CommonUnitV2Type Unit{
            get{return AsMapAny.ContainsKey("unit") ? new CommonUnitV2Type(AsMapAny["unit"]) : null;}
            }
            public CommonWeaponV2Type Weapon{
            get{return AsMapAny.ContainsKey("weapon") ? new CommonWeaponV2Type(AsMapAny["weapon"]) : null;}
            }
        }

        }
      }
    }
