/*
 * Wraps one decoded V2 weapon entry and adds equipped unit, experience, favorite, memoca slots,
 * rank and possession number to the fields of CommonWeaponType. Each getter reads the wrapped map
 * by key when called. Only Atk, Def, Hp and Spd check for their key first and return null when it
 * is missing, while the rest are read without a check.
 */
using System;
using System.Collections.Generic;
using JsonSchemaBakedClassGenerator;
namespace WebApi.Decoder {
  public sealed class CommonWeaponV2Type : BakedBase {
    public CommonWeaponV2Type(object yaml) :base(yaml) {}

    /* 攻撃力 */
    public Nullable<long> Atk { get {
      // As with the other optional stats, ContainsKey guards the read, so an absent atk yields
      // null instead of calling asMapInteger.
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

    /* 装着しているユニットID */
    public string EquippedUnitId { get {return asMapString("equipped_unit_id");}}

    /* EXP */
    public long Exp { get {return asMapInteger("exp");}}

    /* グレードアップ数 */
    public long GradeupCount { get {return asMapInteger("gradeup_count");}}

    /* 体力値 */
    public Nullable<long> Hp { get {
      return 
      AsMapAny.ContainsKey("hp")
        ? new Nullable<long>(asMapInteger("hp"))
        : new Nullable<long>();
    }}

    /* お気に入り */
    public bool IsFavorite { get {return asMapBoolean("is_favorite");}}

    /* Lv */
    public long Level { get {return asMapInteger("level");}}

    /* セットしているメモカ */
    public IList<string> MemocaSlots { get {return asMapArrayString("memoca_slots");}}

    /* パッシブスキル */
    public IList<string> PassiveSkills { get {return asMapArrayString("passive_skills");}}

    /* 武器ランク */
    public long Quality { get {return asMapInteger("quality");}}

    /* 素早さ */
    public Nullable<long> Spd { get {
      // Same pattern: a missing spd key returns an empty Nullable<long>.
      return 
      AsMapAny.ContainsKey("spd")
        ? new Nullable<long>(asMapInteger("spd"))
        : new Nullable<long>();
    }}

    /* 武器ID */
    public string WeaponId { get {return asMapString("weapon_id");}}

    /* 武器所持ナンバー */
    public long WeaponNumber { get {return asMapInteger("weapon_number");}}
  }
}
