/*
 * Owns one loaded Stage and the avatars placed on it. createStage frees caches, unloads resources,
 * loads and instantiates the stage asset, then loads the first avatar through createModel and
 * starts the stage with two callbacks: one forwards motion changes to every avatar, the other
 * runs, at end of frame, the completions queued in onEndStgAnim_. createModel loads an avatar
 * hidden and swaps it in for the current ones either at once or when the running shot ends.
 * release destroys the stage and disposes every avatar.
 */
using Common.Avatar;
using Container;
using Diagnostics;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UserData;
using AvatarBuilder = Common.Avatar.AvatarBuilder;
using Unit = UniRx.Unit;

namespace Pages.Frame.GachaTop.SubPages.GachaView
{
	public class StageBuilder
	{
		private List<Avatar> avatars_ = new List<Avatar>();
		public List<Avatar> Avatars { get { return avatars_; } }

		private readonly GameObject parent;
		private Stage stage_;
		public Stage Stage { get { return stage_; } }

		/// <summary>
		/// Completions of createModel calls made with waitEndAnim, run and cleared after each shot
		/// ends.
		/// </summary>
		private LinkedListWithPool<Action> onEndStgAnim_ = new LinkedListWithPool<Action>();

		public StageBuilder(GameObject parent)
		{
			this.parent = parent;
		}

		public void initialize()
		{
			release();
		}

		public void update(float dt, Rect stageVpRect)
		{
			if (null == stage_) {
				return;
			}

			stage_.update(dt, stageVpRect);
		}

		public void release()
		{
			if (null != stage_) {
				GameObject.Destroy(stage_.gameObject);
				stage_ = null;
			}

			removeModel();
		}

		public IObservable<Unit> createStage(string stageName, Chara chara, Rect viewportRect)
		{
			// A call while a stage exists warns and releases the old stage and avatars first.
			if (null != stage_) {
				Error.warn(string.Empty);
				release();
			}

			Singleton<AvatarAssetsCache>
				.InstanceOrNull?
				.release2ndCache();

			Game.TexManager?
				.unloadUnused();

			// Assetバンドルのキャッシュを強制的に削除
			IObservable<Unit> loadSt = RegularGarbageCollector.unloadResources();

			IObservable<Stage> stageSt = loadSt
				.SelectMany(_ =>
					IO.AsyncAssetLoader
						.loadAssetBundleAssetAsync<GameObject>(
							Configs.AssetPathConverter.convertAssetBundlePath(stageName),
							stageName)
				)
				.Select(obj =>
				{
					if (null == obj) {
						Error.stop("stage file is not found:" + stageName);
						return null;
					}

					GameObject go = UnityEngine.Object.Instantiate(obj) as GameObject;
					Stage self = null;
					if (null == go) {
						Error.warn("invalid stage filename:" + stageName);
					}
					else {
						self = go.GetComponent<Stage>();
					}
					if (null != stage_) {
						Error.warn(string.Empty);
					}
					if (null == self) {
						Error.stop("invalid stage asset:" + stageName);
					}
					// stage_ is set before setupRect so that createModel, which returns a null
					// avatar without a stage, can run next.
					stage_ = self;
					stage_.setupRect(viewportRect);
					return self;
				});

			IObservable<Avatar> modelSt = stageSt.SelectMany(i => createModel(chara, false));
			return Observable
				.Create<Unit>(obs =>
				{
					IDisposable disp = modelSt
						.Select(
						a => {
							stage_.begin(
								(motionName, cfTLen) =>
								{
									foreach(var rawAvatar in avatars_) {
										// Crossfade lengths under 0.0001 play the motion at once;
										// Stage passes 0 for plain events and 0.2 for crossfade
										// events.
										if (cfTLen < 0.0001f) {
											rawAvatar.builder.AvatarProvider.playAnimation(motionName);
										}
										else {
											rawAvatar.builder.AvatarProvider.playAnimationCrossFade(motionName, cfTLen);
										}
									}
								}
								, () =>
								{
									// The queue is drained at end of frame; AddTo ends this
									// subscription when the stage object is destroyed.
									Observable
										.ReturnUnit()
										.DelayFrame(0, FrameCountType.EndOfFrame)
										.Subscribe(__ =>
										{
											for(LinkedListWithPool<Action>.INode p = onEndStgAnim_.First; p != null; p = p.Next) {
												p.Value();
											}
											onEndStgAnim_.clear();
										})
										.AddTo(stage_.gameObject);
								});
							stage_.changeActress(chara.ExActressId);
							return Unit.Default;
							})
						.Subscribe(obs);

					return disp;
				});
		}

