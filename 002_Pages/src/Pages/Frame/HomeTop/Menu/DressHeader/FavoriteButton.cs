/*
 * Shows the character from slot 0 of the Favorite party as an icon on a button. setup seeds
 * lastFavoId_ from that slot and hides the whole button until the main tutorial has no next step.
 * A tap calls the supplied function, whose returned id becomes the new favorite and refreshes the
 * icon. show and hide only flip visible_, and update pushes that flag to the animator each frame.
 */
namespace Pages.Frame.HomeTop.Menu.DressHeader
{
    using System;
    using Common;
    using TexClusterForImage;
    using UI;
    using UnityEngine;

    /// <summary>
    /// ドレス選択ページ用のお気に入りボタンを表す
    /// </summary>
    [AddComponentMenu("Pages/Frame/HomeTop/Menu/DressHeader/FavoriteButton")]
    public class FavoriteButton : MonoBehaviourEx
    {
        #region serialize

        [SerializeField]
        private Animator mainAnim_;

        [SerializeField]
        private UIButtonEx button_;

        [SerializeField]
        private ImageWithTexCluster icon_;

        #endregion serialize

        /// <summary>
        /// 表示状態かどうか
        /// </summary>
        private bool visible_;

        private uint showCharaId_;

        private uint lastFavoId_;

        /// <summary>セットアップする。</summary>
        public void setup(ManagerRoot texMngr, Func<uint> onTapped)
        {
            // お気に入り枠のキャラを確認
            // いなければアイコンは表示しない
            var favoChara = Pages.Frame.PartyTop.PartyEditManager.Instance.getPartySlot(UserData.PlayerParty.Mode.Favorite, 0, 0);
            // If the slot or its character is missing, the id falls back to 0, which setStatus
            // treats as no favorite.
            lastFavoId_ = favoChara?.Character?.Id ?? 0;

            // The icon must be set up with the texture manager before setStatus can load anything
            // into it.
            this.icon_.setup(texMngr);

            this.button_.onClick.AddListener(
                () =>
                {
                    // With a null callback the tap does nothing, and the icon keeps its current
                    // id.
                    if (onTapped != null)
                    {
                        lastFavoId_ = onTapped();
                        this.setStatus(lastFavoId_);
                    }
                });

            // チュートリアル中はお気に入りボタンを表示させない
            var td = UserStatus.Instance.tutorialData;
            // The button is active only once the current main tutorial step has no next step.
            this.button_.gameObject.SetActive(td.CurMainProg.Next == null);
        }

        /// <summary>
        /// アイコンを表示させる
        /// </summary>
        public void show(uint chrId)
        {
            // 表示中なら何もしない
            if (this.visible_)
            {
                return;
            }

            this.visible_ = true;
            // The icon always reflects lastFavoId_, the stored favorite, whatever chrId is passed.
            this.setStatus(lastFavoId_);
            // Restarts the animator from its Hidden state. The Visible flag set in update then
            // takes it from there.
            this.mainAnim_.Play(AnimNHash.Hidden);
        }

        /// <summary>
        /// アイコンを隠す
        /// </summary>
        public void hide()
        {
            // 非表示中なら何もしない
            if (!this.visible_)
            {
                return;
            }

            // Only the flag changes here; the animator picks it up on the next update.
            this.visible_ = false;
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public void update()
        {
            this.mainAnim_.SetBool(AnimNHash.Visible, this.visible_);
        }

        /// <summary>
        /// アイコンの状態をチェック
        /// </summary>
        private void setStatus(uint id)
        {
            // Id 0 means no favorite, so the icon object is turned off instead of looked up.
            if (id == 0)
            {
                this.icon_.gameObject.SetActive(false);
                return;
            }

            var catTable = CatalogTableAccessor.Instance;
            var catLine = catTable.get(id);
            
            this.icon_.gameObject.SetActive(true);
            // The catalog row's icon is passed for both load arguments.
            this.icon_.load(catLine.icon, catLine.icon);
        }
    }
}
