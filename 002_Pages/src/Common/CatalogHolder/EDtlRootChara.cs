/*
 * Fills a character's detail row from a computed parameter set: the level and the totals of HP,
 * both attacks and defense go to labels. Each weapon slot shows its catalog icon, or the icon is
 * hidden when the slot is empty.
 */
using Common.Helper;
using TexClusterForImage;
using UI;
using UnityEngine;

namespace Common.CatalogHolder {
/// <summary>
/// Detail panel of a character: name, level, the parameters with its armament, and the icons of the
/// weapons it holds.
/// </summary>
[AddComponentMenu("Common/CatalogHolder/EDtlRootChara")]
public class EDtlRootChara : EDtlRootBase {
  [SerializeField]  private UITextEx lvLbl_   = null;
  [SerializeField]  private UITextEx hpLbl_   = null;
  [SerializeField]  private UITextEx lAtkLbl_ = null;
  [SerializeField]  private UITextEx sAtkLbl_ = null;
  [SerializeField]  private UITextEx defLbl_  = null;
  [SerializeField]  private Common.CatalogIcon.AutoHandler wepLIcon_ = null;
  [SerializeField]  private Common.CatalogIcon.AutoHandler wepSIcon_ = null;

  public void reset(ManagerRoot texMngr, uint charaId, CalcCharacterParameter param) {
    setName(charaId);
    lvLbl_.text   = param.Level.ToString();
    hpLbl_.text   = param.Hp.Total.ToString();
    lAtkLbl_.text = param.LAtk.Total.ToString();
    sAtkLbl_.text = param.SAtk.Total.ToString();
    defLbl_.text  = param.Def.Total.ToString();
    showWep(wepLIcon_, texMngr, param.setting.wepL);
    showWep(wepSIcon_, texMngr, param.setting.wepS);
  }

  /// <summary>
  /// An empty slot only hides the icon. The icon's body is created on its first use only, so later
  /// calls reuse it and just load the new weapon ID.
  /// </summary>
  static void showWep(Common.CatalogIcon.AutoHandler icon, ManagerRoot texMngr, UserData.Wep wep) {
    icon.gameObject.SetActive(wep != null);
    if( wep == null )  return;

    if( !icon.IsInitialized )  icon.setup(texMngr);
    icon.load(wep.Id);
  }
}
}
