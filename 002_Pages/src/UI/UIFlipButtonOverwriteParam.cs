/*
 * Holds one set of button settings as a ScriptableObject asset, giving read-only properties for
 * visibility-change entries, a root visibility entry, a pressed fade-out flag, the tap particle
 * mode, type and system, and a tap sound name. The values come only from the serialized asset,
 * because the class has no setters.
 */
using UnityEngine;
using UnityEngine.Events;

namespace UI
{
public sealed class UIFlipButtonOverwriteParam : ScriptableObject
{
    [SerializeField]
    private UIFlipButton.ChangeVisibleInfo[] changeVisibleObjectList_;
    public UIFlipButton.ChangeVisibleInfo[] ChangeVisibleObjectList
    { get { return changeVisibleObjectList_; } }

    [SerializeField]
    private UIFlipButton.ChangeRootVisibleInfo changeRootVisibleInfo_ = default(UIFlipButton.ChangeRootVisibleInfo);
    public UIFlipButton.ChangeRootVisibleInfo ChangeRootVisibleInfo
    { get { return changeRootVisibleInfo_; } }

    [SerializeField]
    private bool usePressedFadeOut_ = true;
    public bool UsePressedFadeOut
    { get { return usePressedFadeOut_; } }

    [SerializeField]
    private UIButtonEx.TappedParticleMode tappedParticleMode_ = UIButtonEx.TappedParticleMode.Normal;
    public UIButtonEx.TappedParticleMode TappedParticleMode
    { get { return tappedParticleMode_; } }

    [SerializeField]
    private Fx.ButtonParticleManager.ParticleType tappedParticleType_;
    public Fx.ButtonParticleManager.ParticleType TappedParticleType
    { get { return tappedParticleType_; } }

    [SerializeField]
    private Fx.ParticleSystemEx tappedParticleSystem_;
    public Fx.ParticleSystemEx TappedParticleSystem
    { get { return tappedParticleSystem_; } }

    [SerializeField]
    private string tappedSE_;
    public string TappedSE
    { get { return tappedSE_; } }
}

} //UI
