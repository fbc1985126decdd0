/*
 * Wraps one decoded map describing another user: profile, leader unit, weapons and equipment.
 * Nothing is cached, so every read of a property wraps its key's value again and gives new
 * instances. A null profile or unit gives null, and null entries in the weapon and equipment
 * arrays stay null in the returned lists.
 */
using System.Linq;
using System.Collections.Generic;

namespace WebApi.Decoder
{
    /// <summary>
    /// 他のユーザーのプロフィールとリーダーユニット
    /// </summary>
    public sealed class CommonOtherUserType : JsonSchemaBakedClassGenerator.BakedBase
    {
        public CommonOtherUserType(object yaml) : base(yaml) { }
        public CommonOtherProfileType Profile { get { var s = AsMapAny["profile"]; return s == null ? null : new CommonOtherProfileType(s); } }
        public CommonUnitV2Type Unit { get { var s = AsMapAny["unit"]; return s == null ? null : new CommonUnitV2Type(s); } }
        public IList<CommonWeaponV2Type> Weapons { get { return asMapArrayAny("weapons").Select(i => i == null ? null : new CommonWeaponV2Type(i)).ToList(); } }
        public IList<CommonEquipmentV2Type> Equipments { get { return asMapArrayAny("equipments").Select(i => i == null ? null : new CommonEquipmentV2Type(i)).ToList(); } }
    }
}
