/*
 * Wraps one decoded weapon entry, given as an untyped object, and exposes its fields as typed
 * getters that read the wrapped map by key on every access, with nothing cached. Atk, Def, Hp and
 * Spd are optional and return null when their key is absent, while the other fields are read
 * directly.
 */
using System;
using System.Collections.Generic;
using JsonSchemaBakedClassGenerator;
namespace WebApi.Decoder {
  public sealed class CommonWeaponType : BakedBase {
    public CommonWeaponType(object yaml) :base(yaml) {}

    /* 攻撃力 */
    public Nullable<long> Atk { get {
      // The key is checked first, so a missing atk gives an empty Nullable and asMapInteger is
      // never called for it.
      return 
      AsMapAny.ContainsKey("atk")
        ? new Nullable<long>(asMapInteger("atk"))
        : new Nullable<long>();
    }}

    /* 防御力 */
    public Nullable<long> Def { get {
      return 
      AsMapAny.ContainsKey("def")
        ? new Nullable<long>(asMapInteger("def"))
        : new Nullable<long>();
    }}

    /* グレードアップ数 */
    public long GradeupCount { get {return asMapInteger("gradeup_count");}}

    /* 体力値 */
    public Nullable<long> Hp { get {
      return 
      AsMapAny.ContainsKey("hp")
        ? new Nullable<long>(asMapInteger("hp"))
        : new Nullable<long>();
    }}

    /* Lv */
    public long Level { get {return asMapInteger("level");}}

    /* パッシブスキル */
    public IList<string> PassiveSkills { get {return asMapArrayString("passive_skills");}}

    /* 素早さ */
    public Nullable<long> Spd { get {
      return 
      AsMapAny.ContainsKey("spd")
        ? new Nullable<long>(asMapInteger("spd"))
        : new Nullable<long>();
    }}

    /* 武器ID */
    public string WeaponId { get {return asMapString("weapon_id");}}
  }
}
