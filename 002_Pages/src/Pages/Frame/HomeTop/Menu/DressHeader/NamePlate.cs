/*
 * Shows a character's name and rarity stars. setup gives the name label its texture manager, and
 * show fills the stars from the catalog rarity and sets the name. hide and update follow the same
 * flag-to-animator pattern as the other header parts.
 */
namespace Pages.Frame.HomeTop.Menu.DressHeader
{
    using Common;
    using UI;
    using UnityEngine;

    /// <summary>
    /// キャラの名前表示
    /// </summary>
    [AddComponentMenu("Pages/Frame/HomeTop/Menu/DressHeader/NamePlate")]
    public class NamePlate : MonoBehaviourEx
    {
        #region serialize

        [SerializeField]
        private Animator mainAnim_ = null;

        [SerializeField]
        private Common.CatalogName.Handler label_ = null;

        [SerializeField]
        private GameObject[] stars_ = null;

        #endregion serialize

        /// <summary>表示中かどうか</summary>
        private bool visible_;

        /// <summary>
        /// セットアップ処理
        /// </summary>
        public void setup(TexClusterForImage.ManagerRoot texMngr)
        {
            this.label_.setup(texMngr);
        }

        /// <summary>
        /// 名前を表示させる
        /// </summary>
        public void show(uint chrId)
        {
            // 表示中
            if (this.visible_)
            {
                // A second show while already visible is ignored, so a different chrId only takes
                // effect after hide.
                return;
            }

            this.visible_ = true;

            var catTable = CatalogTableAccessor.Instance;
            var charaBase = Chara_BaseTableAccessor.Instance;
            var actTable = ActressTableAccessor.Instance;

            // キャラの名前をセット
            var catLine = catTable.get(chrId);

            // Stars below the rarity index are turned on. For example, rarity 3 with five stars
            // enables the first three; rarity 0 enables none.
            for (int i = 0; i < this.stars_.Length; i++)
            {
                this.stars_[i].SetActive(i < catLine.rarity);
            }

            this.label_.setName(chrId);

            // Restarts from the Hidden state; update then drives the Visible flag.
            this.mainAnim_.Play(AnimNHash.Hidden);
        }

        /// <summary>
        /// 名前を隠す
        /// </summary>
        public void hide()
        {
            // 非表示中
            if (!this.visible_)
            {
                return;
            }

            this.visible_ = false;
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public void update()
        {
            this.mainAnim_.SetBool(AnimNHash.Visible, this.visible_);
        }
    }
}
