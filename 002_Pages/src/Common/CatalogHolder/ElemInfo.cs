/*
 * Per-item data for catalog cells. It is built from a catalog id with an optional amount and
 * unique id, copied from another ElemInfo, or wrapped around one owned character, weapon or
 * equipment. The owned-data constructor also works out party membership for characters and the
 * wearer for weapons and equipment by scanning the user's status. The cells use these results for
 * their labels and the equipped-character icon.
 */
using Common.Helper;
using Common.PageLayout.BaseHolders;

namespace Common.CatalogHolder {
public class ElemInfo : ElemInfoBase {
  /// <summary>
  /// Set to -1 by the constructors that take no amount.
  /// </summary>
  public readonly long                  amount;
  public readonly UserData.BaseWithLvData data;
  public readonly UserData.Chara          charaData;
  public readonly UserData.Wep            wepData;
  public readonly UserData.Equip          equipData;
  /// <summary>
  /// Left null by the constructors; ElemDtl.refreshView fills it lazily and then reuses it.
  /// </summary>
  public CalcCharacterParameter         param;
  public readonly byte rarity;

  public    uint  EquippedCharaId { get; protected set; }
  /// <summary>
  /// Prefers the weapon's UniqueId, then the equipment's, then the value given at construction (-1
  /// by default). Example: an ElemInfo made from a weapon with UniqueId 57 returns 57, and one made
  /// as new ElemInfo(id, 3, 12) returns 12.
  /// </summary>
  public    long  UniId { get {return (wepData ?? (UserData.Arma)equipData)?.UniqueId ?? uniId_;} }
  private   long  uniId_ = -1;
  public override uint  CatId { get {return id;} }

  public override UserData.Chara CharaData4IconOV { get { return charaData; } }
  public override UserData.Wep WepData4IconOV { get { return wepData; } }
  public override UserData.Equip EquipData4IconOV { get { return equipData; } }
  public override long Amount4IconOV { get { return amount; } }

  //////////////////////////////////////////////////
  public ElemInfo(uint id, long amount=-1L, long uniId=-1) : base(Singleton<CatalogTableAccessor>.Instance.get(id)) {
    uniId_ = uniId;
    this.amount = amount;
    var line = Singleton<CatalogTableAccessor>.Instance.get(id);
    rarity   = line.rarity;
  }

  //////////////////////////////////////////////////
  public ElemInfo(ElemInfo info) : base(Singleton<CatalogTableAccessor>.Instance.get(info.CatId)) {
    amount = -1L;
    data = info.data;
    charaData = info.charaData;
    wepData = info.wepData;
    equipData = info.equipData;
    rarity = info.rarity;
    IsInParty = info.IsInParty;
    EquippedCharaId = info.EquippedCharaId;
  }

  //////////////////////////////////////////////////
  public ElemInfo(UserData.BaseWithLvData data) : base(Singleton<CatalogTableAccessor>.Instance.get(data.Id)) {
    amount = -1L;
    var line = Singleton<CatalogTableAccessor>.Instance.get(id);
    this.data = data;

     //////////
    // chara //
    //////////
    if( data is UserData.Chara ) {
      charaData = (UserData.Chara)data;

     //////////////
    // wep & eqp //
    //////////////
    } else if( data is UserData.Wep ) {
      wepData = (UserData.Wep)data;
    } else if( data is UserData.Equip ) {
      equipData = (UserData.Equip)data;

     ////////////
    // Illegal //
    ////////////
    } else {
      // For any other data type an error is raised and the constructor returns early, leaving
      // rarity at 0.
      Diagnostics.Error.stop("invalid type:" + data.GetType());
      return;
    }

    if( charaData != null ) {
      // Searches every Normal-mode party unit for this exact character object. IsInParty is
      // reassigned on each unit, so the breaks are what keep a true result.
      foreach( var kvPt in UserStatus.Instance.partySetting.parties[UserData.PlayerParty.Mode.Normal] ) {
        foreach( var kvUnit in kvPt.Value.Units ) {
          IsInParty = kvUnit.Value.Character == charaData;
          if( IsInParty ) {
            break;
          }
        }
        if( IsInParty ) {
          break;
        }
      }
    } else if( wepData != null || equipData != null ) {
      var   curArma          = wepData ?? (UserData.Arma)equipData;
      long  curWepIds        = curArma.UniqueId;
      var   curCategory      = line.category;

      // A unique id of 0 skips the search, leaving EquippedCharaId at 0 and the equipped icon
      // hidden.
      if( curWepIds != 0L ) {
        var charaIter = UserStatus.Instance.characterList.Values;
        foreach( var chara in charaIter ) {
          // Compares only the slot that matches the catalog category, so a WeaponL item is matched
          // against WepLong and never WepShort; the first character found wins.
          if( (curCategory == CatalogTableAccessor.Category.WeaponL && chara.WepLong  != null && chara.WepLong .UniqueId == curWepIds) ||
              (curCategory == CatalogTableAccessor.Category.WeaponS && chara.WepShort != null && chara.WepShort.UniqueId == curWepIds) ||
              (curCategory == CatalogTableAccessor.Category.EquipA  && chara.ArmEquip != null && chara.ArmEquip.UniqueId == curWepIds)
              || (curCategory == CatalogTableAccessor.Category.EquipL  && chara.LegEquip != null && chara.LegEquip.UniqueId == curWepIds) ) {
            EquippedCharaId = chara.Id;
            break;
          }
        }
      }
    }

    rarity    = line.rarity;
  }

  //##############################
  protected ElemInfo(uint id, float sortPriority, string name, string desc, long amount, CatalogTableAccessor.Category category)  :base(id, sortPriority, name, category) {
    this.amount = amount;
  }
}
}
