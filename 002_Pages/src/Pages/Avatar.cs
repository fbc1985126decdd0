/*
 * Loads a character's avatar model asynchronously, shows it under this object, and drives its
 * motions, weapon visibility and material glitch effects. load subscribes to createModelCore,
 * which fills the four-slot curMotNames_ table, builds the model and hands the finished Body back;
 * until then handle_ holds the pending subscription. Once a body exists, update is meant to be
 * called each frame: it reads the arm and leg animators to force glitch flags on the material
 * controller and refreshes the hip pose. changeMotion and setMotBindMode move motIdx_ through
 * curMotNames_, and motChangeGlitch applies the chosen entry to the model and weapons.
 */
using System;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.Serialization;
using UniRx;

namespace Pages
{
	namespace Frame
	{
		namespace Hanger
		{
			[AddComponentMenu("Pages/Frame/Hanger/Avatar")]
			public sealed class Avatar : MonoBehaviourEx
			{
				/// <summary>
				/// True only after a load has finished: a body is present and no load subscription
				/// is still pending.
				/// </summary>
				public bool isLoaded {get{return body_ != null && handle_ == null;}}

				/// <summary>
				/// Needs at least two entries: index 0 is the fallback for slots 0 and 1 of
				/// curMotNames_, index 1 for slots 2 and 3.
				/// </summary>
				[FormerlySerializedAs("motionId_")][SerializeField]string[] defMotions_;
				[SerializeField]MatCtrl.AvatarMat matCtrl_;

				public float forceGlitchRate = 0f;
				public bool isGlitch = false;

				Body body_ = null;
				IDisposable handle_ = null;
				public Vector3 HipWPos {get; private set;}
				public Quaternion HipWRot {get; private set;}
				/// <summary>
				/// Slots 0 and 1 form the long-weapon half and slots 2 and 3 the short-weapon half;
				/// the halving in changeMotion, setMotBindMode and IsWepLMotIdx relies on an even
				/// length.
				/// </summary>
				string[] curMotNames_ = new string[4];
				int motIdx_ = 0;
				public enum MotBindMode {
					Default,
					WepL,
					WepS,
				}
				MotBindMode motBindMode_ = MotBindMode.Default;
				bool armSkAnim_ = false;
				bool legSkAnim_ = false;

				UnityEngine.Transform hipTrans_ = null;

				/// <summary>
				/// Null while no body has been loaded.
				/// </summary>
				public Common.Avatar.AliceAvatarProvider avtProv{get{
					return body_?.builder?.AvatarProvider;
				}}

				/// <summary>
				/// Starting a new load cancels any load still in flight, and the previous body
				/// stays in place until the new one arrives. The material stays hidden until then.
				/// </summary>
				public void load(UserData.Chara chara, System.Action onComplete)
				{
					matCtrl_.visible = false;
					if(handle_ != null) {
						handle_.Dispose();
						handle_ = null;
					}
					// The callback clears handle_ so that isLoaded turns true, and disposes the
					// old body only once its replacement is ready.
					handle_ = createModelCore(chara).Subscribe(r => {
						handle_ = null;
						if(body_ != null) {
							body_.Dispose();
							body_ = null;
						}
						body_ = r;
						// onComplete runs before the material controller is reset, so it sees the
						// new body while the material is still hidden.
						if(onComplete != null) {
							onComplete();
						}
						matCtrl_.reset(body_.builder.AvatarProvider);
						matCtrl_.visible = true;
						// First throws if no transform with this name exists in the model, so the
						// remaining steps would not run.
						hipTrans_ = body_.builder.AvatarProvider.BodyAnimator.GetComponentsInChildren<UnityEngine.Transform>(true).First(i => i.name == "Body_1_hip");
						HipWRot = hipTrans_.rotation;
						// The hip position is shifted 0.07 along the hip's own negative X axis;
						// update repeats the same formula each frame.
						HipWPos = hipTrans_.position + HipWRot * new Vector3(-0.07f, 0f, 0f);
						if(AppInfo.SystemMemorySizeType == AppInfo.MemorySizeType.Low)
						{
							RegularGarbageCollector.unloadResources(()=>{});
						}
					});
				}

