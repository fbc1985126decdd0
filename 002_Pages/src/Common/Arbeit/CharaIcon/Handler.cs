using TexClusterForImage;
using UnityEngine;

namespace Common.Arbeit.CharaIcon
{
    /// <summary>
    /// The face of a character assigned to an arbeit task slot: the character's catalog icon, loaded
    /// again only when the id changes (the task row asks for it every frame).
    /// </summary>
    [AddComponentMenu("Common/Arbeit/CharaIcon/Handler")]
    public sealed class Handler : MonoBehaviourEx
    {
        [SerializeField]
        Common.CatalogIcon.AutoHandler icon_;

        uint charaId_;

        public void setup(ManagerRoot texMngr)
        {
            icon_.setup(texMngr);
        }

        public void load(uint charaId)
        {
            if (charaId_ == charaId) return;

            charaId_ = charaId;
            icon_.load(charaId);
        }
    }
}