		public IObservable<Avatar> createModel(Chara chara, bool waitEndAnim)
		{
			if (null == chara || null == stage_) {
				Error.warn(string.Empty);
				return Observable.Return((Avatar) null);
			}

			var avatar = new Avatar(chara.ActressId);
			// The first motion name is used as the initial animation, so the stage needs at least
			// one motion.
			var motionId = stage_.AvatarMotions;

			return Observable
				.Create<Avatar>(obs => 
				{
					// avatarDisp owns the avatar until complete hands it to avatars_, so
					// cancelling before then disposes it.
					MultipleAssignmentDisposable avatarDisp = new MultipleAssignmentDisposable();
					avatarDisp.Disposable = avatar;
					MultipleAssignmentDisposable delaySpawnDisp = new MultipleAssignmentDisposable();
					SingleAssignmentDisposable loadDisposable = new SingleAssignmentDisposable();
					loadDisposable.Disposable = avatar.builder
						.load(
							chara, 
							AvatarSetting.create(AliceAvatar.ModelMode.NoAlpha_Home),
							motionId,
							true
						)
						.Select(a => {
							var provider = avatar.builder.AvatarProvider;

							// 半透明→不透明になるのでZ回りを予め出しておく
							provider.transform.SetParent(stage_.AvatarRoot, false);
							provider.transform.localPosition = Vector3.zero;
							provider.transform.localRotation = Quaternion.identity;

							// 先行表示するため最初のアニメーションにしておく
							provider
								.playAnimation(motionId[0]);

							// マテリアル設定を少し暗く
							provider
								.setOutLineWidth(1.2f);

							provider
								.setLineColor(new Color(0.21176471f, 0.14117648f, 0.10980392f));

							// The new avatar stays hidden until complete shows it, so the old one
							// remains visible while loading.
							avatar.builder
								.setVisible(false, true);

							return a;
						})
						.Subscribe(_ => {
							var prv = avatar.builder.AvatarProvider;
							Action complete = () =>
							{
								// Skips everything if the subscription was disposed while waiting.
								if (loadDisposable.IsDisposed) {
									return;
								}
								delaySpawnDisp.Disposable = null;
								avatarDisp.Disposable = null;

								if (loadDisposable.IsDisposed) {
									return;
								}
								// Disposes all current avatars, so after the swap avatars_ holds
								// just this one.
								removeModel();

								// 入れ替わるタイミングに指定のアニメを再生しておく
								if (null != avatar) {
									avatar.builder
										.setVisible(true, true);
									prv?
										.playAnimation(motionId[0]);
									prv?
										.updateAnimation();
									prv?
										.setAvatarAlpha(1.0f);
								}

								if (null != avatars_) {
									avatars_.Add(avatar);
								}
								if (null != stage_) {
									stage_.changeActress(chara.ExActressId);
								}

								obs.OnNext(avatar);
								obs.OnCompleted();
							};

							// With waitEndAnim the swap is queued until the current shot ends;
							// disposing the subscription first removes it from the queue.
							if (waitEndAnim) {
								// アニメーション完了まで待ってから出す
								var handle = onEndStgAnim_.addLast(complete);
								delaySpawnDisp.Disposable = Disposable.Create(() =>
								{
									handle.removeMe();
								});
							}
							else {
								complete();
							}
						});
					// Disposing cancels the load, disposes an avatar not yet handed over and
					// dequeues a pending swap.
					return new CompositeDisposable(loadDisposable, avatarDisp, delaySpawnDisp);
				});
			
		}

		/// <summary>
		/// With no argument every avatar is disposed; otherwise only the first matching reference
		/// is disposed and removed.
		/// </summary>
		public void removeModel(Avatar avatar = null) {
			if (null == avatar) {
				for(int i = 0; i < avatars_.Count; i++) {
					avatars_[i].Dispose();
				}
				avatars_.Clear();
			}
			else {
				for (int i = 0; i < avatars_.Count; i++) {
					if (avatars_[i] != avatar) {
						continue;
					}
					avatars_[i].Dispose();
					avatars_.RemoveAt(i);
					break;
				}
			}
		}



		public class Avatar : IDisposable
		{
			public readonly uint actressId;
			public AvatarBuilder	builder;

			public Avatar(uint actressId) {
				this.actressId = actressId;
				builder = new AvatarBuilder();
			}

			/// <summary>
			/// Nulling builder makes a second Dispose do nothing.
			/// </summary>
			public void Dispose()
			{
				if (null != builder) {
					builder.Dispose();
					builder = null;
				}
			}
		}
	}
}
