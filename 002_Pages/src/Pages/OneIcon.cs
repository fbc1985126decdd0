/*
 * Shows one attribute-area icon that toggles its own selection on a short tap. reset must come
 * before update. It stores the name, weak attribute and callback, shows only the attribute icon
 * matching the weak attribute, and loads the texture now or after a delay. update runs each frame
 * with whether the pointer is inside. It drives the finger input, the press-scale animation, the
 * selection frame and the delayed load.
 */
using System;
using UnityEngine;
using Sub.UI.FastScrollHolder;
using InputSystem;
using Sound;
using PMath;
using Fx;

namespace Pages
{
	namespace Frame
	{
		namespace QuestTop
		{
			namespace SubPages.StoryBriefing.AreaHolder
			{
				// 属性エリア1個分
				public sealed class OneIcon : MonoBehaviourEx
				{
					[SerializeField] private TexClusterForImage.ImageWithTexCluster icon_ = default;	//アイコン 
					[SerializeField] private GameObject[] weakAttrIcon_ = default;						//属性別アイコン 
					[SerializeField] private GameObject selFrame_ = default;		//選択中の時に出すフレーム 
					[SerializeField] private RectTransform pushScaleRoot_ = default;	//拡大縮小処理をかけてる親Transform
					[SerializeField] private float pushedScale_ = 0.9f;				//押し込んでる時のスケール値 
					[SerializeField] private float pushScaleHL_ = 0.1f;				//拡縮のハーフ値 
					[SerializeField] private string selectSeName_ = "button_positive";	//選択した時のSE 
					[SerializeField] private string deselectSeName_ = "button_negative";	//非選択にした時のSE 
					
					private EnemyparameterTableAccessor.WeakAttr weakAttr_ = default;
					private Action<bool, EnemyparameterTableAccessor.WeakAttr> onSelected_ = default;
					//状態管理 
					private bool isSelected_ = default;		//選択されているか 
					private InputSystem.FingerInput fInput_ = new InputSystem.FingerInput(false);
					//動的設定で更新
					private float curPushScale_ = default;
					private string iconName_ = default;
					private	float delayTCnt_ = default;

					public void setup(TexClusterForImage.ManagerRoot texClusterManager, EnemyparameterTableAccessor.WeakAttr weakAttr)
					{
						icon_.setup(texClusterManager);
						weakAttr_ = weakAttr;
					}

					public void reset(string iconName, float loadDelayTime, EnemyparameterTableAccessor.WeakAttr weakAttr, Action<bool, EnemyparameterTableAccessor.WeakAttr> onSelected)
					{
						this.iconName_ = iconName;
						icon_.forceRelease();
						weakAttr_ = weakAttr;
						onSelected_ = onSelected;
						// Index i is cast to Common.Attribute.Second, so the weakAttrIcon_ array
						// must follow that enum's order.
						for (byte i=0; i<weakAttrIcon_.Length; ++i)
						{
							weakAttrIcon_[i].SetActive(weakAttr_.equal((Common.Attribute.Second)i));
						}
						this.delayTCnt_ = loadDelayTime;
						// The load happens here only for a zero or negative delay. Otherwise
						// update loads once the countdown crosses zero.
						if (this.delayTCnt_ <= 0f)
						{
							icon_.load(this.iconName_, this.iconName_);
						}

						fInput_.reset();

						isSelected_ = false;
						selFrame_.SetActive(false);
						curPushScale_ = 1f;
						pushScaleRoot_.localScale = Vector3.one;
					}

					public void update(float dt, bool isPtrInside)
					{
						fInput_.update(isPtrInside);
						// A short tap flips selection, resets the scale, plays the select or
						// deselect sound and a particle at the tap's start point, then reports the
						// new state. onSelected_ is set by reset.
						if (fInput_.IsLastTapped && fInput_.LastTappedParam.isShortTap)
						{
							curPushScale_ = 1f;
							isSelected_ = !isSelected_;
							Player.playSE(isSelected_ ? selectSeName_ : deselectSeName_);
							Fx.ButtonParticleManager.tryPlay(Fx.ButtonParticleManager.ParticleType.Default, fInput_.LastTappedParam.beginPos);
							onSelected_(isSelected_, weakAttr_);
						}
						else if (fInput_.IsLastDragged && isPtrInside)
						{
							curPushScale_ = pushedScale_;
						}
						else
						{
							// Otherwise the scale eases back toward 1 by a rate derived from
							// pushScaleHL_ and dt.
							float scdRate = 1f - PMath.Statics.calcRateByHalfLife(pushScaleHL_, dt);
							curPushScale_ = NTweener.linear(curPushScale_, 1f, scdRate);
						}
						pushScaleRoot_.localScale = new Vector3(curPushScale_, curPushScale_, curPushScale_);
						// Applied every frame, so setSelected only becomes visible on the next
						// update.
						selFrame_.SetActive(isSelected_);

						this.delayTCnt_ -= dt;
						// The counter keeps falling, so the window (-dt, 0) holds only on the
						// frame it crosses zero, and the load happens once. A delay of 0.05 with
						// dt 0.02 goes 0.03, 0.01, -0.01 and loads on the third update. After an
						// immediate load with delay 0, the first update gives exactly -dt, which
						// fails the test.
						if (-dt < this.delayTCnt_ && this.delayTCnt_ < 0f)
						{
							icon_.load(this.iconName_, this.iconName_);
						}
					}

					public void setSelected(bool isSelected)
					{
						this.isSelected_ = isSelected;
					}
				}
			}
		}
	}
}
