/*
 * Sets how a character's accessories look for a display mode: setMode turns a set of animators and
 * a set of home-only objects on or off according to the mode, then hides the home-only objects
 * whenever the defines table turns off eyeglass lens reflection. The static flag
 * isEnableGlassesWithGear_g is shared by every instance. It decides whether home-only objects show
 * in Organization mode and whether setActiveHomeOnlyObject has any effect.
 */
using UnityEngine;

using Common.Avatar;

namespace Common.Avatar
{
    public sealed class AccessoryDataCluster : MonoBehaviourEx
    {
        private const string HOME_ONLY_SUFFIX = "_only_hom";

        [SerializeField] private GameObject[] homeOnlyObjs_;
        [SerializeField] private Animator[] anims_;

        // 最後に指定された表示モード
        private AvatarSetting.AccessoryMode currentMode_;

        // 表示モード設定
        public void setMode(AvatarSetting setting)
        {
            switch (setting.AcsMode)
            {
            // hom
            case AvatarSetting.AccessoryMode.Home:
              {
                // hom用の球、ガラス、ワイヤーなど強制表示 (アニメーション ON)
                foreach (var anim in anims_)
                {
                    anim.enabled = true;
                }

                // ホームは表示/非表示を切り替えられる
                foreach (var obj in homeOnlyObjs_)
                {
                    obj.SetActive(true);
                }
              }
              break;
            // org
            case AvatarSetting.AccessoryMode.Organization:
              {
                // hom用の球、ガラス、ワイヤーなどのアニメーションを停止
                foreach (var anim in anims_)
                {
                    anim.enabled = false;
                }

                // GameMgr 側で指定された表示設定が付いていたとしても,
                // GearFlags で表示制御していたら、それを尊重します。
                foreach (var obj in homeOnlyObjs_)
                {
                    // In Organization mode these objects follow the shared gear flag instead of
                    // being forced on or off, so clearing the flag hides them here.
                    obj.SetActive(isEnableGlassesWithGear_g);
                }
              }
              break;
            // other:今はゲーム内で呼ばれないが、ミッション報酬画面などから呼ばれる可能性あり
            case AvatarSetting.AccessoryMode.Other:
              {
                // hom用の球、ガラス、ワイヤーなどアニメーションを適用
                foreach (var anim in anims_)
                {
                    anim.enabled = true;
                }

                // ホーム専用オブジェクトを隠す
                foreach (var obj in homeOnlyObjs_)
                {
                    obj.SetActive(false);
                }
              }
              break;
            default:
              break;
            }

            // This check runs after the switch, so it overrides every case, Home included, and
            // also applies when the mode matches no case.
            if (!Singleton<DefinesTableAccessor>.Instance.eyeglassLensReflection)
            {
                foreach (var obj in homeOnlyObjs_)
                {
                    obj.SetActive(false);
                }
            }
            currentMode_ = setting.AcsMode;
        }

        /// <summary>
        /// This bypasses the mode rules. A later setMode call for Home, Organization or Other
        /// resets the animators.
        /// </summary>
        public void setEnableAnimator(bool enable)
        {
            foreach (var anim in anims_)
            {
                anim.enabled = enable;
            }
        }

        public void setActiveHomeOnlyObject(bool active)
        {
            // While the shared flag is false, nothing changes: the objects keep the state setMode
            // or an earlier call gave them.
            if (isEnableGlassesWithGear_g)
            {
                foreach (var obj in homeOnlyObjs_)
                {
                    obj.SetActive(active);
                }
            }
        }

        #region 装備時の制限項目撤廃処理

        /// <summary>
        /// ホーム専用オブジェクト(眼鏡など)を表示してよいかどうかのフラグ.
        /// </summary>
        public static bool isEnableGlassesWithGear_g = true;

        #endregion
    }
}
