/*
 * Mirrors a character's accessory slots onto icons and remove buttons. refresh copies the slots
 * into shown_ and redraws. Update redraws whenever the slots differ from that copy, so changes
 * made elsewhere also appear.
 */
using System.Linq;
using UnityEngine;

namespace Common.UI.BtmCatHolder {

/// <summary>装飾品リスト: the accessories a character wears, one slot each; tapping a slot takes it off.</summary>
[AddComponentMenu("Common/UI/BtmCatHolder/AcsListView")]
public sealed class AcsListView : MonoBehaviourEx {
    [SerializeField] Common.CatalogIcon.AutoHandler[] icons_ = null;
    [SerializeField] global::UI.UIButtonEx[] removeBtns_ = null;

    UserData.Chara target_;
    uint[] shown_ = new uint[0];

    /// <summary>装飾品を外した時</summary>
    public System.Action onChanged;

    public void setup(TexClusterForImage.ManagerRoot texMngr)
    {
        // removeBtns_ is indexed with icons_' indexes, so it needs at least as many entries.
        for (int i = 0; i < icons_.Length; ++i) {
            // A copy of the loop index, so each button's closure keeps its own slot.
            int idx = i;
            icons_[i].setup(texMngr);
            removeBtns_[i].onClick.AddListener(() => {
                // Ignores a tap when there is no target or the slot lies beyond the list.
                if (target_ == null || target_.AcsSlots.Count <= idx) return;
                target_.removeAccessory(target_.AcsSlots[idx]);
                refresh();
                if (onChanged != null) onChanged();
            });
        }
        gameObject.SetActive(false);
    }

    /// <summary>null hides the view</summary>
    public void setTarget(UserData.Chara chara)
    {
        target_ = chara;
        gameObject.SetActive(chara != null);
        refresh();
    }

    /// <summary>一覧で付け替えた時も映す</summary>
    void Update()
    {
        if (target_ != null && !target_.AcsSlots.SequenceEqual(shown_)) refresh();
    }

    /// <summary>装飾品の付け外しの後</summary>
    public void refresh()
    {
        if (target_ == null) return;
        var slots = target_.AcsSlots;
        shown_ = slots.ToArray();
        for (int i = 0; i < icons_.Length; ++i) {
            // An accessory is worn when the slot exists and is not 0; otherwise the icon is
            // released and its button disabled.
            bool has = i < slots.Count && slots[i] != 0;
            removeBtns_[i].interactable = has;
            if (has) icons_[i].load(slots[i]);
            else icons_[i].forceRelease();
        }
    }
}

} // Common.UI.BtmCatHolder