				/// <summary>
				/// A side is in its skill animation when any of its attachments has an animator
				/// whose layer 0 state is skill start or skill end. The search stops at the first
				/// match.
				/// </summary>
				public void update(float dt)
				{
					var avt = body_?.builder?.AvatarProvider;

					Common.Avatar.AliceAvatarProvider.ANHashT an = Common.Avatar.AliceAvatarProvider.ANHash;
					bool forceGlitchArmSp = false;
					bool forceGlitchLegSp = false;
					if(avt != null)
					{
						foreach(var atPartL in avt.getArmAttach()) {
							foreach(var anim in atPartL.getAnimes()) {
								int anGetHash = anim.GetCurrentAnimatorStateInfo(0).shortNameHash;
								forceGlitchArmSp = anGetHash == an.armSkillStart || anGetHash == an.armSkillEnd;
								if(forceGlitchArmSp) {
									break;
								}
							}
							if(forceGlitchArmSp) {
								break;
							}
						}
						foreach(var atPartL in avt.getLegAttach()) {
							foreach(var anim in atPartL.getAnimes()) {
								int anGetHash = anim.GetCurrentAnimatorStateInfo(0).shortNameHash;
								forceGlitchLegSp = anGetHash == an.legSkillStart || anGetHash == an.legSkillEnd;
								if(forceGlitchLegSp) {
									break;
								}
							}
							if(forceGlitchLegSp) {
								break;
							}
						}
					}
					// The end sound plays on the frame a forced flag goes from set to cleared, so
					// this check must come before the new flags are written below.
					if(matCtrl_.ForceGlitchArmSP && !forceGlitchArmSp || matCtrl_.ForceGlitchLegSP && !forceGlitchLegSp) {
						Sound.Player.playSE("p_hng_skill_anim_end");
					}
					matCtrl_.setForceGlitchArmSP(forceGlitchArmSp);
					matCtrl_.setForceGlitchLegSP(forceGlitchLegSp);

					matCtrl_.forceGlitchAll = forceGlitchRate;
					matCtrl_.isGlitch = isGlitch;
					matCtrl_.update(dt);

					if(hipTrans_ != null) {
						HipWRot = hipTrans_.rotation;
						HipWPos = hipTrans_.position + HipWRot * new Vector3(-0.07f, 0f, 0f);
					}
				}

				/// <summary>
				/// Default cycles through all four slots (3 goes to 0). A bound mode cycles within
				/// its half: WepS gives b = 4*1/2 = 2, so 2 goes to 3 and 3 goes to (4%2)+2 = 2.
				/// </summary>
				public void changeMotion()
				{
					// While the material is hidden (no loaded body yet), motion changes are
					// ignored.
					if(!matCtrl_.visible) {
						return;
					}
					if(motBindMode_ == MotBindMode.Default) {
						motIdx_ = (motIdx_ + 1) % curMotNames_.Length;
					} else {
						int b = (curMotNames_.Length * (int)(motBindMode_ - 1)) / 2;
						motIdx_ = (motIdx_ + 1) % (curMotNames_.Length/2) + (b);
					}
					motChangeGlitch();
				}

				/// <summary>
				/// Entering a bound mode keeps the position within the half but moves it into the
				/// new half: from index 1 to WepS gives (1%2)+2 = 3. Switching back to Default
				/// keeps the index unchanged.
				/// </summary>
				public void setMotBindMode(MotBindMode mode)
				{
					if(motBindMode_ == mode) {
						return;
					}
					motBindMode_ = mode;
					int nextMotIdx = motIdx_;
					if(mode != MotBindMode.Default) {
						int b = (curMotNames_.Length * (int)(motBindMode_ - 1)) / 2;
						nextMotIdx = (motIdx_ % (curMotNames_.Length/2)) + (b);
					}
					if(motIdx_ != nextMotIdx) {
						motIdx_ = nextMotIdx;
						motChangeGlitch();
					}
				}

