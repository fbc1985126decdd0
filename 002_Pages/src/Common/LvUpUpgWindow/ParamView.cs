using UnityEngine;
using TexClusterForImage;
namespace Common
{
namespace LvUpUpgWindow
{
    /// <summary>
    /// The level-dependent parameters of a character or item; in Delta view each shows how much a
    /// level-up changes it.
    /// </summary>
    [AddComponentMenu("Common/LvUpUpgWindow/ParamView")]
    public class ParamView : MonoBehaviourEx
    {
        public enum ViewType
        {
            Delta,
        }

        [SerializeField]
        private ParamInfo hp_ = null;
        [SerializeField]
        private ParamInfo lAtk_ = null;
        [SerializeField]
        private ParamInfo sAtk_ = null;
        [SerializeField]
        private ParamInfo def_ = null;
        [SerializeField]
        private ParamInfo spd_ = null;

        private ViewType viewType_ = ViewType.Delta;
        private bool isAdd_ = false;

        public void setup(ManagerRoot texMngr, ViewType viewType, bool isAdd)
        {
            viewType_ = viewType;
            isAdd_ = isAdd;
        }

        /// <summary>
        /// Shows the values at lv with no change.
        /// </summary>
        public void refresh(UserData.BaseWithLvData data, int lv, int upgCnt, short quality)
        {
            refresh(data, lv, upgCnt, lv, upgCnt, quality, quality);
        }

        /// <summary>
        /// Shows the values at the source level and the change to the destination level.
        /// </summary>
        public void refresh(UserData.BaseWithLvData data, int srcLv, int srcUpgCnt, int dstLv, int dstUpgCnt, short srcQuality, short dstQuality)
        {
            var src = data.getBaseParamFromLevel(srcLv, srcUpgCnt, srcQuality);
            var dst = (srcLv == dstLv && srcUpgCnt == dstUpgCnt && srcQuality == dstQuality) ? src : data.getBaseParamFromLevel(dstLv, dstUpgCnt, dstQuality);
            show(hp_, src.Hp, dst.Hp);
            show(lAtk_, src.LAtk, dst.LAtk);
            show(sAtk_, src.SAtk, dst.SAtk);
            show(def_, src.Def, dst.Def);
            show(spd_, src.Spd, dst.Spd);
        }

        void show(ParamInfo info, long src, long dst)
        {
            if (info == null) { return; }
            info.setup(src, viewType_ == ViewType.Delta ? dst - src : 0, isAdd_);
        }
    }
}
}
