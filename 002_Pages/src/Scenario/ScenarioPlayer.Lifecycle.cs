/*
 * Runs the scenario player's lifecycle from setup through open, per-frame updates and close. Start
 * builds the binders and a table of easing functions keyed by the CRC32 of each function's name.
 * Update, while isUpdate_ is set, drives layout and input, then steps the per-frame tween
 * functions and drops them once they finish. open saves the current BGM, header visibility and
 * 9x16 flag and clears per-run state before base.open; close fades out, releases data, restores
 * what open saved and then calls base.close. The linked getters and setters go through
 * request_.parent first, so nested scenarios share the root's models, variations and temporary
 * info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Scenario
{
	public partial class ScenarioPlayer : ScenarioPlayerBase
	{
		/// <summary>
		/// Each easing function is keyed by the CRC32 of its name with seed uint.MaxValue, so a
		/// tween can be looked up by hash. Dictionary.Add throws on a duplicate key, so two names
		/// with the same hash would make Start throw.
		/// </summary>
		protected override void Start()
		{
			base.Start();
			udBinder_ = new Scenario.UserDataBinder();
			dtBinder_ = new Scenario.DateTimeBinder();
			crcBinder_ = new Scenario.ComponentRawCtrlBinder();
			nTweenerList_ = new Dictionary<uint, PMath.NTweener.TweenerFunc>();
			nTweenerList_.Add(PMath.CRC32.compute("clerp", uint.MaxValue), PMath.NTweener.clerp);
			nTweenerList_.Add(PMath.CRC32.compute("easeIn", uint.MaxValue), PMath.NTweener.easeIn);
			nTweenerList_.Add(PMath.CRC32.compute("easeInBack", uint.MaxValue), PMath.NTweener.easeInBack);
			nTweenerList_.Add(PMath.CRC32.compute("easeInBounce", uint.MaxValue), PMath.NTweener.easeInBounce);
			nTweenerList_.Add(PMath.CRC32.compute("easeInCirc", uint.MaxValue), PMath.NTweener.easeInCirc);
			nTweenerList_.Add(PMath.CRC32.compute("easeInCubic", uint.MaxValue), PMath.NTweener.easeInCubic);
			// The elastic and powered easings take extra parameters. The lambdas fix them at 1f,
			// 1f or 3f so every entry fits the three-float TweenerFunc signature.
			nTweenerList_.Add(PMath.CRC32.compute("easeInElastic", uint.MaxValue), (float p1, float p2, float p3) => PMath.NTweener.easeInElastic(p1, p2, p3, 1f, 1f));
			nTweenerList_.Add(PMath.CRC32.compute("easeInExpo", uint.MaxValue), PMath.NTweener.easeInExpo);
			nTweenerList_.Add(PMath.CRC32.compute("easeInOut", uint.MaxValue), PMath.NTweener.easeInOut);
			nTweenerList_.Add(PMath.CRC32.compute("easeInOutBack", uint.MaxValue), PMath.NTweener.easeInOutBack);
			nTweenerList_.Add(PMath.CRC32.compute("easeInOutBounce", uint.MaxValue), PMath.NTweener.easeInOutBounce);
			nTweenerList_.Add(PMath.CRC32.compute("easeInOutCirc", uint.MaxValue), PMath.NTweener.easeInOutCirc);
			nTweenerList_.Add(PMath.CRC32.compute("easeInOutCubic", uint.MaxValue), PMath.NTweener.easeInOutCubic);
			nTweenerList_.Add(PMath.CRC32.compute("easeInOutElastic", uint.MaxValue), (float p1, float p2, float p3) => PMath.NTweener.easeInOutElastic(p1, p2, p3, 1f, 1f));
			nTweenerList_.Add(PMath.CRC32.compute("easeInOutExpo", uint.MaxValue), PMath.NTweener.easeInOutExpo);
			nTweenerList_.Add(PMath.CRC32.compute("easeInOutPoweredLinear", uint.MaxValue), (float p1, float p2, float p3) => PMath.NTweener.easeInOutPoweredLinear(p1, p2, p3, 3f));
			nTweenerList_.Add(PMath.CRC32.compute("easeInOutPoweredX", uint.MaxValue), (float p1, float p2, float p3) => PMath.NTweener.easeInOutPoweredX(p1, p2, p3, 3f));
			nTweenerList_.Add(PMath.CRC32.compute("easeInOutQuad", uint.MaxValue), PMath.NTweener.easeInOutQuad);
			nTweenerList_.Add(PMath.CRC32.compute("easeInOutQuart", uint.MaxValue), PMath.NTweener.easeInOutQuart);
			nTweenerList_.Add(PMath.CRC32.compute("easeInOutQuint", uint.MaxValue), PMath.NTweener.easeInOutQuint);
			nTweenerList_.Add(PMath.CRC32.compute("easeInOutSine", uint.MaxValue), PMath.NTweener.easeInOutSine);
			nTweenerList_.Add(PMath.CRC32.compute("easeInPoweredLinear", uint.MaxValue), (float p1, float p2, float p3) => PMath.NTweener.easeInPoweredLinear(p1, p2, p3, 3f));
			nTweenerList_.Add(PMath.CRC32.compute("easeInPoweredX", uint.MaxValue), (float p1, float p2, float p3) => PMath.NTweener.easeInPoweredX(p1, p2, p3, 3f));
			nTweenerList_.Add(PMath.CRC32.compute("easeInQuad", uint.MaxValue), PMath.NTweener.easeInQuad);
			nTweenerList_.Add(PMath.CRC32.compute("easeInQuart", uint.MaxValue), PMath.NTweener.easeInQuart);
			nTweenerList_.Add(PMath.CRC32.compute("easeInQuint", uint.MaxValue), PMath.NTweener.easeInQuint);
			nTweenerList_.Add(PMath.CRC32.compute("easeInSine", uint.MaxValue), PMath.NTweener.easeInSine);
			nTweenerList_.Add(PMath.CRC32.compute("easeOut", uint.MaxValue), PMath.NTweener.easeOut);
			nTweenerList_.Add(PMath.CRC32.compute("easeOutBack", uint.MaxValue), PMath.NTweener.easeOutBack);
			nTweenerList_.Add(PMath.CRC32.compute("easeOutBounce", uint.MaxValue), PMath.NTweener.easeOutBounce);
			nTweenerList_.Add(PMath.CRC32.compute("easeOutCirc", uint.MaxValue), PMath.NTweener.easeOutCirc);
			nTweenerList_.Add(PMath.CRC32.compute("easeOutCubic", uint.MaxValue), PMath.NTweener.easeOutCubic);
			nTweenerList_.Add(PMath.CRC32.compute("easeOutElastic", uint.MaxValue), (float p1, float p2, float p3) => PMath.NTweener.easeOutElastic(p1, p2, p3, 1f, 1f));
			nTweenerList_.Add(PMath.CRC32.compute("easeOutExpo", uint.MaxValue), PMath.NTweener.easeOutExpo);
			nTweenerList_.Add(PMath.CRC32.compute("easeOutPoweredLinear", uint.MaxValue), (float p1, float p2, float p3) => PMath.NTweener.easeOutPoweredLinear(p1, p2, p3, 3f));
			nTweenerList_.Add(PMath.CRC32.compute("easeOutPoweredX", uint.MaxValue), (float p1, float p2, float p3) => PMath.NTweener.easeOutPoweredX(p1, p2, p3, 3f));
			nTweenerList_.Add(PMath.CRC32.compute("easeOutQuad", uint.MaxValue), PMath.NTweener.easeOutQuad);
			nTweenerList_.Add(PMath.CRC32.compute("easeOutQuart", uint.MaxValue), PMath.NTweener.easeOutQuart);
			nTweenerList_.Add(PMath.CRC32.compute("easeOutQuint", uint.MaxValue), PMath.NTweener.easeOutQuint);
			nTweenerList_.Add(PMath.CRC32.compute("easeOutSine", uint.MaxValue), PMath.NTweener.easeOutSine);
			nTweenerList_.Add(PMath.CRC32.compute("linear", uint.MaxValue), PMath.NTweener.linear);
			nTweenerList_.Add(PMath.CRC32.compute("spring", uint.MaxValue), PMath.NTweener.spring);
			// Caches the integer id of the "_Cutoff" shader property so later material calls can
			// use it instead of the string.
			cutoffHash_ = Shader.PropertyToID("_Cutoff");
		}

		protected override void Update()
		{
			base.Update();
			// Everything below is skipped while isUpdate_ is false, so layout, input and tweens
			// freeze together.
			if (isUpdate_)
			{
				layout_.update();
				// Finger input is updated with this frame's input check before isClick and isHold
				// are tested.
				fingerInput_.update(inputChecker_.IsInput());
				if (isClick())
				{
					onTaped();
				}
				if (isHold())
				{
					onHold();
				}
				// Iterates backward so RemoveAt(i) only shifts entries already visited. Example:
				// with Count 3, removing index 2 leaves indices 1 and 0 in place for the next
				// steps. A func returning true means it is finished.
				for (int i = ntFuncList_.Count - 1; 0 <= i; i--)
				{
					if (ntFuncList_[i].func(ntFuncList_[i].status))
					{
						ntFuncList_.RemoveAt(i);
					}
				}
				// A .NET Dictionary throws if it is changed while being enumerated, so disused
				// keys are collected first and removed after the loop. The list is only created
				// when something is disused, so frames with nothing to remove allocate nothing.
				List<uint> list = null;
				using (Dictionary<uint, Scenario.ScenarioPlayer.NTOperator>.Enumerator enumerator = nodeNTFuncList_.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						enumerator.Current.Value.update(false);
						if (enumerator.Current.Value.IsDisused)
						{
							if (list == null)
							{
								list = new List<uint>();
							}
							list.Add(enumerator.Current.Key);
						}
					}
				}
				for (int j = 0; list != null && j < list.Count; j++)
				{
					nodeNTFuncList_.Remove(list[j]);
				}
				updateCalcFastPlay();
			}
		}

		/// <summary>
		/// Updates emotion_ after every Update has run, gated by the same isUpdate_ flag.
		/// </summary>
		private void LateUpdate()
		{
			if (isUpdate_)
			{
				if (emotion_ != null)
				{
					emotion_.lateUpdate();
				}
			}
		}

		protected override void OnDestroy()
		{
			returnBgm_ = string.Empty;
			base.OnDestroy();
		}

		/// <summary>
		/// If request_ is null the coroutine ends without yielding and nothing is reset.
		/// </summary>
		protected override System.Collections.IEnumerator open()
		{
			if (request_ != null)
			{
				if (loadHdl_ != null)
				{
					loadHdl_.Dispose();
					loadHdl_ = null;
				}
				// Saves the playing BGM id before the fade stops it, so closeComeback can resume
				// it.
				returnBgm_ = Sound.Player.BgmId;
				if (request_.isFade)
				{
					Sound.Player.stopBGM(1f, false);
					Foreground.Instance.UniversalFader.play(1f, 0.25f, null, true, true);
					// Waits until both the screen fader and the BGM fade have finished.
					while (Foreground.Instance.UniversalFader.IsRunning || Sound.Player.IsBgmFading)
					{
						yield return null;
					}
				}
				if (!request_.isFrameVisible)
				{
					Pages.FramePageController.invisibleAll();
				}
				if (Common.AegisHeader.Root.Instance != null)
				{
					// Header visibility is saved whenever the header exists, but it is changed
					// here, and restored in closeComeback, only when AegisHeaderVisOverride is
					// set.
					returnAHVis_ = Common.AegisHeader.Root.Instance.IsVisible;
					if (AegisHeaderVisOverride != null)
					{
						Common.AegisHeader.Root.Instance.IsVisible = AegisHeaderVisOverride.Value;
					}
				}
				// Saves the raw force-9x16 flag so closeComeback can put it back even when this
				// request forces 9x16 on.
				return9x16_ = Core.SafeArea.AutoSafeAreaRectTransform.ForceSet9x16Raw;
				if (request_.withForce9x16)
				{
					Core.SafeArea.AutoSafeAreaRectTransform.setForceSet9x16(true);
				}
				// Per-run state is cleared before base.open, so models, nodes, input colliders,
				// variations and sound hashes from an earlier run are not carried over.
				tapSkipEnabled_ = false;
				resetLayouter();
				resetModelList();
				nodeMap_.Clear();
				inputChecker_.clear();
				tmpInfo_.reset();
				variationList_.Clear();
				voiceHashList_.Clear();
				seHashList_.Clear();
				seIgnoreHashList_.Clear();
				// Steps base.open by hand and yields each value, so it runs inside this coroutine.
				System.Collections.IEnumerator e = base.open();
				while (e.MoveNext())
				{
					yield return e.Current;
				}
			}
		}

		/// <summary>
		/// Close runs in a fixed order: fade out, release data with closeData, restore saved state
		/// with closeComeback, then base.close. It does nothing when request_ is null.
		/// </summary>
		protected override System.Collections.IEnumerator close(bool forceClose)
		{
			if (request_ != null)
			{
				if (loadHdl_ != null)
				{
					loadHdl_.Dispose();
					loadHdl_ = null;
				}
				System.Collections.IEnumerator cfoe = closeFadeOut(forceClose);
				while (cfoe.MoveNext())
				{
					yield return cfoe.Current;
				}
				closeData();
				System.Collections.IEnumerator cce = closeComeback(forceClose);
				while (cce.MoveNext())
				{
					yield return cce.Current;
				}
				System.Collections.IEnumerator e = base.close(forceClose);
				while (e.MoveNext())
				{
					yield return e.Current;
				}
			}
		}

		protected virtual System.Collections.IEnumerator closeFadeOut(bool forceClose)
		{
			Common.UniversalFader.Tips tips = Common.UniversalFader.Tips.Instance;
			// Closes the tips overlay only when this request set a nonzero tipsId and the tips
			// fader has a target and is idle.
			if (tips != null && request_.tipsId != 0u && tips.Fader.CurrentTarget && !tips.Fader.IsRunning)
			{
				tips.close(null, 0.25f, null, true);
			}
			Common.UniversalFader.UniversalFader fader = (Foreground.Instance == null) ? null : Foreground.Instance.UniversalFader;
			// Fades out here only when skipping with isFade. forceClose stops the wait on the
			// fader, but the wait on the BGM fade still applies.
			if (fader != null && isSkip_ && request_.isFade)
			{
				fader.play(1f, 0.25f, null, true, true);
				while ((!forceClose && fader.IsRunning) || Sound.Player.IsBgmFading)
				{
					yield return null;
				}
			}
			yield break;
		}

		protected virtual void closeData()
		{
			closeLog();
			nodeMap_.Clear();
			inputChecker_.clear();
			tmpInfo_.reset();
			ntFuncList_.Clear();
			nodeNTFuncList_.Clear();
			emotion_.destroy();
			if (postEffectDisp_ != null)
			{
				postEffectDisp_.Dispose();
			}
			// With UniRx SerialDisposable, setting Disposable to null disposes the value it held,
			// which ends each pending texture load.
			foreach (KeyValuePair<uint, SerialDisposable> keyValuePair in texLoadHandle_)
			{
				keyValuePair.Value.Disposable = null;
			}
			texLoadHandle_.Clear();
			// Stops every voice this run recorded. The AliceVoicePlayer instance is read again on
			// each pass and may be null.
			for (int i = 0; i < voiceHashList_.Count; i++)
			{
				Sound.AliceVoicePlayer instance = Sound.AliceVoicePlayer.Instance;
				if (instance != null)
				{
					instance.stopVoice(voiceHashList_[i]);
				}
			}
			// Each voice load is ended, and its asset is removed from the voice player under
			// VoiceAssetType.
			foreach (KeyValuePair<uint, SerialDisposable> keyValuePair2 in voiceLoadHandle_)
			{
				keyValuePair2.Value.Disposable = null;
				Sound.AliceVoicePlayer instance2 = Sound.AliceVoicePlayer.Instance;
				if (instance2 != null)
				{
					instance2.removeVoiceAsset(keyValuePair2.Key, VoiceAssetType);
				}
			}
			foreach (KeyValuePair<uint, SerialDisposable> keyValuePair3 in lipsyncDisp_)
			{
				keyValuePair3.Value.Disposable = null;
			}
			voiceLoadHandle_.Clear();
			voiceHashList_.Clear();
			lipsyncDisp_.Clear();
			// Contains is checked with the index j, not the hash, so the ignore list holds
			// positions in seHashList_. Example: an ignore list of {1} leaves seHashList_[1]
			// playing and stops the others.
			for (int j = 0; j < seHashList_.Count; j++)
			{
				if (seIgnoreHashList_.Count <= 0 || !seIgnoreHashList_.Contains(j))
				{
					Sound.Player.stopSE(seHashList_[j], 0f);
				}
			}
			seHashList_.Clear();
			seIgnoreHashList_.Clear();
			loadBGMDisp_.Disposable = null;
			loadBGMList_.Clear();
			Common.Movie.Player.delete();
			movieDisp_.Disposable = null;
			// Models, stage, layout and dynamic accessories are destroyed last, after sounds and
			// movie are stopped.
			destroyModels();
		}

		protected virtual System.Collections.IEnumerator closeComeback(bool forceClose)
		{
			// Only a comeback request restores the BGM, header, 9x16 flag and frames that open
			// saved.
			if (request_.isComeback)
			{
				if (Sound.Player.IsValid)
				{
					// An empty saved id means no BGM was playing before open, so BGM stops at once
					// with 0f instead of replaying.
					if (string.IsNullOrEmpty(returnBgm_))
					{
						Sound.Player.stopBGM(0f, false);
					}
					else
					{
						Sound.Player.playBGM(returnBgm_, null, false);
					}
				}
				// Clearing the saved id stops a later close or open from reusing it.
				returnBgm_ = string.Empty;
				if (Common.AegisHeader.Root.Instance != null)
				{
					if (AegisHeaderVisOverride != null)
					{
						Common.AegisHeader.Root.Instance.IsVisible = returnAHVis_;
					}
				}
				Core.SafeArea.AutoSafeAreaRectTransform.setForceSet9x16(return9x16_);
				if (!request_.isFrameVisible)
				{
					Pages.FramePageController.visibleAll();
				}
				// Fades the screen back unless noFadeOut is set. forceClose returns without
				// waiting for the fade.
				if (request_.isFade && !request_.noFadeOut)
				{
					Foreground.Instance.UniversalFader.play(0f, 0.25f, null, true, true);
					while (!forceClose && Foreground.Instance.UniversalFader.IsRunning)
					{
						yield return null;
					}
				}
			}
			yield break;
		}

		protected override Common.LoadingEffect.Handle onLoadEffect()
		{
			return Common.LoadingEffect.play(Common.LoadingEffect.Type.SetupBattle);
		}

		protected void resetLayouter()
		{
			// The log's GameObject is destroyed and its reference dropped, so setupLayoutComponent
			// can take a new log from the next layout.
			if (null != log_ && null != log_.gameObject)
			{
				UnityEngine.Object.Destroy(log_.gameObject);
				log_ = null;
			}
			layout_.destroy();
			curMsgWindow_ = null;
			commandSelector_ = null;
			messageSetting_.reset();
			logList_.Clear();
		}

		protected void resetModelList()
		{
			foreach (KeyValuePair<uint, Scenario.Character.Avatar> keyValuePair in avatarModels_)
			{
				keyValuePair.Value.destroy();
			}
			avatarModels_.Clear();
			foreach (KeyValuePair<uint, Scenario.Character.AnyObject> keyValuePair2 in otherModels_)
			{
				// Mini-game objects have delete called on their Scenario.MiniGame.Base component
				// before the object is destroyed. Objects of other types are only destroyed.
				if (keyValuePair2.Value.Type == Scenario.Character.AnyObject.ObjType.MiniGame)
				{
					Scenario.MiniGame.Base @base = (keyValuePair2.Value.Obj == null) ? null : keyValuePair2.Value.Obj.GetComponent<Scenario.MiniGame.Base>();
					if (@base != null)
					{
						@base.delete();
					}
				}
				keyValuePair2.Value.destroy();
			}
			otherModels_.Clear();
		}

		protected virtual void destroyModels()
		{
			resetModelList();
			theater_.destroy();
			resetLayouter();
			destoryDynamicAccessory();
		}

		/// <summary>
		/// Ancestors are searched before this player, so a parent's avatar wins over a local one
		/// with the same handle. Returns null when request_ is null or no player in the chain has
		/// the handle.
		/// </summary>
		public Scenario.Character.Avatar getLinkedAvatarModels(uint handle)
		{
			if (request_ == null)
			{
				return null;
			}
			if (null != request_.parent)
			{
				Scenario.Character.Avatar linkedAvatarModels = request_.parent.getLinkedAvatarModels(handle);
				if (linkedAvatarModels != null)
				{
					return linkedAvatarModels;
				}
			}
			Scenario.Character.Avatar result = null;
			if (avatarModels_.TryGetValue(handle, out result))
			{
				return result;
			}
			return null;
		}

		public Scenario.Character.AnyObject getLinkedOtherModels(uint handle)
		{
			if (request_ == null)
			{
				return null;
			}
			if (null != request_.parent)
			{
				Scenario.Character.AnyObject linkedOtherModels = request_.parent.getLinkedOtherModels(handle);
				if (linkedOtherModels != null)
				{
					return linkedOtherModels;
				}
			}
			Scenario.Character.AnyObject result = null;
			if (otherModels_.TryGetValue(handle, out result))
			{
				return result;
			}
			return null;
		}

		/// <summary>
		/// Unlike the model getters, this reads request_.parent without a null check, so request_
		/// must already be set.
		/// </summary>
		protected List<Vector3> getLinkedVariationList(uint id)
		{
			if (null != request_.parent)
			{
				List<Vector3> linkedVariationList = request_.parent.getLinkedVariationList(id);
				if (linkedVariationList != null)
				{
					return linkedVariationList;
				}
			}
			List<Vector3> result;
			if (variationList_.TryGetValue(id, out result))
			{
				return result;
			}
			return null;
		}

		/// <summary>
		/// In a nested scene all writes go to the root owner. The parent call passes isClear on,
		/// so it has the same effect at any depth.
		/// </summary>
		protected void setLinkedVariationList(uint id, Vector3 vec, bool isClear = true)
		{
			if (null == request_.parent)
			{
				// At the root an existing id gets vec added, and is cleared first when isClear is
				// true. Example: for list [a] and vec b, isClear true gives [b] and false gives
				// [a, b]; a new id starts as [vec].
				if (variationList_.ContainsKey(id))
				{
					if (isClear)
					{
						variationList_[id].Clear();
					}
					variationList_[id].Add(vec);
				}
				else
				{
					variationList_.Add(id, new List<Vector3>
					{
						vec
					});
				}
			}
			else
			{
				request_.parent.setLinkedVariationList(id, vec, isClear);
			}
		}

		/// <summary>
		/// Returns the root player's tmpInfo_, so every nested player reads and writes one shared
		/// instance.
		/// </summary>
		private Scenario.ScenarioPlayer.ScriptTmpInfo getLinkedTmpInfo()
		{
			if (null == request_.parent)
			{
				return tmpInfo_;
			}
			return request_.parent.getLinkedTmpInfo();
		}

		protected void setupLayoutComponent()
		{
			// Does nothing when the layout has no component.
			if (null == layout_.cmpt)
			{
				return;
			}
			// The layout's collider is registered under the CRC32 of its component name, the same
			// hashing used for the easing table.
			inputChecker_.add(PMath.CRC32.compute(layout_.cmpt.name, uint.MaxValue), layout_.cmpt.Collider);
			if (layout_.mwCloneCount != null)
			{
				foreach (KeyValuePair<string, int> keyValuePair in layout_.mwCloneCount)
				{
					layout_.cmpt.cloneMegWnd(keyValuePair.Key, keyValuePair.Value);
				}
			}
			if (layout_.cmpt.MessageWindows != null)
			{
				foreach (KeyValuePair<uint, MessageWindow> keyValuePair2 in layout_.cmpt.MessageWindows)
				{
					// Each message window gets processNextWait and isClick as callbacks, so
					// waiting and clicking go back to this player.
					keyValuePair2.Value.initialize(request_.texManager, new Func<string, System.Collections.IEnumerator>(processNextWait), new Func<bool>(isClick), false);
				}
			}
			commandSelector_ = layout_.cmpt.CommandSelector;
			commandSelector_.setup(layout_.cmpt.SelectorTitle);
			commandSelector_.setLayout(Script.CommandSelector.Layout.Vertical);
			if (null != layout_.cmpt.Footer)
			{
				// Footer callbacks in order: skip, log toggle, auto-feed toggle stored through
				// LayoutFooter and seeded from its current flag, and a last toggle that only plays
				// the click sound.
				layout_.cmpt.Footer.setup(delegate
				{
					skip();
				}, delegate(bool isOn)
				{
					Sound.Player.playSE("se_0001");
					if (isOn)
					{
						openLog();
					}
					else
					{
						closeLog();
					}
				}, false, delegate(bool isOn)
				{
					Sound.Player.playSE("se_0001");
					LayoutFooter.setAutoFeedFlag(isOn);
				}, LayoutFooter.getAutoFeedFlag(), delegate(bool isOn)
				{
					Sound.Player.playSE("se_0001");
				}, false);
			}
			if (null != layout_.cmpt.LogObject)
			{
				log_ = layout_.cmpt.LogObject;
				log_.initialize(request_.texManager);
				// The log is closed right after it is set up, so it starts hidden.
				closeLog();
			}
			// ToDictionary throws ArgumentException if the layout's NodeMap shares a key with
			// nodeMap_. setupStage instead overwrites keys it shares.
			nodeMap_ = nodeMap_.Concat(layout_.cmpt.NodeMap).ToDictionary((KeyValuePair<uint, GameObject> x) => x.Key, (KeyValuePair<uint, GameObject> x) => x.Value);
			if (null != layout_.cmpt.Stage)
			{
				// A new stage from the layout replaces the theater's current one, which is
				// destroyed first.
				if (null != theater_.stage)
				{
					theater_.destroy();
				}
				theater_.stage = layout_.cmpt.Stage;
			}
			setupStage();
		}

		protected void setupStage()
		{
			// Does nothing without a stage, so it is safe to call when no layout provided one.
			if (null == theater_.stage)
			{
				return;
			}
			if (null != StageParent)
			{
				// Passing false for worldPositionStays keeps the stage's local position, rotation
				// and scale under StageParent.
				theater_.stage.transform.SetParent(StageParent, false);
			}
			theater_.stage.setup(this);
			Dictionary<uint, GameObject> nodeMap = theater_.stage.NodeMap;
			// nodeMap_ is created if null, and stage nodes overwrite entries with the same key.
			nodeMap_ = (nodeMap_ ?? new Dictionary<uint, GameObject>());
			if (nodeMap != null)
			{
				foreach (KeyValuePair<uint, GameObject> keyValuePair in nodeMap)
				{
					nodeMap_[keyValuePair.Key] = keyValuePair.Value;
				}
			}
			// The stage is activated only after setup and node merging are done.
			theater_.stage.gameObject.SetActive(true);
		}
	}
}
