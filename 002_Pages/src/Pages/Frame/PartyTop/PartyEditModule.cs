/*
 * Hosts one PartyEdit view. setup fades the screen in, instantiates the prefab under
 * partyBlocksRoot_ and shows the requested party. Update ticks the supplied texture cluster
 * manager every frame.
 */
namespace Pages.Frame.PartyTop
{
    using System;
    using UnityEngine;
    using UserData;

    public sealed class PartyEditModule : MonoBehaviourEx
    {
        [SerializeField]
        private PartyEdit partyEditPrefab_ = null;
        [SerializeField]
        private RectTransform partyBlocksRoot_ = null;

        private PartyEdit partyBlock_ = null;
        

        private TexClusterForImage.ManagerRoot texClusterManager_ = null;
        public void setup( TexClusterForImage.ManagerRoot texClusterManager, PlayerParty.Mode partyMode, int partyIdx, bool isChangablePartyIdx = true, bool isFullScreen = false)
        {
            Common.UniversalFader.TransitionFade.Instance.fadeIn();
            this.texClusterManager_ = texClusterManager;
            this.partyBlock_ = UnityEngine.Object.Instantiate<PartyEdit>(this.partyEditPrefab_, partyBlocksRoot_, false);
            this.partyBlock_.setup(texClusterManager_);
            this.partyBlock_.show(partyMode, partyIdx, isChangablePartyIdx, true, true, isFullScreen);
        }

        /// <summary>
        /// Needs setup to have run first, since partyBlock_ is assigned only there.
        /// </summary>
        public bool isAnyDragging()
        {
            return this.partyBlock_.isAnyDragging();
        }

        private void Update()
        {
            if ( texClusterManager_ != null )
            {
                texClusterManager_.update();
            }
        }

        private void OnDestroy()
        {
            // Sends the edited party if it differs from the snapshot, so edits are not lost when
            // the module is destroyed.
            PartyEditManager.Instance.refresh();
            if ( texClusterManager_ != null )
            {
                texClusterManager_ = null;
            }
        }
    }
}