				public void toggleArmSkAnim()
				{
					// The assignment flips the flag before it is tested, so the flag toggles even
					// when there is no body or the provider call returns false.
					if(armSkAnim_ = !armSkAnim_) {
						if(body_?.builder?.AvatarProvider?.hangerArmSkillStart(false, false) ?? false) {
							Sound.Player.playSE("p_hng_skill_anim_begin");
							matCtrl_.setForceGlitchArmSP(false);
							matCtrl_.setForceGlitchArmSP(true);
						}
					} else {
						if(body_?.builder?.AvatarProvider?.hangerArmSkillEnd(false, false) ?? false) {
							Sound.Player.playSE("p_hng_skill_anim_begin");
							matCtrl_.setForceGlitchArmSP(false);
							matCtrl_.setForceGlitchArmSP(true);
						}
					}
				}

				public void toggleLegSkAnim()
				{
					if(legSkAnim_ = !legSkAnim_) {
						if(body_?.builder?.AvatarProvider?.hangerLegSkillStart(false, false) ?? false) {
							Sound.Player.playSE("p_hng_skill_anim_begin");
							matCtrl_.setForceGlitchLegSP(false);
							matCtrl_.setForceGlitchLegSP(true);
						}
					} else {
						if(body_?.builder?.AvatarProvider?.hangerLegSkillEnd(false, false) ?? false) {
							Sound.Player.playSE("p_hng_skill_anim_begin");
							matCtrl_.setForceGlitchLegSP(false);
							matCtrl_.setForceGlitchLegSP(true);
						}
					}
				}

				public void playOneShotGlitch()
				{
					matCtrl_.oneShotGlitch();
				}

				/// <summary>
				/// Long weapons are shown for indices 0 and 1 and short weapons for indices 2 and
				/// 3.
				/// </summary>
				bool IsWepLMotIdx {get {return motIdx_ < curMotNames_.Length/2;}}
				bool IsWepSMotIdx {get {return curMotNames_.Length/2 <= motIdx_;}}

