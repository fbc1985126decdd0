/*
 * Decodes an array into a new list of CommonWeaponType on each read, wrapping non-null elements
 * and keeping null elements null.
 */
using System.Collections.Generic;
using System.Linq;
using JsonSchemaBakedClassGenerator;
namespace WebApi.Decoder {
  public sealed class CommonWeaponsType : BakedBase {
    public CommonWeaponsType(object yaml) :base(yaml) {}

    /* 武器所持ナンバーをキーとしたオブジェクト */
    public IList<CommonWeaponType> Value { get {
      return AsArrayAny.Select(i => (i == null) ? null : new CommonWeaponType(i)).ToList();
    }}
  }
}
