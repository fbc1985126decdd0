/*
 * Loads a LUT texture by name, optionally from an asset bundle, assigns it to a PostFxLUT, fades
 * the effect's alpha in, and fades it out before switching to another texture. A small state
 * machine drives this: Disabled releases the current texture and starts a load when a name is set,
 * the load callback moves to FadeIn or straight to Idle, and FadeOut returns to Disabled when
 * done. setTextureName before Start only records the name, and Start then enters Disabled, which
 * begins the first load. Update advances the state timer and the easing for the two fade states.
 */
using System;
using UniRx;
using UnityEngine;

namespace Fx {
public sealed class LutTextureAutoLoader : MonoBehaviourEx {
    [SerializeField] string textureName_ = null;
    [SerializeField] string assetBundleName_ = null;
    [SerializeField] PostFxLUT fx_ = null;
    private const float FADEIN_TIMELENGTH = 1.00f;
    /// <summary>
    /// Fade-out takes half the fade-in, 0.5 s.
    /// </summary>
    private const float FADEOUT_TIMELENGTH = FADEIN_TIMELENGTH / 2.00f;
    /// <summary>
    /// Non-null only while a load is pending; the Disabled guard in transition relies on this.
    /// </summary>
    private IDisposable texLoadingHandle_;
    private Texture2D texture_;
    
    private State state_ = State.Setup;
    private float stateT_ = 0.00f;
    private bool changeImmediate_;
    enum State
    {
        Setup,
        FadeIn,
        FadeOut,
        Idle,
        Disabled,
    }
    
    public bool IsLoaded
    {
        get {return texture_ != null;}
    }
    
    /// <summary>
    /// While fading out, a new name is only recorded and is loaded when the fade ends; isImmediate
    /// skips the fade-out and also makes the new texture skip the fade-in.
    /// </summary>
    public void setTextureName(string textureName, string assetBundleName = null, bool isImmediate = false)
    {
        textureName_ = textureName;
        assetBundleName_ = assetBundleName;
        this.changeImmediate_ = isImmediate;
        if(state_ == State.Setup)
            return ;
        if(isImmediate)
            transition(State.Disabled);
        else
        if(state_ == State.FadeOut)
            return ;
        else
        if(state_ == State.Disabled)
            transition(State.Disabled);
        else
            transition(State.FadeOut);
    }
    //========================================================
    void Start()
    {
        if(state_ == State.Setup)
            transition(State.Disabled);
    }
    
    void Update()
    {
        // The timer advances every frame in every state and is reset to zero on each transition.
        this.stateT_ += Timer.Statics.fixedDeltaT(2.00f, false);
        switch(state_)
        {
        case State.FadeIn:
            if(FADEIN_TIMELENGTH <= stateT_)
            {
                transition(State.Idle); 
            } else {
                // Fraction of the fade-in elapsed, e.g. 0.25 s gives 0.25, eased from 0 to 1.
                var t = stateT_ / FADEIN_TIMELENGTH;
                this.fx_.alpha = PMath.NTweener.easeInOutQuart(0, 1, t);
            }
            break;
        
        case State.FadeOut:
            if(FADEOUT_TIMELENGTH <= stateT_)
            {
                transition(State.Disabled); 
            } else {
                // Fraction of the fade-out elapsed, e.g. 0.25 s of 0.5 gives 0.5, eased from 1 to
                // 0.
                var rate = stateT_ / FADEOUT_TIMELENGTH;
                this.fx_.alpha = PMath.NTweener.easeInOutQuart(1, 0, rate);
            }
            break;
        }
    }
    void OnDestroy()
    {
		releaseTex();
		this.textureName_ = null;
    }
    //========================================================
    private void transition(State nextState)
    {
        // Leaving Disabled requires a loaded texture and no pending load; otherwise
        // Diagnostics.Error.stop is called and the state stays unchanged.
        switch(state_){
        case State.Setup: break;
        case State.Disabled:
            if(nextState != State.Disabled)
            {
                if(texture_ == null)
                {
                    Diagnostics.Error.stop();
                    return ;
                    
                }
                if(texLoadingHandle_ != null)
                {
                    Diagnostics.Error.stop();
                    return ;
                }
            }
            break;
            
        case State.FadeIn: break;
        case State.FadeOut: break;
        case State.Idle: break;
        
        default:
            Diagnostics.Error.stop();
            return ;
        }
        this.state_ = nextState;
        this.stateT_ = 0.00f;
        switch(state_){
        case State.Setup: break;
        case State.Disabled:
            // Entering Disabled always drops the old texture before loading the current name, if
            // one is set.
            releaseTex();
            if(textureName_ != null)
                tryLoadTex();
            break;
            
        case State.FadeIn:
            // Fade-in starts from zero alpha, while FadeOut and Idle start at full alpha.
            this.fx_.alpha = 0;
            break;
        
        case State.FadeOut:
            this.fx_.alpha = 1;
            break;
        
        case State.Idle:
            this.fx_.alpha = 1;
            break;
        
        default:
            Diagnostics.Error.stop();
            break;
        }
    }
    
    private void tryLoadTex()
    {
        if(fx_ == null)
        {
            Diagnostics.Error.stop();
            return ;
        }
		// With the effect disabled no load starts, so the state stays Disabled.
		if(!this.fx_.enabled)
			return ;
        // The callback clears the handle before transitioning because the Disabled guard rejects
        // leaving while a load handle is set.
        Action<Texture2D> dcbRes = delegate(Texture2D tex) {
            this.texture_ = tex;
            this.fx_.lutTexture = tex;
            this.texLoadingHandle_ = null;
            if(changeImmediate_)
                this.transition(State.Idle);
            else
                this.transition(State.FadeIn);
        };
        // With no bundle name the texture is requested by its name alone.
        if(string.IsNullOrEmpty(assetBundleName_)){
            texLoadingHandle_ = SceneResources.loadAsync<Texture2D>(textureName_).Subscribe(dcbRes);
        } else {
            texLoadingHandle_ = SceneResources.loadAsync<Texture2D>(assetBundleName_, textureName_).Subscribe(dcbRes);
        }
    }
    
    private void releaseTex()
    {
        if(texLoadingHandle_ != null)
        {
            // Disposes the pending load subscription so a texture being replaced is not assigned
            // afterwards.
            this.texLoadingHandle_.Dispose();
            this.texLoadingHandle_ = null;
        }
        if(texture_ != null)
        {
            if(fx_ != null)
                this.fx_.lutTexture = null;
            Resources.UnloadAsset(texture_);
            this.texture_ = null;
        }
    }
}
}
