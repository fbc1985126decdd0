using Common.Helper;
using UI;
using UnityEngine;

namespace Common.CatalogHolder {
/// <summary>Detail panel of an arm or leg equipment: name, level, and the HP and defence it gives.</summary>
[AddComponentMenu("Common/CatalogHolder/EDtlRootEquip")]
public class EDtlRootEquip : EDtlRootBase {
  [SerializeField]  private UITextEx lvLbl_  = null;
  [SerializeField]  private UITextEx hpLbl_  = null;
  [SerializeField]  private UITextEx defLbl_ = null;

  public void reset(uint catId, CalcCharacterParameter param) {
    setName(catId);
    var equ = param.setting.equA ?? param.setting.equL;
    lvLbl_.text  = equ.LvData.Lv.ToString();
    hpLbl_.text  = param.Hp.Total.ToString();
    defLbl_.text = param.Def.Total.ToString();
  }
}
}
