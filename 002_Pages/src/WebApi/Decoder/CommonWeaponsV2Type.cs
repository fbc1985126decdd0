/*
 * Decodes an array into a new list of CommonWeaponV2Type on each read, wrapping non-null elements
 * and keeping null elements null.
 */
using System.Collections.Generic;
using System.Linq;
using JsonSchemaBakedClassGenerator;
namespace WebApi.Decoder {
  public sealed class CommonWeaponsV2Type : BakedBase {
    public CommonWeaponsV2Type(object yaml) :base(yaml) {}

    /* 武器所持ナンバーをキーとしたオブジェクト */
    public IList<CommonWeaponV2Type> Value { get {
      return AsArrayAny.Select(i => (i == null) ? null : new CommonWeaponV2Type(i)).ToList();
    }}
  }
}
