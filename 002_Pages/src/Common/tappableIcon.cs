/*
 * Shows a catalog icon that opens the item's detail window on a long tap. Both load overloads turn
 * their input into a CatalogHolder.ElemInfo, or into null for catalog id 0 or null data. For null,
 * loadCore releases the image and hides the icon. setup must run first so the icon and the detail
 * window get the texture manager.
 */
using UnityEngine;
using UI;
using Common.CatalogIcon;
using TexClusterForImage;

namespace Common
{
    namespace DetailWin
    {
        public sealed class TappableIcon : MonoBehaviourEx
        {
            [SerializeField] private AutoHandler icon_ = null;
            [SerializeField] private LongTapDetail ltd_ = null;
            private ManagerRoot texMngr_ = null;

            public void setup(ManagerRoot texMngr)
            {
                this.texMngr_ = texMngr;
                this.icon_.setup(texMngr);
            }

            public void load(uint catId, long amount = -1L, long uniId = -1L)
            {
                // Catalog id 0 means no item and hides the icon; amount and uniId default to -1.
                this.loadCore((catId == 0u) ? null : new CatalogHolder.ElemInfo(catId, amount, uniId));
            }

            public void load(UserData.BaseWithLvData data)
            {
                this.loadCore((data != null) ? new CatalogHolder.ElemInfo(data) : null);
            }

            private void loadCore(CatalogHolder.ElemInfo elemInfo)
            {
                // The object is activated before the null check, so for null input it is briefly
                // active while the icon is released and then hidden.
                this.gameObject.SetActive(true);

                if (elemInfo == null)
                {
                    this.icon_.release();
                    this.gameObject.SetActive(false);
                    return;
                }

                // Weapon data is tried first, then equipment data, and only then the bare catalog
                // id.
                if (elemInfo.wepData != null)
                {
                    this.icon_.load(elemInfo.wepData);
                }
                else if (elemInfo.equipData != null)
                {
                    this.icon_.load(elemInfo.equipData);
                }
                else
                {
                    this.icon_.load(elemInfo.CatId);
                }

                // The long-tap handler keeps this elemInfo and the stored texture manager for when
                // it fires.
                this.ltd_.setup(() =>
                {
                    CatalogHolder.ScrollHoldersRoot.showElemDetailWin(this.texMngr_, elemInfo);
                });
            }

            private void OnDestroy()
            {
                this.icon_ = null;
                this.ltd_ = null;
            }
        }

    }
}
