/*
 * Instantiates an exchange list block under its parent and then starts it showing.
 */
using UnityEngine;

namespace Common.ItemShop
{
  /// <summary>
  /// 交換所の一覧 (題目一覧・品目一覧) の共通. 開くたびに作り、隠れたら消える.
  /// 戻る時 (isBack) は逆の向きからずれて出る.
  /// </summary>
  public abstract class RootBase : Common.PageLayout.InPageBlockBase
  {
    protected override bool DestroyWhenHidden { get { return true ; } }

    protected static T create<T>( T prefab, RectTransform parent, bool isBack ) where T : RootBase
    {
      var ret = Instantiate( prefab ) ;
      ret.transform.SetParent( parent, false ) ;
      // Resetting to hidden first lets showCore start from the hidden state. isBack is inverted
      // into showCore's direction flag.
      ret.resetToHidden() ;
      ret.showCore( false, ! isBack ) ;
      return ret ;
    }
  }
}
