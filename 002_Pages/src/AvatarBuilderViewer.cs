/*
 * Builds an avatar for a viewer. load sorts part and attachment ids into slots using an
 * AvatarSetting's load flags, then passes them to createAvatarLoadStream, which chains loads from
 * the AvatarAssetsCacheViewer singleton and emits AvatarRoot once the avatar is assembled. setup
 * creates that cache, the root GameObject with its AliceAvatarProvider, and the collections the
 * stream fills. Loads run in a fixed order: animator controller, shadow, blend parts, clips chosen
 * from those parts, humanoid prefab, then attachments. Disposing the returned stream disposes the
 * pending stage subscriptions and calls release, unless the chain has already finished.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UniRx;
using Common.Avatar;
using Sandbox.AliceViewer;

/// <summary>
/// Viewer variant of AvatarBuilder that overrides setup to use the viewer cache and animation
/// selector.
/// </summary>
public class AvatarBuilderViewer : AvatarBuilder
{
	/// <summary>
	/// アセットローディング処理
	/// </summary>
	/// <param name="partsIds">アバターパーツ</param>
	/// <param name="attachmentIds">アタッチメント</param>
	/// <param name="animStateNames">アニメーション名</param>
	/// <param name="modelMode">モードタイプ</param>
	/// <param name="parent">親ゲームオブジェクト</param>
	/// <param name="isHQShadow">シャドウタイプ(防具は高画質必須→ View参照)</param>
	/// <returns>新アバターを返す</returns>
	public IObservable<UnityEngine.GameObject> load(
		string[] partsIds,
		string[] attachmentIds,
		string[] animStateNames,
		AliceAvatar.ModelMode modelMode,
		UnityEngine.GameObject parent = null,
		bool isHQShadow = false,
		bool isAddPhys = false)
	{
		// アバターセッティング生成
		var setting = AvatarSetting.create(modelMode, isAddPhys);

		// アタッチメントパーツを分類
		var shortWepId = string.Empty;
		// An empty slot means nothing to load; createAvatarLoadStream skips empty weapon and skill
		// ids.
		var longWepId = string.Empty;
		var spSkillId = string.Empty;
		var otherAttachmentIds = new List<string>();
		var accessoryIds = new List<string>();
		var customPartsIds = new List<string>();

		var attachTbl = Singleton<ParameterTable.AvatarAttachment.AvatarattachmentTableAccessor>.Instance;
		var partsTbl = Singleton<ParameterTable.AvatarParts.AvatarpartsTableAccessor>.Instance;
		var accessoryTbl = Singleton<ParameterTable.Accessory.Accessory_BaseTableAccessor>.Instance;

		// partsIds is read by position: 0 is the character, 1 the arm, 2 the leg, so it needs at
		// least three entries.
		var chrId = partsIds[0];

		// その他パーツを分類 (ボディにもパーツ依存で含まれる)
		var armId = !string.IsNullOrEmpty(partsIds[1]) &&
		setting.isLoad(AvatarSetting.LoadPartsFlag.Arm) ?
		partsIds[1] : ARM_DEFAULT_EQUIP_ID;

		// Falls back to the default when the id is empty or the Leg flag is off, e.g. partsIds[2]
		// = "" gives LEG_DEFAULT_EQUIP_ID.
		var legId = !string.IsNullOrEmpty(partsIds[2]) &&
		setting.isLoad(AvatarSetting.LoadPartsFlag.Leg) ?
		partsIds[2] : LEG_DEFAULT_EQUIP_ID;

		// Adds the table's attachments for a part to otherAttachmentIds, skipping ids with the
		// vernier prefix unless isLoadVernier is true; a null lookup adds nothing.
		Action<string, bool> setupPartsAttachment =
			(partsId, isLoadVernier) =>
		{
			var attachIds = partsTbl.getAttachID(partsId);
			if (attachIds == null)
			{
				return;
			}
			foreach (var attachId in attachIds)
			{
				if (string.IsNullOrEmpty(attachId))
				{
					continue;
				}

				if (!isLoadVernier && attachId.StartsWith(VARNIER_PREFIX_ID))
				{
					continue;
				}

				otherAttachmentIds.Add(attachId);
			}
		};

		// カスタマイズパーツ以外はパーツ依存のアタッチを含める
		if (setting.isLoad(AvatarSetting.LoadPartsFlag.ArmOpt))
		{
			// armId may already be the default arm, so its attachments are used in that case too.
			var isLoadVernier = setting.isLoad(AvatarSetting.LoadPartsFlag.ArmVer);
			setupPartsAttachment(armId, isLoadVernier);
		}
		if (setting.isLoad(AvatarSetting.LoadPartsFlag.LegOpt))
		{
			var isLoadVernier = setting.isLoad(AvatarSetting.LoadPartsFlag.LegVer);
			setupPartsAttachment(legId, isLoadVernier);
		}

		// アタッチメント
		foreach (var attachId in attachmentIds)
		{
			if (string.IsNullOrEmpty(attachId))
			{
				continue;
			}

			// アクセサリーか?
			if (accessoryTbl.containsKey(attachId))
			{
				if (setting.isLoad(AvatarSetting.LoadPartsFlag.Accessory))
				{
					accessoryIds.Add(attachId);
				}
				continue;
			}

			// アタッチの種類
			var attachType = attachTbl.getCategoryType(attachId);
			// For weapons and skills, a later id of the same category overwrites an earlier one;
			// with the flag off the slot is reset to empty. Unmatched categories are ignored, and
			// customParts ids are kept whatever the flags are.
			switch (attachType)
			{
				case "shortWeapon":
					shortWepId = setting.isLoad(AvatarSetting.LoadPartsFlag.ShortWep) ? attachId : string.Empty;
					break;
				case "longWeapon":
					longWepId = setting.isLoad(AvatarSetting.LoadPartsFlag.LongWep) ? attachId : string.Empty;
					break;
				case "spSkill":
					spSkillId = setting.isLoad(AvatarSetting.LoadPartsFlag.Sp) ? attachId : string.Empty;
					break;
				case "accessory":
					if (setting.isLoad(AvatarSetting.LoadPartsFlag.Accessory))
					{
						accessoryIds.Add(attachId);
					}
					break;
				case "customParts":
					customPartsIds.Add(attachId);
					break;
			}
		}

		// DLCパーツとのID関連付け, アクセサリーをリストに含める
		chrId = setupAccessoryAndCustomParts(chrId, accessoryIds, customPartsIds, setting);

		// The provider is initialised before the stream is built and subscribed.
		AvatarProvider.init();

		if (parent != null)
		{
			// Passing false keeps the root's local position, rotation and scale relative to the
			// new parent.
			AvatarRoot.transform.SetParent(parent.transform, false);
		}

		return createAvatarLoadStream(
			chrId,
			armId,
			legId,
			shortWepId,
			longWepId,
			accessoryIds.ToArray(),
			otherAttachmentIds.ToArray(),
			customPartsIds.ToArray(),
			spSkillId,
			animStateNames,
			setting,
			isHQShadow);
	}

	/// <summary>
	/// Runs in place of the base setup and creates the viewer cache singleton before the instance
	/// is read.
	/// </summary>
	protected override void setup()
	{
		Singleton<AvatarAssetsCacheViewer>.create();
		cache_ = Singleton<AvatarAssetsCacheViewer>.InstanceOrNull;

		AvatarRoot = new UnityEngine.GameObject("avatar");
		AvatarProvider = AvatarRoot.AddComponent<AliceAvatarProvider>();

		avatarPartsSet_ = new Dictionary<int, AvatarAssetsCache.BlendingParts>();
		attachPartsSet_ = new Dictionary<string, AvatarAssetsCache.AttachmentParts>();
		customPartsSet_ = new Dictionary<string, AvatarAssetsCache.AttachmentParts>();

		loadResourceHashNames_ = new List<int>();
		loadStateNames_ = new List<string>();

		// The viewer selector later picks clip names from the loaded blend parts.
		animSelect_ = new AnimationSelectorViewer();
	}

    /// <summary>
    /// 外部呼び出し用にダミーで定義
    /// </summary>
    /// <param name="accessoryList"></param>
	protected override void convertAccessoryToAttach(List<string> accessoryList){
	}

	~AvatarBuilderViewer()
	{
	}

	// アバター生成処理
	private IObservable<UnityEngine.GameObject> createAvatarLoadStream(
		string chrPartsId,
		string armId,
		string legId,
		string shortWeaponId,
		string longWeaponId,
		string[] accessoryIds,
		string[] otherAttachmentIds,
		string[] customPartsIds,
		string spSkillId,
		string[] animStateNames,
		AvatarSetting setting,
		bool isHQShadow)
	{
		// Set when the stream is created, not when it is subscribed.
		currentSetting_ = setting;

		return Observable.Create<UnityEngine.GameObject>(obs =>
		{
			// Each subscription first releases the previous avatar, so subscribing again rebuilds
			// it.
			releaseAvatar();

			// ロードリスト生成
			var partsIdsList = new List<string>();
			// These three ids are required; the exceptions are thrown during subscription, before
			// any load starts.
			if (string.IsNullOrEmpty(chrPartsId))
			{
				throw new System.Exception("chrIdが存在しません");
			}
			partsIdsList.Add(chrPartsId);
			if (string.IsNullOrEmpty(armId))
			{
				throw new System.Exception("armIdが存在しません");
			}
			partsIdsList.Add(armId);
			if (string.IsNullOrEmpty(legId))
			{
				throw new System.Exception("legIdが存在しません");
			}
			partsIdsList.Add(legId);

			// Attachments are loaded in this order: short weapon, long weapon, skill, accessories,
			// custom parts, then part-dependent attachments.
			var attachmentIdsList = new List<string>();
			if (!string.IsNullOrEmpty(shortWeaponId))
			{
				attachmentIdsList.Add(shortWeaponId);
			}
			if(!string.IsNullOrEmpty(longWeaponId)){
				attachmentIdsList.Add(longWeaponId);
			}
			if(!string.IsNullOrEmpty(spSkillId)){
				attachmentIdsList.Add(spSkillId);
			}

			foreach (var accessoryId in accessoryIds)
			{
				if (string.IsNullOrEmpty(accessoryId))
				{
					continue;
				}
				attachmentIdsList.Add(accessoryId);
			}

			foreach (var parts in customPartsIds)
			{
				if (string.IsNullOrEmpty(parts))
				{
					continue;
				}
				attachmentIdsList.Add(parts);
			}

			foreach (var attach in otherAttachmentIds)
			{
				if (string.IsNullOrEmpty(attach))
				{
					continue;
				}
				attachmentIdsList.Add(attach);
			}

			// ロード開始
			var cache = Singleton<AvatarAssetsCacheViewer>.Instance;
			UnityEngine.RuntimeAnimatorController ctrl = null;

			// Starts out holding release, so disposing before completion releases partly loaded
			// assets; it can be reassigned at the end.
			var subscriptionRelease = new MultipleAssignmentDisposable();
			subscriptionRelease.Disposable = Disposable.Create(release);

			// Each stage stores its subscription here, so disposing the composite cancels
			// whichever stage is still pending.
			var subscriptionAttachmentParts = new SingleAssignmentDisposable();
			var subscriptionHumanoidAvatarPrefab = new SingleAssignmentDisposable();
			var subscriptionAnimation = new SingleAssignmentDisposable();
			var subscriptionAllParts = new SingleAssignmentDisposable();
			var subscriptionShadow = new SingleAssignmentDisposable();

			return new CompositeDisposable(
				subscriptionRelease,
				subscriptionAllParts,
				subscriptionAnimation,
				subscriptionAttachmentParts,
				subscriptionHumanoidAvatarPrefab,

				cache.loadAnimatorController().Subscribe(
				controller =>
				{
					// The controller is captured for setupAvatar in the innermost stage.
					ctrl = controller;
					Observable.ReturnUnit().Subscribe(a =>
					{
						subscriptionShadow.Disposable = cache.loadShadow(isHQShadow).Subscribe(
							shadow =>
							{
								// すべてのパーツテクスチャを読み込む
								subscriptionAllParts.Disposable = cache.loadAllParts(
									partsIdsList.ToArray()).Subscribe(
									blendParts =>
									{
										// 判定用
										loadResourceHashNames_.AddRange(partsIdsList.Select(i => i.GetHashCode()));

										// 流出パーツから再生するアニメーションを検索し, クリップ名の決定
										var clipNames = animSelect_.getAnimClipPairs(
											setting, animStateNames, 0, blendParts,
											shortWeaponId, longWeaponId, spSkillId);

										// Clip names depend on the loaded blend parts and the
										// weapon and skill ids, so animations can only load after
										// the parts.
										subscriptionAnimation.Disposable = cache.loadAnimations(clipNames).Subscribe(
											animations =>
											{
												// アニメーション名の取得
												loadResourceHashNames_.AddRange(clipNames.Select(i => i.GetHashCode()));

												subscriptionHumanoidAvatarPrefab.Disposable =
													cache.loadHumanoidAvatarPrefab().Subscribe(
													humanoid =>
													{
														// すべてのアタッチメントパーツを読み込む
														subscriptionAttachmentParts.Disposable = cache.loadAllAttachmentParts(
															attachmentIdsList.ToArray()).Subscribe(
															attaches =>
															{
																// Hash codes of the part ids, clip names and
																// attachment ids are recorded in
																// loadResourceHashNames_ as each stage finishes.
																loadResourceHashNames_.AddRange(attachmentIdsList.Select(i => i.GetHashCode()));

																// 機体設定 (ハンド・レッグで読み込んだ機体が反映される可能性あり)
																setupAvatar(blendParts, attaches, animations, ctrl, setting, shadow);

																// Humanoid settings take the Unity avatar from the
																// humanoid prefab's Animator; other settings build a
																// generic avatar from the avatar's GameObject
																// instead.
																if (setting.IsHumanoid)
																{
																	AvatarProvider.setAvatarAlpha(1f);

																	UnityEngine.Avatar unityAvatar =
																		humanoid.GetComponent<UnityEngine.Animator>().avatar;

																	if (AvatarProvider.BodyAnimator != null)
																	{
																		AvatarProvider.BodyAnimator.avatar = unityAvatar;
																	}
																}

																else
																{
																	UnityEngine.Avatar genericAvatar =
																		Core.Mesh.SkinMeshUtility.createGenericAvatar(
																			AvatarProvider.Avatar.gameObject);

																	AvatarProvider.BodyAnimator.avatar = genericAvatar;
																}

																// Replacing release with an empty disposable keeps
																// the built avatar when the subscription is later
																// disposed.
																subscriptionRelease.Disposable = Disposable.Empty;

																// Emits the root once; no completion is signalled.
																obs.OnNext(AvatarRoot);
															});
													});
											});
									});
							});
					});
				}));
		});
	}
}
