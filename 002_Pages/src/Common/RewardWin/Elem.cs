/*
 * Defines one row of the reward list and the data it shows. ElemInfo carries a catalog id, an
 * amount, optional owned user data for icon overlays and optional DetailInfo timing. Elem reads it
 * in reset to fill the name, the count-up amount and the cleared check. In update it plays a
 * one-time effect when a current entry's timer reaches PlayEffectTime.
 */
using UI;
using UI.NumericText;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Common.RewardWin
{
  [AddComponentMenu("Common/RewardWin/Elem")]
  public class Elem
    : Common.PageLayout.BaseHolders.Elem<ElemInfo> {
    [SerializeField] UITextEx name_;
    [SerializeField] CountUpFx amount_;
    [SerializeField] UIImageEx check_;
    [SerializeField] ParticleSystem particle_;
    [SerializeField] CanvasGroup canvas_;

    private float elapsedTime_;

    /// <summary>
    /// Rows are reused, so reset restores the alpha, the check mark and the effect timer for the
    /// new info; the check starts visible only for cleared details.
    /// </summary>
    public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo) {
      base.reset(parent, elemInfo);

      var lin = CatalogTableAccessor.Instance.get(elemInfo.CatId);

      if (null != name_) {
        name_.text = Configs.getMessageStr(lin.getName());
      }

      amount_.setTargetValue(elemInfo.Amount);

      var detail = elemInfo.Detail;

      canvas_.alpha = 1f;
      check_.gameObject.SetActive(detail != null && detail.IsCleard);
      elapsedTime_ = 0f;
    }

    /// <summary>
    /// The timer advances only for current entries, and the effect fires once, since later frames
    /// return early. Example: with a time of 0.5 and dt of 0.2, it fires on the third frame at 0.6.
    /// A PlayEffectTime of 0 or less never fires, because the early return is taken at once.
    /// </summary>
    public override void update(float dt) {
      base.update(dt);

      var detail = elemInfo_.Detail;
      if (detail == null ||
          detail.PlayEffectTime <= elapsedTime_) {
        return;
      }

      if (detail.IsCurrent) {
        if (detail.PlayEffectTime <= (elapsedTime_ += dt)) {
          if (particle_ != null) {
            particle_.Play();
          }
          canvas_.alpha = 1f;
          check_.gameObject.SetActive(true);
          detail.OnPlayEffect?.Invoke();
        }        
      }
    }
  }


  public class ElemInfo
    : Common.PageLayout.BaseHolders.ElemInfo {
    private uint uid_;
    private long amount_;

    UserData.BaseWithLvData data_;

    /// <summary>
    /// Keeps the owned data so the icon overlay properties can return it; the other constructors
    /// leave it null.
    /// </summary>
    public ElemInfo(
      UserData.BaseWithLvData data, 
      long amount,
      DetailInfo detail = null) {
      this.uid_ = data.Id;
      this.amount_ = amount;
      this.Detail = detail;
      data_ = data;
    }

    public ElemInfo(
      uint id,
      long amount,
      DetailInfo detail = null) {
      this.uid_ = id;
      this.amount_ = amount;
      this.Detail = detail;
    }

    public ElemInfo(
      WebApi.Decoder.CommonRewardType reward,
      DetailInfo detail = null) {
      this.uid_ = StrId.cnv(reward.CatalogId);
      this.amount_ = reward.Amount;
      this.Detail = detail;
    }

    public override uint CatId {
      get { return this.uid_; }
    }

    public long Amount {
      get { return this.amount_; }
    }

    public DetailInfo Detail { get; }


    /// <summary>
    /// Each overlay property returns the data only when it is of that type, and null otherwise.
    /// </summary>
    public override UserData.Chara CharaData4IconOV {
      get { return data_ as UserData.Chara; }
    }

    public override UserData.Equip EquipData4IconOV {
      get { return data_ as UserData.Equip; }
    }

    public override UserData.Wep WepData4IconOV {
      get { return data_ as UserData.Wep; }
    }


    public class DetailInfo {
      public DetailInfo(
        bool isCleard,
        bool isCurrent,
        float time,
        Action onPlayEffect) {
        this.IsCleard = isCleard;
        this.IsCurrent = isCurrent;
        this.PlayEffectTime = time;
        this.OnPlayEffect = onPlayEffect;
      }

      public bool IsCleard { get; }
      public bool IsCurrent { get; }
      public float PlayEffectTime { get; }
      public Action OnPlayEffect { get; }
    }
  }

}
