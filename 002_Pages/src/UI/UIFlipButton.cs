/*
 * Drives a button's look by hand instead of through Selectable's built-in transition: per-state
 * sprites and colors on listed Image or Graphic targets, plus a per-state scale on an animation
 * root. DoStateTransition records the previous and new state and applies the new state's visuals
 * at once. When leaving Pressed with fade-out on, it first copies the old sprite into a hidden
 * child Image and leaves sprite-less colors and the scale for Update. For
 * PRESSED_FADE_OUT_TIME_LENGTH seconds after leaving Pressed, Update fades that copy out and
 * blends colors and scale from the pressed (or tapped) visuals to the current ones. A click or
 * forced press first flashes the tapped visuals and marks the fade to start from them; Awake may
 * swap in visuals from an overwrite asset and creates the child Images the fade relies on.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UI
{
	public partial class UIFlipButton : UI.UIButtonEx
	{
		/// <summary>
		/// Per-target set of optional visuals, one per button state; a state whose flag is false
		/// yields null and leaves that target untouched in that state.
		/// </summary>
		[System.Serializable]
		public struct ChangeVisibleInfo
		{
			/// <summary>
			/// One state's look for a target: a sprite, applied only when not null, and a color
			/// that counts only when useColor_ is set.
			/// </summary>
			[System.Serializable]
			public struct ChangeInfo
			{
				[SerializeField]
				private Sprite sprite_;
				
				[SerializeField]
				private Color color_;
				
				[SerializeField]
				private bool useColor_;
				
				
				/// <summary>
				/// A null color clears useColor_ and stores white as a placeholder, so the Color
				/// property reports null rather than white.
				/// </summary>
				public ChangeInfo(Sprite sprite, Color? color)
				{
					this.sprite_ = sprite;
					useColor_ = color.HasValue;
					color_ = color.HasValue ? color.Value : UnityEngine.Color.white;
				}
				
				
				public Sprite Sprite
				{
					get{ return sprite_; }
				}
				
				public Color? Color
				{
					get{ return useColor_ ? new Color?(color_) : null; }
				}
			}
			
			
			
			[SerializeField]
			private MonoBehaviour targetObject_;
			
			[SerializeField]
			private ChangeInfo normalVisible_;
			
			[SerializeField]
			private ChangeInfo pressedVisible_;
			
			[SerializeField]
			private ChangeInfo disabledVisible_;
			
			[SerializeField]
			private ChangeInfo tappedVisible_;
			
			[SerializeField]
			private bool useNormalVisible_;
			
			[SerializeField]
			private bool usePressedVisible_;
			
			[SerializeField]
			private bool useDisabledVisible_;
			
			[SerializeField]
			private bool useTappedVisible_;
			
			
			/// <summary>
			/// Each null argument clears its use flag and stores a default ChangeInfo, so the
			/// matching property returns null; Awake rebuilds entries through this constructor to
			/// keep a target while swapping its visuals.
			/// </summary>
			public ChangeVisibleInfo(MonoBehaviour targetObject, ChangeInfo? normalVisible, ChangeInfo? pressedVisible, ChangeInfo? disabledVisible, ChangeInfo? tappedVisible)
			{
				this.targetObject_ = targetObject;
				
				this.useNormalVisible_ = normalVisible.HasValue;
				this.usePressedVisible_ = pressedVisible.HasValue;
				this.useDisabledVisible_ = disabledVisible.HasValue;
				this.useTappedVisible_ = tappedVisible.HasValue;
				
				this.normalVisible_ = useNormalVisible_ ? normalVisible.Value : default(ChangeInfo);
				this.pressedVisible_ = usePressedVisible_ ? pressedVisible.Value : default(ChangeInfo);
				this.disabledVisible_ = useDisabledVisible_ ? disabledVisible.Value : default(ChangeInfo);
				this.tappedVisible_ = useTappedVisible_ ? tappedVisible.Value : default(ChangeInfo);
			}
			
			
			public MonoBehaviour TargetObject
			{
				get{ return this.targetObject_; }
			}
			
			public ChangeInfo? NormalVisible
			{
				get{ return useNormalVisible_ ? new ChangeInfo?(normalVisible_) : null; }
			}
			
			public ChangeInfo? PressedVisible
			{
				get{ return usePressedVisible_ ? new ChangeInfo?(pressedVisible_) : null; }
			}
			
			public ChangeInfo? DisabledVisible
			{
				get{ return useDisabledVisible_ ? new ChangeInfo?(disabledVisible_) : null; }
			}
			
			public ChangeInfo? TappedVisible
			{
				get{ return useTappedVisible_ ? new ChangeInfo?(tappedVisible_) : null; }
			}
		}
		
		/// <summary>
		/// Per-state scale for the animation root, using the same optional-per-state pattern as
		/// ChangeVisibleInfo.
		/// </summary>
		[System.Serializable]
		public struct ChangeRootVisibleInfo
		{
			[System.Serializable]
			public struct ChangeInfo
			{
				[SerializeField]
				private bool useScale_;
				
				[SerializeField]
				private Vector2 scale_;
				
				
				/// <summary>
				/// A null scale stores Vector2.one but clears useScale_, so Scale reports null and
				/// no scale is applied.
				/// </summary>
				public ChangeInfo(Vector2? scale)
				{
					useScale_ = scale.HasValue;
					scale_ = scale.HasValue ? scale.Value : Vector2.one;
				}
				
				
				public Vector2? Scale
				{
					get{ return useScale_ ? new Vector2?(scale_) : null; }
				}
			}
			
			
			
			[SerializeField]
			private ChangeInfo normalVisible_;
			
			[SerializeField]
			private ChangeInfo pressedVisible_;
			
			[SerializeField]
			private ChangeInfo disabledVisible_;
			
			[SerializeField]
			private ChangeInfo tappedVisible_;
			
			[SerializeField]
			private bool useNormalVisible_;
			
			[SerializeField]
			private bool usePressedVisible_;
			
			[SerializeField]
			private bool useDisabledVisible_;
			
			[SerializeField]
			private bool useTappedVisible_;
			
			
			public ChangeRootVisibleInfo(ChangeInfo? normalVisible, ChangeInfo? pressedVisible, ChangeInfo? disabledVisible, ChangeInfo? tappedVisible)
			{
				this.useNormalVisible_ = normalVisible.HasValue;
				this.usePressedVisible_ = pressedVisible.HasValue;
				this.useDisabledVisible_ = disabledVisible.HasValue;
				this.useTappedVisible_ = tappedVisible.HasValue;

				this.normalVisible_ = useNormalVisible_ ? normalVisible.Value : default(ChangeInfo);
				this.pressedVisible_ = usePressedVisible_ ? pressedVisible.Value : default(ChangeInfo);
				this.disabledVisible_ = useDisabledVisible_ ? disabledVisible.Value : default(ChangeInfo);
				this.tappedVisible_ = useTappedVisible_ ? tappedVisible.Value : default(ChangeInfo);
			}
			
			
			public ChangeInfo? NormalVisible
			{
				get{ return useNormalVisible_ ? new ChangeInfo?(normalVisible_) : null; }
			}
			
			public ChangeInfo? PressedVisible
			{
				get{ return usePressedVisible_ ? new ChangeInfo?(pressedVisible_) : null; }
			}
			
			public ChangeInfo? DisabledVisible
			{
				get{ return useDisabledVisible_ ? new ChangeInfo?(disabledVisible_) : null; }
			}
			
			public ChangeInfo? TappedVisible
			{
				get{ return useTappedVisible_ ? new ChangeInfo?(tappedVisible_) : null; }
			}
		}
		
		
		/// <summary>
		/// Transform scaled by the root visuals; when unset, AnimRootTrans falls back to this
		/// button's own RectTransform.
		/// </summary>
		[SerializeField]
		private RectTransform animRoot_ = null;
		
		/// <summary>
		/// When set, Awake copies its visuals, fade flag and particle settings over the ones below.
		/// </summary>
		[SerializeField]
		private UIFlipButtonOverwriteParam overwriteParam_ = null;
		
		[SerializeField]
		private ChangeRootVisibleInfo changeRootVisibleInfo_ = default(ChangeRootVisibleInfo);
		
		[SerializeField]
		private ChangeVisibleInfo[] changeVisibleObjectList_ = null;
		
		[SerializeField]
		private bool usePressedFadeOut_ = true;
		
		
		/// <summary>
		/// Seconds over which Update blends from the pressed or tapped visuals to the current ones
		/// after leaving Pressed.
		/// </summary>
		private const float PRESSED_FADE_OUT_TIME_LENGTH = 0.38f;
		
		/// <summary>
		/// Time since the last real state change; DoStateTransition resets it to 0 and Update
		/// advances it only while it is at most PRESSED_FADE_OUT_TIME_LENGTH.
		/// </summary>
		private float stateTimeCount_ = 0f;
		
		/// <summary>
		/// State held before the latest change; Update fades only when this is Pressed, and
		/// changeVisual uses it to decide whether to copy into the sub-image.
		/// </summary>
		private SelectionState lastState_;
		
		/// <summary>
		/// Latest state, with Highlighted folded into Normal; selects which visuals Update blends
		/// toward.
		/// </summary>
		private SelectionState currentState_;
		
		/// <summary>
		/// Set by showTappedAnim and cleared on entering Pressed; when set, the fade starts from
		/// TappedVisible where a target defines one instead of PressedVisible.
		/// </summary>
		private bool isTappedFadeOut_;
		
		/// <summary>
		/// Maps each Image target to the hidden child Image that holds its previous sprite during a
		/// fade; filled once in Awake.
		/// </summary>
		private Dictionary<Image, Image> fadeSubImages_ = new Dictionary<Image, Image>();
		
		public override string TappedSE
		{
			get
			{
				// A non-empty own sound wins; otherwise the overwrite asset's, or null when there
				// is none.
				return !string.IsNullOrEmpty(tappedSE_) ?
					tappedSE_ :
					(overwriteParam_ != null) ? overwriteParam_.TappedSE : null;
			}
		}
		
		
		
		public override void OnPointerClick(PointerEventData eventData)
		{
			// The tapped flash runs only for clicks that pass the enable check on an interactable
			// button, but the base click handling runs either way.
			if (checkPointerClickIsEnable(eventData) &&
				this.IsInteractable()
			){
				this.showTappedAnim();
			}
			
			base.OnPointerClick(eventData);
		}
		
		
		public override void forcePress()
		{
			// Forced presses flash the tapped visuals before the base press logic, with no
			// interactable check.
			this.showTappedAnim();
			base.forcePress();
		}
		
		public override void forcePress(Vector2 scPos)
		{
			this.showTappedAnim();
			base.forcePress(scPos);
		}
		
		
		protected RectTransform AnimRootTrans
		{
			get{ return animRoot_ != null ? this.animRoot_ : this.rectTransform; }
		}
		
		
		protected override void DoStateTransition(SelectionState state, bool instant)
		{
			SelectionState oldState = currentState_;
			
			base.DoStateTransition(state, instant);
			
			// Highlighted counts as Normal, so hovering alone is no change: Normal to Highlighted
			// hits the early return below and neither the visuals nor the timer reset.
			if (state == SelectionState.Highlighted)//これであってるはず
			{
				state = SelectionState.Normal;
			}
			
			if (oldState == state ||
				changeVisibleObjectList_ == null
			){
				return;
			}
			
			// 前回の状態が押された状態ならアニメーションを繰り返すために毎フレーム変更する必要がある．
			lastState_ = currentState_;
			currentState_ = state;
			
			// The new state's visuals go to each target and then to the root; other states still
			// update the stored states and the timer but change no visuals.
			switch (state)
			{
				case SelectionState.Normal:
				{
					foreach (var targetObj in changeVisibleObjectList_)
					{
						changeVisual(targetObj.TargetObject, targetObj.NormalVisible);
					}
					
					changeVisual(changeRootVisibleInfo_.NormalVisible);
				}
				break;
				
				case SelectionState.Pressed:
				{
					foreach (var targetObj in changeVisibleObjectList_)
					{
						changeVisual(targetObj.TargetObject, targetObj.PressedVisible);
					}
					
					changeVisual(changeRootVisibleInfo_.PressedVisible);
					
					// A fresh press clears the tapped flag so a later release without a click
					// fades from the pressed visuals.
					isTappedFadeOut_ = false;
				}
				break;
				
				case SelectionState.Disabled:
				{
					foreach (var targetObj in changeVisibleObjectList_)
					{
						changeVisual(targetObj.TargetObject, targetObj.DisabledVisible);
					}
					
					changeVisual(changeRootVisibleInfo_.DisabledVisible);
				}
				break;
			}
			
			// Restarts the fade clock; Update runs the fade only when the state just left was
			// Pressed.
			stateTimeCount_ = 0f;
		}
		
		protected override void Awake()
		{
			base.Awake();
			
			// Selectable's own tint or sprite swap is switched off so it does not fight the
			// visuals set here.
			base.transition = Transition.None;
			
			if (overwriteParam_ != null)
			{
				// Copies visuals index by index up to the shorter of the two lists, keeping this
				// button's own target objects; extra entries on either side stay as they are.
				for (int i = 0; 
					 i < overwriteParam_.ChangeVisibleObjectList.Length && i < changeVisibleObjectList_.Length; 
					 ++i)
				{
					ChangeVisibleInfo overwriteInfo = overwriteParam_.ChangeVisibleObjectList[i];
					
					changeVisibleObjectList_[i] = new ChangeVisibleInfo(
						changeVisibleObjectList_[i].TargetObject,
						overwriteInfo.NormalVisible,
						overwriteInfo.PressedVisible,
						overwriteInfo.DisabledVisible,
						overwriteInfo.TappedVisible
					);
				}
				
				this.changeRootVisibleInfo_ = this.overwriteParam_.ChangeRootVisibleInfo;
				this.usePressedFadeOut_ = this.overwriteParam_.UsePressedFadeOut;
				tappedParticleMode_ = this.overwriteParam_.TappedParticleMode;
				tappedParticleType_ = this.overwriteParam_.TappedParticleType;
				tappedParticleSystem_ = this.overwriteParam_.TappedParticleSystem;
			}
			
			// Each Image target gets a stretched, inactive child Image sharing its material and
			// image type; changeVisual fills it with the old sprite and Update fades its alpha. As
			// first sibling it draws above the target but below the target's other children. The
			// same Image listed twice makes Dictionary.Add throw.
			if (usePressedFadeOut_)
			{
				foreach (var targetObj in changeVisibleObjectList_.Where(j => j.TargetObject is Image))
				{
					var image = targetObj.TargetObject as Image;
					var subImage = (new GameObject("__UIFlipButton__SubImage", typeof(Image))).GetComponent<Image>();
					var subImageRectTrans = subImage.rectTransform;
					
					subImageRectTrans.SetParent(targetObj.TargetObject.transform, false);
					subImageRectTrans.SetAsFirstSibling();
					subImageRectTrans.sizeDelta = Vector2.zero;
					subImageRectTrans.anchorMin = Vector2.zero;
					subImageRectTrans.anchorMax = Vector2.one;
					
					subImage.material = image.material;
					subImage.type = image.type;
					subImage.gameObject.SetActive(false);
					
					fadeSubImages_.Add(targetObj.TargetObject as Image, subImage);
				}
			}
		}
		
		protected override void OnDisable()
		{
			base.OnDisable();
			
			// Setting the clock to the fade length skips the rest of a running fade: unless a
			// state change resets it, if lastState_ is still Pressed when re-enabled, the next
			// Update pushes the count past the length, rate reaches 1 or more, and the final
			// visuals are applied once before Update goes idle.
			stateTimeCount_ = PRESSED_FADE_OUT_TIME_LENGTH;
		}
		
		protected void Update()
		{
			if (changeVisibleObjectList_ == null)
			{
				return;
			}
			
			// 押された状態かつ特定時間未満なら変更を行う．
			if (lastState_ != SelectionState.Pressed ||
				PRESSED_FADE_OUT_TIME_LENGTH < this.stateTimeCount_
			){
				return;
			}
			
			// With fade-out off, changeVisual has already applied every look directly, so there is
			// nothing to blend.
			if (!usePressedFadeOut_)
			{
				return;
			}
			
			this.stateTimeCount_ += Timer.Statics.unscaledFixedDeltaT(2f, false);// 押されたときstateの変更が毎Updateで実行されるので1Updateの時間足しても問題ない
			// rate runs from 0 at the state change to 1 at the fade length, e.g. a count of 0.19
			// gives 0.5 before easing; at 1 or more it is left uneased so the branches below snap
			// to the final look.
			var rate = this.stateTimeCount_ / PRESSED_FADE_OUT_TIME_LENGTH;
			
			if (rate < 1f)
			{
				rate = PMath.NTweener.easeOutCirc(0f, 1f, rate);
			}
			
			foreach (var changeObj in changeVisibleObjectList_)
			{
				// The fade starts from the tapped visuals only when a tap happened and the target
				// defines them; otherwise it falls back to the pressed visuals.
				var lastVisible = (isTappedFadeOut_ ? changeObj.TappedVisible : null) ?? changeObj.PressedVisible;
				ChangeVisibleInfo.ChangeInfo? currentVisible = null;
				
				switch (this.currentState_)
				{
					case SelectionState.Normal:
					case SelectionState.Highlighted:// ポインタを載せただけでは実行されない
					{
						currentVisible = changeObj.NormalVisible;
					}
					break;
					
					case SelectionState.Disabled:
					{
						currentVisible = changeObj.DisabledVisible;
					}
					break;
					
					case SelectionState.Pressed:
					{
						currentVisible = changeObj.PressedVisible;
					}
					break;
				}
				
				// A blend needs both ends; a target lacking either state's visuals keeps whatever
				// changeVisual set.
				if (lastVisible == null || currentVisible == null)
				{
					continue;
				}
				
				// ReferenceEquals catches a truly null reference, which is warned about and
				// skipped.
				if (ReferenceEquals(changeObj.TargetObject, null))
				{
					Diagnostics.Error.warn("invalid null is set to target:" + this.name);
					continue;
				}
				
				var image = changeObj.TargetObject as Image;
				
				if (image != null)//null対策
				{
					var currentVisibleValue = currentVisible.Value;
					
					// With a target sprite, the new sprite is already on the Image and only the
					// sub-image copy fades: its alpha is the start color's alpha times (1 - rate),
					// so at rate 0.25 an opaque start color is drawn at 0.75 alpha.
					if (currentVisibleValue.Sprite != null)
					{
						// Near the end the sub-image is hidden instead of being drawn almost
						// invisible.
						if (rate <= 0.999f)
						{
							var subColor = lastVisible.Value.Color ?? image.color;
							
							subColor.a = subColor.a * (1f - rate);
							
							fadeSubImages_[image].color = subColor;
						}
						else
						{
							fadeSubImages_[image].gameObject.SetActive(false);
						}
					}
					else
					{
						// Without a sprite, the color moves linearly from the start color to the
						// current state's color, e.g. black to white at rate 0.5 gives mid grey;
						// with no start color, or at rate 1 or more, the end color is set
						// directly.
						if (currentVisibleValue.Color != null &&
							currentVisibleValue.Sprite == null // srpite_が指定されていない場合しかcolor_は指定できないから条件追加
						){
							if (lastVisible.Value.Color == null ||
								1f <= rate
							){
								image.color = currentVisible.Value.Color.Value;
							}
							else
							{
								image.color = lastVisible.Value.Color.Value * (1f - rate) + currentVisible.Value.Color.Value * rate;
							}
						}
					}
				}
				else if (!ReferenceEquals(image, null))
				{
					// An Image reference that compares equal to null under Unity's overloaded
					// equality, such as a destroyed component, is skipped rather than handled as a
					// plain Graphic.
					continue;
				}
				else if (changeObj.TargetObject as Graphic != null)//ついでに
				{
					// Other Graphics get the same color blend as sprite-less Images.
					var currentVisibleValue = currentVisible.Value;
					
					if (currentVisibleValue.Color != null)
					{
						if (lastVisible.Value.Color == null ||
							1f <= rate
						){
							(changeObj.TargetObject as Graphic).color = currentVisible.Value.Color.Value;
						}
						else
						{
							(changeObj.TargetObject as Graphic).color = lastVisible.Value.Color.Value * (1f - rate) + currentVisible.Value.Color.Value * rate;
						}
					}
				}
				else if (!(changeObj.TargetObject is Graphic))
				{
					// Targets that are neither Image nor Graphic only log a warning here, whereas
					// changeVisual throws for them.
					Diagnostics.Error.warn("invalid object is set to target:" + this.name);
				}
			}
			
			// Runs once; for(;;) with break acts as a block that can be left early when either end
			// of the scale blend is missing.
			for (;;)
			{
				var lastVisible = (this.isTappedFadeOut_ ? this.changeRootVisibleInfo_.TappedVisible : null) ?? this.changeRootVisibleInfo_.PressedVisible;
				ChangeRootVisibleInfo.ChangeInfo? currentVisible = null;
				
				switch (this.currentState_)
				{
					case SelectionState.Normal:
					case SelectionState.Highlighted:// ポインタを載せただけでは実行されない
					{
						currentVisible = changeRootVisibleInfo_.NormalVisible;
					}
					break;
					
					case SelectionState.Disabled:
					{
						currentVisible = changeRootVisibleInfo_.DisabledVisible;
					}
					break;
					
					case SelectionState.Pressed:
					{
						currentVisible = changeRootVisibleInfo_.PressedVisible;
					}
					break;
				}
				
				if (lastVisible == null || currentVisible == null)
				{
					break;
				}
				
				if (currentVisible.Value.Scale != null)
				{
					// The scale takes its own rate from the raw clock rather than the circ-eased
					// rate, eased with easeOutPoweredX at power 1000 while below 1.
					var setScaleRate = stateTimeCount_ / PRESSED_FADE_OUT_TIME_LENGTH;
					
					if (lastVisible.Value.Scale == null ||
						1f <= setScaleRate
					){
						this.AnimRootTrans.localScale = new Vector3(currentVisible.Value.Scale.Value.x, currentVisible.Value.Scale.Value.y, 1f);
					}
					else
					{
						setScaleRate = PMath.NTweener.easeOutPoweredX(0f, 1f, setScaleRate, 1000f);
						
						var setScale = lastVisible.Value.Scale.Value * (1f - setScaleRate) + currentVisible.Value.Scale.Value * setScaleRate;
						
						this.AnimRootTrans.localScale = new Vector3(setScale.x, setScale.y, 1f);
					}
				}
				
				break;
			}
		}
		
		/// <summary>
		/// Applies one state's look to one target at once. When leaving Pressed with fade-out on,
		/// an Image that gets a new sprite first has its current sprite and color copied into its
		/// sub-image, and colors are applied only alongside a sprite; sprite-less colors and
		/// Graphic colors are left for Update to blend. A target that is neither Image nor Graphic
		/// throws SystemException.
		/// </summary>
		private void changeVisual(Object obj, ChangeVisibleInfo.ChangeInfo? target)
		{
			// obj is compared with Unity's overloaded equality, so a destroyed target is skipped
			// as well as a null one.
			if (target == null ||
				obj == null
			){
				return;
			}
			
			var targetValue = target.Value;
			
			bool usingSubImage = lastState_ == SelectionState.Pressed && usePressedFadeOut_;
			
			var image = obj as Image;
			
			if (image != null)//null対策
			{
				if (targetValue.Sprite != null)
				{
					if (this.usePressedFadeOut_)
					{
						if (usingSubImage)
						{
							var subImage = this.fadeSubImages_[image];
							
							subImage.gameObject.SetActive(true);
							
							// The copy is taken before the sprite swap below, so the sub-image
							// shows the outgoing look.
							subImage.sprite = image.sprite;
							subImage.color  = image.color;
						}
						else
						{
							this.fadeSubImages_[image].gameObject.SetActive(false);
						}
					}
					
					image.sprite = targetValue.Sprite;
				}
				
				if (targetValue.Color != null)
				{
					if (!usingSubImage || targetValue.Sprite != null)
					{
						image.color = targetValue.Color.Value;
					}
				}
			}
			else
			{
				var targetGraphic = obj as Graphic;
				
				if (targetGraphic != null)//ついでに
				{
					if (targetValue.Color != null && !usingSubImage)
					{
						targetGraphic.color = targetValue.Color.Value;
					}
				}
				else
				{
					throw new System.SystemException();
				}
			}
		}
		
		/// <summary>
		/// Sets the root scale at once, unless leaving Pressed with fade-out on, in which case
		/// Update tweens it instead.
		/// </summary>
		private void changeVisual(ChangeRootVisibleInfo.ChangeInfo? target)
		{
			if (target == null)
			{
				return;
			}
			
			var targetValue = target.Value;
			
			bool usingSubImage = lastState_ == SelectionState.Pressed && usePressedFadeOut_;
			
			if (targetValue.Scale != null && !usingSubImage)
			{
				this.AnimRootTrans.localScale = new Vector3(targetValue.Scale.Value.x, targetValue.Scale.Value.y, 1f);
			}
		}
		
		/// <summary>
		/// Applies tapped then normal visuals back to back. When the state just left was Pressed
		/// with fade-out on, the second call copies the tapped sprite into the sub-image while the
		/// Image takes the normal sprite, so Update fades from tapped to normal; otherwise the
		/// Image ends at the normal visuals with no fade.
		/// </summary>
		private void showTappedAnim()
		{
			this.isTappedFadeOut_ = true;
			
			foreach (var changeObj in changeVisibleObjectList_)
			{
				changeVisual(changeObj.TargetObject, changeObj.TappedVisible);
				changeVisual(changeObj.TargetObject, changeObj.NormalVisible);
			}
			
			changeVisual(changeRootVisibleInfo_.TappedVisible);
			changeVisual(changeRootVisibleInfo_.NormalVisible);
		}
	}
}
