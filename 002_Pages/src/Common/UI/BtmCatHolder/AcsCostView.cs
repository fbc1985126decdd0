/*
 * Shows the used and maximum accessory cost for one character, recomputed every frame while a
 * target is set.
 */
using System.Linq;
using UnityEngine;

namespace Common.UI.BtmCatHolder {

/// <summary>装飾品コスト: the cost of the accessories a character wears against the limit.</summary>
[AddComponentMenu("Common/UI/BtmCatHolder/AcsCostView")]
public sealed class AcsCostView : MonoBehaviourEx {
    [SerializeField] global::UI.UITextEx usedLbl_ = null;
    [SerializeField] global::UI.UITextEx maxLbl_ = null;

    UserData.Chara target_;

    public void setup()
    {
        // Hidden until setTarget receives a character.
        gameObject.SetActive(false);
    }

    /// <summary>null hides the view</summary>
    public void setTarget(UserData.Chara chara)
    {
        target_ = chara;
        gameObject.SetActive(chara != null);
    }

    void Update()
    {
        if (target_ == null) return;
        var acsTbl = Singleton<Accessory_BaseTableAccessor>.Instance;
        // Empty slots hold 0 and are skipped, and costs are summed as long: slots costing 4 and 6
        // plus one empty slot show "10".
        usedLbl_.text = target_.AcsSlots.Where(i => i != 0).Sum(i => (long)acsTbl.getCost(i)).ToString();
        maxLbl_.text = Singleton<DefinesTableAccessor>.Instance.accessoryCostLimit.ToString();
    }
}

} // Common.UI.BtmCatHolder
