/*
 * Coordinates the name plate and LP view of the dress header. vis_ records whether the header is
 * requested, and fixVis_ records whether the children are actually shown. update's forceHide can
 * hide the children temporarily while vis_ stays true, and they come back with the last character
 * once forceHide clears. showCore stores lastChrId_, which reshow and that recovery path reuse.
 */
namespace Pages.Frame.HomeTop.Menu.DressHeader
{
    using Common;
    using TexClusterForImage;
    using UI;
    using UnityEngine;

    /// <summary>Dress UIルート。</summary>
    [AddComponentMenu("Pages/Frame/HomeTop/Menu/DressHeader/Root")]
    public class Root : MonoBehaviourEx
    {
        #region serialize

        [SerializeField]
        private NamePlate namePlate_ = null;

        [SerializeField]
        private LPView lpView_ = null;

        /// <summary>
        /// 表示中かどうか
        /// </summary>
        private bool vis_;

        /// <summary>強制的に表示、非表示させる状態かどうか</summary>
        private bool fixVis_;

        private uint lastChrId_ = 0;

        #endregion serialize

        /// <summary>
        /// セットアップ処理
        /// </summary>
        /// <param name="texMngr">資産管理ハンドラ。</param>
        public void setup(ManagerRoot texMngr)
        {
            // Only the name plate needs the texture manager; the LP view takes none.
            this.namePlate_.setup(texMngr);
        }

        /// <summary>
        /// 表示する。
        /// </summary>
        /// <remarks>MenuChara に出したい情報を渡す新規表示</remarks>
        public void show(uint chrId)
        {
            // Marks the header as both requested and shown before filling the children.
            this.fixVis_ = this.vis_ = true;
            this.showCore(chrId, false);
        }

        /// <summary>
        /// 再表示する。
        /// </summary>
        /// <remarks>前回表示したキャラの情報で表示し直す</remarks>
        public void reshow()
        {
            // With no character stored yet, reshow only logs a warning and leaves the flags
            // unchanged.
            if (this.lastChrId_ == 0)
            {
                Diagnostics.Error.warn(string.Empty);
                return;
            }

            this.fixVis_ = this.vis_ = true;
            // Passing true keeps the LP counter from being reset to 0.
            this.showCore(this.lastChrId_, true);
        }

        /// <summary>
        /// 非表示にする。
        /// </summary>
        /// <remarks>Debug機能や、親が非表示にされた時の強制的な非表示。MenuChara に依存しない情報。</remarks>
        public void hide()
        {
            this.fixVis_ = this.vis_ = false;
            this.namePlate_.hide();
            this.lpView_.hide();
        }

        /// <summary>
        /// 初期化する
        /// </summary>
        public void begin(bool isTopView, uint chrId)
        {
            // The top view hides the header; any other view shows it for chrId.
            if (isTopView)
            {
                this.hide();
            }
            else
            {
                this.show(chrId);
            }
        }

        /// <summary>
        /// 更新処理
        /// </summary>
        public void update(float dt, bool forceHide)
        {
            // Example trace: after show(5), an update with forceHide true hides both children and
            // clears fixVis_. A later update with forceHide false calls showCore(5, true) and sets
            // fixVis_ again. When vis_ is false, forceHide has no effect.
            if (this.vis_)
            {
                if (this.fixVis_)
                {
                    if (forceHide)
                    {
                        this.fixVis_ = false;
                        this.namePlate_.hide();
                        this.lpView_.hide();
                    }
                }
                else
                {
                    if (!forceHide)
                    {
                        this.fixVis_ = true;
                        this.showCore(this.lastChrId_, true);
                    }
                }
            }

            // The children are updated even when hidden, so their animators can finish moving out.
            this.namePlate_.update();
            this.lpView_.update(dt);
        }

        private void showCore(uint chrId, bool isReshow)
        {
            var us = UserStatus.Instance;

            // Id 0 returns before lastChrId_ is stored, so the previous character and the
            // children's state are kept.
            if (chrId == 0)
            {
                return;
            }

            this.lastChrId_ = chrId;

            this.namePlate_.show(chrId);
            // The LP view is keyed by the character's actress id, and a fresh show resets its
            // counter.
            this.lpView_.show(us.characterList[chrId].ActressId, !isReshow);
        }
    }
}
