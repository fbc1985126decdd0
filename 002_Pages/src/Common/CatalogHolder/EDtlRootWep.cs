using Common.Helper;
using UI;
using UnityEngine;

namespace Common.CatalogHolder {
/// <summary>Detail panel of a weapon: name, level and the attack it gives (long or short, by its slot).</summary>
[AddComponentMenu("Common/CatalogHolder/EDtlRootWep")]
public class EDtlRootWep : EDtlRootBase {
  [SerializeField]  private UITextEx lvLbl_  = null;
  [SerializeField]  private UITextEx atkLbl_ = null;

  public void reset(uint catId, CalcCharacterParameter param) {
    setName(catId);
    var wep = param.setting.wepL ?? param.setting.wepS;
    lvLbl_.text  = wep.LvData.Lv.ToString();
    atkLbl_.text = (param.setting.wepL != null ? param.LAtk : param.SAtk).Total.ToString();
  }
}
}
