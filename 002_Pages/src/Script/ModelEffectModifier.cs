using System.Linq;
using UnityEngine;

namespace Script
{
    /// <summary>
    /// Plays a model's effect animations (the legacy Animations under it that have a clip) while enabled:
    /// one after another, round and round, when isSequentialAnimationPlay, otherwise all at once.
    /// </summary>
    public class ModelEffectModifier : MonoBehaviour
    {
        public bool isSequentialAnimationPlay;

        Animation[] anims_ = new Animation[0];
        int current_ = -1;

        /*
            効果を探す。無ければ false
        */
        public bool setup( GameObject model )
        {
            anims_ = model.GetComponentsInChildren<Animation>( true ).Where( a => null!=a.clip ).ToArray();
            return anims_.Length > 0;
        }

        void OnEnable()
        {
            current_ = -1;
            if( !isSequentialAnimationPlay )
            {
                foreach( var a in anims_ ){    a.Play(); }
            }
        }

        void Update()
        {
            if( !isSequentialAnimationPlay || 0==anims_.Length ){    return; }
            if( 0<=current_ && anims_[ current_ ].isPlaying ){    return; }
            current_ = ( current_ + 1 ) % anims_.Length;
            anims_[ current_ ].Play();
        }
    }
}
