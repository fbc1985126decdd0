using UnityEngine;

namespace Common.UI.BtmCatHolder {

/// <summary>武装コスト: the cost of the four pieces a character has on against the character's cost (red when over).</summary>
[AddComponentMenu("Common/UI/BtmCatHolder/CostView")]
public sealed class CostView : MonoBehaviourEx {
    [SerializeField] global::UI.UITextEx usedLbl_ = null;
    [SerializeField] global::UI.UITextEx maxLbl_ = null;
    [SerializeField] Color overColor_ = Color.red;

    UserData.Chara target_;
    Color usedColor_;

    public void setup()
    {
        usedColor_ = usedLbl_.color;
        gameObject.SetActive(false);
    }

    /// <summary>null hides the view</summary>
    public void setTarget(UserData.Chara chara)
    {
        target_ = chara;
        gameObject.SetActive(chara != null);
        update();
    }

    /// <summary>毎フレーム: the pieces change while the list is open</summary>
    public void update()
    {
        if (target_ == null) return;
        int used = cost(target_.WepLong) + cost(target_.WepShort) + cost(target_.ArmEquip) + cost(target_.LegEquip);
        int max = target_.LvData.Cost;
        usedLbl_.text = used.ToString();
        usedLbl_.color = used <= max ? usedColor_ : overColor_;
        maxLbl_.text = max.ToString();
    }

    static int cost(UserData.Arma arma)
    {
        return arma != null ? arma.LvData.Cost : 0;
    }
}

} // Common.UI.BtmCatHolder
