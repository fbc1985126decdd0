/*
 * Shows one bingo reward icon and opens a detail window when the icon is tapped or held. setup
 * with an id loads the icon, and the no-argument setup shows the empty mark instead. Update polls
 * finger input each frame against the pointer-inside checker. A short tap plays a sound and then
 * opens the detail, and a hold that completes opens it silently. showDetailWin looks up the
 * catalog category and opens the matching character, item, material or armament window. The window
 * goes under the parent of the first fullscreen window, or the frame window root when there is
 * none.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

namespace Pages.Frame.HomeTop.BingoWin.RewardListWin
{
    /// <summary>報酬面</summary>
    public class RewardIcon : MonoBehaviourEx
    {
        [SerializeField] Common.CatalogIcon.AutoHandler image_ = default;
        [SerializeField] GameObject emptyMark_ = default;
        [SerializeField] UI.UIGraphicPointerInsideChecker insideChecker_ = default;
        [SerializeField] UI.UIButtonEx btn_ = default;

        InputSystem.FingerInput fInput_ = new InputSystem.FingerInput(true);
        TexClusterForImage.ManagerRoot texManager_;
        /// <summary>
        /// This stays 0 when only the empty setup is used, so showDetailWin returns early and an
        /// empty slot opens nothing.
        /// </summary>
        uint id_;

        /// <summary>登録する</summary>
        public void setup(TexClusterForImage.ManagerRoot texManager, uint id, long amount, bool isComp)
        {
            image_.setup(texManager);
            image_.load(id, amount);
            // A completed reward is drawn as invalid and selected. An incomplete one is valid and
            // not selected.
            image_.Body.isValid = (!isComp);
            image_.Body.isSelected = isComp;
            texManager_ = texManager;
            id_ = id;
        }

        /// <summary>報酬無し</summary>
        public void setup()
        {
            btn_.gameObject.SetActive(false);
            emptyMark_.SetActive(true);
            image_.gameObject.SetActive(false);
        }

        void Update()
        {
            // Must be called every frame so the input tracker sees press, release and hold timing
            // from the pointer-inside state.
            this.fInput_.update(this.insideChecker_.IsPointerInside);
            if (this.fInput_.IsLastTapped)
            {
                if (this.fInput_.LastTappedParam.isShortTap)
                {
                    // Input is reset before the window opens, so the same tap is not handled again
                    // on the next frame.
                    this.fInput_.reset();
                    Sound.Player.playSE("button_positive");
                    this.showDetailWin();
                    // The return keeps a drag state from opening a second window in the same
                    // frame.
                    return;
                }
            }
            if (this.fInput_.IsLastDragged)
            {
                if (this.fInput_.LastDraggedParam.isCompHoldFirst)
                {
                    // A completed hold opens the detail without the button sound that a short tap
                    // plays.
                    this.fInput_.reset();
                    this.showDetailWin();
                }
            }
        }
        /// <summary>削除を通知</summary>
        void OnDestroy()
        {
            // References are dropped on destroy. Update would throw if it ran after this, because
            // fInput_ is then null.
            this.texManager_ = null;
            this.fInput_ = null;
        }
        /// <summary>詳細ウィンドウを表示</summary>
        void showDetailWin()
        {
            var goalWindow = Common.FullscreenWindow.RootFrame.AllRoots.FirstOrDefault();

            // Falls back to the frame window root when there is no fullscreen window, or when its
            // parent is not a RectTransform.
            var targetTr = goalWindow?.rectTransform?.parent as RectTransform ?? FramePageController.WindowRoot;

            // The parent is chosen before this check, but nothing opens for id 0.
            if (this.id_ == 0) { return; }

            var catInfo = Singleton<CatalogTableAccessor>.Instance.get(this.id_);

            switch (catInfo.category)
            {
                case CatalogTableAccessor.Category.Character:
                    // Character details are built from a stand-alone character at its table max
                    // level, clamped to at least 1, with the other numeric fields zero.
                    Common.DetailWin.Chara.Body.create(
                        targetTr,
                        new UserData.Chara(
                            this.id_,
                            Mathf.Max(1, (int)Singleton<Chara_BaseTableAccessor>.Instance.getMaxLv(this.id_)),
                            0,
                            0,
                            0,
                            catInfo.category == CatalogTableAccessor.Category.Costume ? this.id_ : 0,
                            new uint[] { catInfo.category == CatalogTableAccessor.Category.Accessory ? this.id_ : 0 },
                            null,
                            null,
                            null,
                            null,
                            0),
                        null,
                        true
                    );
                    break;
                case CatalogTableAccessor.Category.Resource:
                case CatalogTableAccessor.Category.ExResource:
                case CatalogTableAccessor.Category.UpgItem:
                case CatalogTableAccessor.Category.Costume:
                case CatalogTableAccessor.Category.Accessory:
                case CatalogTableAccessor.Category.Memoca:
                case CatalogTableAccessor.Category.Present:
                case CatalogTableAccessor.Category.ExpPresent:
                case CatalogTableAccessor.Category.RecycleOpt:
                case CatalogTableAccessor.Category.Cube:
                case CatalogTableAccessor.Category.Title:
                case CatalogTableAccessor.Category.Consume:
                case CatalogTableAccessor.Category.Event:
                case CatalogTableAccessor.Category.ExpTicket:
                case CatalogTableAccessor.Category.Ticket:
                    // These categories share the generic item detail window, which needs the
                    // texture manager saved by setup.
                    Common.ItemWin.ItemDetailWindow.create(targetTr, this.texManager_, this.id_);
                    break;
                case CatalogTableAccessor.Category.Material:
                    Common.ItemWin.MaterialDetailWindow.create(targetTr, this.texManager_, this.id_);
                    break;
                case CatalogTableAccessor.Category.WeaponS:
                case CatalogTableAccessor.Category.WeaponL:
                    Common.DetailWin.Armament.Body.create(targetTr, this.id_);
                    break;
                case CatalogTableAccessor.Category.EquipA:
                case CatalogTableAccessor.Category.EquipL:
                    Common.DetailWin.Armament.Body.create(targetTr, this.id_);
                    break;
                default:
                    // An unlisted category reports an error that includes the category value, and
                    // no window opens.
                    Diagnostics.Error.stop("invalid category:" + catInfo.category);
                    break;
            }

            // Runs after every branch, including the error branch, but not after the early return
            // for id 0.
            this.btn_.gameObject.SetActive(false);
            this.btn_.gameObject.SetActive(true);
        }
    }
}