				/// <summary>
				/// Each subscription builds a new model, but the Body object is created once per
				/// call. Until completion that body is held by the returned disposable, so
				/// unsubscribing early disposes it.
				/// </summary>
				public IObservable<Body> createModelCore(UserData.Chara chara)
				{
					var ret = new Body(chara.ActressId);
					return Observable.Create<Body>(obs => {
						// モデルのロード中に画面上から削除されて
						// アバターモデルが削除されなくなって
						// スレッドハンドルの解放がされなくなった
						// ことに対応する処理
						var bodyDisp = new MultipleAssignmentDisposable() { Disposable = ret };
						var tableAccr = Hanger_MotionTableAccessor.Instance;
						var evaled = tableAccr.eval(
							chara.ActressId,
							chara.ExActressId,
							chara.WepShort?.Id ?? 0,
							chara.WepLong?.Id ?? 0,
							chara.ArmEquip?.Id ?? 0,
							chara.LegEquip?.Id ?? 0
						);

						// Slots fall back to the default motion when the motion table gives no
						// weapon-specific motion.
						curMotNames_[0] = defMotions_[0];
						curMotNames_[1] = evaled.motNameWepLong    ?? defMotions_[0];
						curMotNames_[2] = defMotions_[1];
						curMotNames_[3] = evaled.motNameWepShort    ?? defMotions_[1];

						// モデル取得
						return new CompositeDisposable {
							// モデル生成
							ret.builder.load(chara,
								Common.Avatar.AvatarSetting.create(Common.Avatar.AliceAvatar.ModelMode.Organization),
								curMotNames_, immediatelyLoad:true
							)
								.Select(a => {
									// Once the model has loaded, it is attached at this object's
									// origin, styled, and kept inactive. The Zip below waits until
									// both the model and a 0.5-second timer have produced a value.
									var avt = ret.builder.AvatarProvider;
									avt.transform.SetParent(transform, false);
									avt.transform.localPosition = Vector3.zero;
									avt.transform.localRotation = Quaternion.identity;
									avt.playAnimation(curMotNames_[0], ()=>{}, float.NegativeInfinity);
									avt.setOutLineWidth(1.2f);
									avt.setLineColor(new Color(54f/255f, 36f/255f, 28f/255f, 1f));
									// 最初は非表示
									avt.gameObject.SetActive(false);
									return a;
								})
								.Zip(Observable.Timer(TimeSpan.FromSeconds(0.5)), (a, b) => a)
								.Subscribe(_ => {
									// Reveals the model and applies the current motion index,
									// resets both skill toggles to off, and sets each weapon's
									// visibility for the current half.
									var avt = ret.builder.AvatarProvider;
									avt.gameObject.SetActive(true);
									avt.playAnimation(curMotNames_[motIdx_], null, float.NegativeInfinity);
									armSkAnim_ = legSkAnim_ = false;
									avt.hangerArmSkillEnd(true, false);
									avt.hangerLegSkillEnd(true, false);
									foreach(var w in avt.getLongWeapon()) {
										w.setActive(IsWepLMotIdx);
										w.request(curMotNames_[motIdx_], 0f, 0f);
									}
									foreach(var w in avt.getShortWeapon()) {
										w.setActive(IsWepSMotIdx);
										w.request(curMotNames_[motIdx_], 0f, 0f);
									}
									// 本当に完了したことを知らせる
									bodyDisp.Disposable = null;
									// Just before this, the body was detached from the
									// subscription's disposable, so it now belongs to the
									// subscriber and survives the subscription's disposal after
									// completion.
									obs.OnNext(ret);
									obs.OnCompleted();
								}),
							bodyDisp,
						};
					});
				}

				/// <summary>
				/// Cancels any pending load and disposes the current body; it runs when the
				/// component is destroyed.
				/// </summary>
				void release()
				{
					if(handle_ != null) {
						handle_.Dispose();
						handle_ = null;
					}
					if(body_ != null) {
						body_.Dispose();
						body_ = null;
					}
				}

				/// <summary>
				/// Does nothing until a model exists. Otherwise it plays the selected motion, fires
				/// a one-shot glitch, and shows only the weapon set that matches the current half.
				/// </summary>
				void motChangeGlitch()
				{
					var avt = body_?.builder?.AvatarProvider;
					if(avt == null) {
						return;
					}
					avt.playAnimation(curMotNames_[motIdx_], null, float.NegativeInfinity);
					matCtrl_.oneShotGlitch();
					foreach(var w in avt.getLongWeapon()) {
						w.setActive(IsWepLMotIdx);
						w.request(curMotNames_[motIdx_], 0f, 0f);
					}
					foreach(var w in avt.getShortWeapon()) {
						w.setActive(IsWepSMotIdx);
						w.request(curMotNames_[motIdx_], 0f, 0f);
					}
				}

				void OnDestroy()
				{
					release();
				}

				/// <summary>
				/// Owns the AvatarBuilder for one loaded model.
				/// </summary>
				public class Body : IDisposable
				{
					public readonly uint actressId;
					public Common.Avatar.AvatarBuilder builder;


					public Body(uint actressId)
					{
						this.actressId = actressId;
						builder = new Common.Avatar.AvatarBuilder();
					}

					/// <summary>
					/// Can be called more than once; later calls find builder null and do nothing.
					/// </summary>
					public void Dispose()
					{
						if(builder != null) {
							builder.Dispose();
							builder = null;
						}
					}
				}
			}
		}
	}
}
