/*
 * Shows one selected catalog item as an icon with a button over it. setup prepares the icon
 * loader, hides the slot and registers a click handler. setData then stores the element, shows the
 * slot and loads the matching icon. setActive toggles the icon and the button together, so an
 * empty slot is both hidden and unclickable.
 */
using UnityEngine;

namespace Pages
{
    namespace Frame
    {
        namespace Laboratory
        {
            namespace SubPages
            {
                /// <summary>カタログの一つの要素</summary>
                public class SelectedItem : MonoBehaviourEx
                {
                    [SerializeField]
                    Common.CatalogIcon.AutoHandler icon_ = null;

                    [SerializeField]
                    UI.UIFlipButton btn_ = null;

                    Common.CatalogHolder.ElemInfo info_;

                    // セットアップ
                    public void setup(TexClusterForImage.ManagerRoot texManager, System.Action<Common.CatalogHolder.ElemInfo> onClick = null)
                    {
                        icon_.setup(texManager);

                        setActive(false);

                        btn_.onClick.AddListener(
                            () =>
                            {
                                // info_ is read when the click happens, so the handler reports
                                // whatever setData stored last. Clicking before any setData passes
                                // null, though setActive(false) keeps the button non-interactable
                                // until then.
                                onClick?.Invoke(info_);
                            }
                        );

                    }


                    //　データのセット
                    public void setData(Common.CatalogHolder.ElemInfo elem)
                    {
                        // The element is stored before the icon loads, so a click always reports
                        // the item the slot shows.
                        info_ = elem;

                        setActive(true);

                        load(elem);
                    }

                    // アクティブ指定
                    public void setActive(bool f)
                    {
                        icon_.gameObject.SetActive(f);
                        btn_.interactable = f;
                    }

                    /// <summary>指定の要素でアイコンをロードする</summary> 
                    void load(Common.CatalogHolder.ElemInfo elem)
                    {
                        // The icon source is picked by data type: weapon and equipment data use
                        // their icon overlay data, and anything else, including null data, loads
                        // by catalog id.
                        if (elem.data is UserData.Wep)
                        {
                            icon_.load(elem.WepData4IconOV);
                        }
                        else if (elem.data is UserData.Equip)
                        {
                            icon_.load(elem.EquipData4IconOV);
                        }
                        else
                        {
                            icon_.load(elem.CatId);
                        }
                    }
                }
            }
        }
    }
}
