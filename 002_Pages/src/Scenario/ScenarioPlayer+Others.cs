/*
 * Builds and tears down scenario objects other than character avatars: empty and prefab-based
 * nodes, message windows, effective stages and titles, text systems, and one shared dynamic
 * accessory root. Script-facing overloads take ScrArg values, hash them with Util.convArgtoHash or
 * CRC32, and pass them on to typed methods. Prefab objects go through createObjectBase, which
 * registers each AnyObject in otherModels_ under its handle and keeps its dispose field non-null
 * while the object loads. Each asynchronous load is held in a disposable that clears itself on
 * completion, so waitAsync and waitParentAsync can poll every frame until the tracked loads in
 * this player or its parent have finished.
 */
namespace Scenario
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using Diagnostics;
	using Character;
	using TextSystem;
	using UniRx;
	using UnityEngine;
	using PMath;
	using Avatar = Scenario.Character.Avatar;

	/// <summary>
	/// キャラアバター以外に、ノードやメッセージウィンドウ等の生成を扱う関数群
	/// </summary>
	public partial class ScenarioPlayer : ScenarioPlayerBase
	{
		#region createNodeObject
		/// <summary>
		/// ノードを作成する。
		/// </summary>
		/// <returns>The node object.</returns>
		/// <param name="handleId">Handle identifier.</param>
		/// <param name="prefabName">Prefab name.</param>
		/// <param name="nodeId">Node name.</param>
		/// <param name="rootName">Root name.</param>
		protected IEnumerator createNodeObject(uint handleId, string prefabName, string nodeId, string rootName)
		{
			// The completion callback passed to createObjectBase clears this flag, and the loop
			// yields one frame at a time until then, so a caller can yield on this coroutine to
			// wait until the node has loaded.
			bool loading = true;
			createObjectBase(handleId, prefabName, CRC32.compute(nodeId), nodeId, rootName, (_) => { loading = false; }, Character.AnyObject.ObjType.Node);
			while (loading) {
				yield return null;
			}
		}
		protected void createNodeObjectAsync(ScrArg argHandleId, ScrArg argPrefabName, ScrArg argNodeId, ScrArg argRootName)
		{
			createNodeObjectAsync(
				Util.convArgtoHash(argHandleId),
				argPrefabName.Str,
				argNodeId.Str,
				argRootName.Str
			);
		}
		/// <summary>
		/// Returns immediately. The node id is hashed with CRC32 here, and the optional action runs
		/// once loading completes.
		/// </summary>
		protected void createNodeObjectAsync(uint handleId, string prefabName, string nodeId, string rootName, Action<AnyObject> action = null)
		{
			createObjectBase(handleId, prefabName, CRC32.compute(nodeId), nodeId, rootName, action, Character.AnyObject.ObjType.Node);
		}
		protected void createNodeEmpty(ScrArg nodeId, ScrArg rootName)
		{
			createNodeEmpty(nodeId.Str, rootName.Str);
		}
		/// <summary>
		/// Unlike the prefab path, this node is built synchronously, so it can be used as soon as
		/// the method returns.
		/// </summary>
		protected void createNodeEmpty(string nodeId, string rootName)
		{
			GameObject root = findRootSystem(rootName);
			if (null == root) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " " + rootName + "が見つかりません。");
			}
			GameObject node = new GameObject(nodeId);
			node.transform.SetParent(root.transform, false);
			// If the root has a RectTransform, the new node gets one that fills its parent:
			// anchors from 0 to 1 with a zero sizeDelta make its rect match the parent's, centered
			// by the 0.5 pivot.
			RectTransform r = root.GetComponent<RectTransform>();
			node.transform.localPosition = Vector3.zero;
			if (null != r) {
				RectTransform n = node.AddComponent<RectTransform>();
				n.pivot = new Vector2(0.5f, 0.5f);
				n.anchorMin = Vector2.zero;
				n.anchorMax = Vector2.one;
				n.anchoredPosition = Vector2.zero;
				n.sizeDelta = Vector2.zero;
			}
			PageCommon.ScenarioNode sn = node.AddComponent<PageCommon.ScenarioNode>();
			sn.refresh();
			// The destroy callback unregisters the node by the CRC32 of the GameObject's name at
			// destruction time, which is the nodeId given here unless the object is renamed.
			sn.setDestroyCallback((gameObject) => {
				remNode(CRC32.compute(gameObject?.name));
			});
			addNode(node);

			node.AddComponent<NodeAttribute>();
		}
		#endregion createNodeObject

		#region createObjectBase
		/// <summary>
		/// Starts loading a prefab under a chosen parent and registers it under handleId. The
		/// action runs only after loading completes, so callers that need the object must either
		/// use the action or wait.
		/// </summary>
		protected void createObjectBase(uint handleId, string prefabName, uint nodeId, string nodeName, string rootName, Action<AnyObject> action, AnyObject.ObjType objType)
		{
			// パーツ取得のメソッドで取れなかった場合、そのまま使用する。
			uint prefabHash = CRC32.compute(prefabName);
			// The lookup key is the CRC32 of prefabName, so the same string serves either as a
			// parts-table key or as a literal prefab name.
			if (Singleton<Scenario_PartsTableAccessor>.Instance.containsKeyHash(prefabHash)) {
				prefabName = Singleton<Scenario_PartsTableAccessor>.Instance.getPrefab(prefabHash);
			}

			Character.AnyObject any = new Character.AnyObject();

			// A handleId can own only one object at a time. Call destroyObject before reusing a
			// handle.
			if (otherModels_.ContainsKey(handleId)) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " " + handleId + "は既に登録済みです。handleIdを変更するか、別のhandleIdを指定してください。");
			}

			GameObject target = null;
			bool createNode = false;
			// Message windows always go under the layout's MessageWindowBase. Other types go under
			// the named root when rootName is non-empty, or else under the existing node found by
			// nodeId, using its ScenarioNode Leaf when there is one. Only the first two cases
			// register the new object as a node.
			if (objType == Character.AnyObject.ObjType.MsgWindow) {
				target = layout_.cmpt?.MessageWindowBase;
				createNode = true;
			} else {
				createNode = !string.IsNullOrEmpty(rootName);
				if (createNode) {
					target = findRootSystem(rootName);
				} else {
					target = findNode(nodeId);
					if (null != target) {
						PageCommon.ScenarioNode sn_ = target.GetComponent<PageCommon.ScenarioNode>();
						target = null == sn_ ? target : sn_.Leaf.gameObject;
					}
				}
			}
			if (null == target) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " ノードが存在しません");
			}

			// any.dispose stays non-null for the whole load. waitAsync polls it, and the final
			// Disposable.Create entry resets it to null when the composite is disposed.
			SingleAssignmentDisposable dispoise = new SingleAssignmentDisposable();
			any.destroy();
			any.dispose = dispoise;
			dispoise.Disposable = new CompositeDisposable(
				any.create(prefabName, nodeId, target, objType).Subscribe(
					(_) => { },
					(a) => Error.stop("オブジェクトの生成に失敗\n" + a.Message),
					() => {
						if (createNode) {
							any.Obj.name = nodeName;
							addNode(any.Obj);
						}
						if (null != action) {
							action(any);
						}
						// Disposing dispoise on completion disposes the composite it holds. That
						// ends the subscription and clears any.dispose, which marks the load as
						// finished.
						dispoise.Dispose();
					}
				),
				dispoise,
				Disposable.Create(() => {
					any.dispose = null;
				})
			);

			// The handle is registered as soon as the load starts, not when it finishes, so
			// destroyObject can reach the object while it is still loading.
			otherModels_.Add(handleId, any);
		}
		private void destroyObject(ScrArg argHandleId)
		{
			destroyObject(Util.convArgtoHash(argHandleId));
		}
		/// <summary>
		/// An unknown handle is ignored. Node objects are unregistered by their NodeId. Message
		/// windows are handed to the layout when there is one, and otherwise unregistered as nodes.
		/// Other types are only destroyed. The entry is then dropped from otherModels_ and
		/// inputChecker_, which frees the handle for reuse.
		/// </summary>
		protected void destroyObject(uint handleId)
		{
			if (!otherModels_.ContainsKey(handleId)) return;
			if (otherModels_[handleId] != null) otherModels_[handleId].destroy();
			if (otherModels_[handleId].Type == Character.AnyObject.ObjType.Node) {
				remNode(otherModels_[handleId].NodeId);
			} else if (otherModels_[handleId].Type == Character.AnyObject.ObjType.MsgWindow) {
				if (null != layout_.cmpt) {
					layout_.cmpt.remMsgWnd(otherModels_[handleId].Obj);
				} else {
					remNode(otherModels_[handleId].NodeId);
				}
			}
			otherModels_.Remove(handleId);
			inputChecker_.remove(handleId);
		}
		/// <summary>
		/// The camera node must already exist and carry a ScenarioNode. After the stage prefab
		/// loads, its EffectiveStage gets the first Camera under that node's Leaf, and a click
		/// check that calls isClick.
		/// </summary>
		protected virtual void createEffectiveStageAsync(ScrArg argHandleId, ScrArg argPrefabName, ScrArg argNodeId, ScrArg argCamNode)
		{
			GameObject camNodeParent = findNode(Util.convArgtoHash(argCamNode));
			if (null == camNodeParent) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " " + argCamNode.Str + "が見つかりません。");
			}
			PageCommon.ScenarioNode camNode = camNodeParent.GetComponent<PageCommon.ScenarioNode>();
			if (null == camNode) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " ScenarioNodeが取得できません。");
			}
			createObjectAsync(
				Util.convArgtoHash(argHandleId),
				argPrefabName.Str,
				Util.convArgtoHash(argNodeId),
				(any) => {
					EffectiveStage es = any.Obj.GetComponent<EffectiveStage>();
					if (null == es) {
						Error.stop(MethodBase.GetCurrentMethod().Name + " EffectiveStageを取得できません。");
					}
					es.setup(camNode.Leaf.GetComponentInChildren<Camera>(), camNode, () => isClick());
				},
				Character.AnyObject.ObjType.EStage
			);
		}
		/// <summary>
		/// This and the stage commands below resolve the handle through getLinkedOtherModels and
		/// require its object to carry an EffectiveStage component.
		/// </summary>
		private void addAnimEffectiveStage(ScrArg argHandleId, ScrArg argTarget, ScrArg argAnimId)
		{
			Character.AnyObject any = getLinkedOtherModels(Util.convArgtoHash(argHandleId));
			if (any == null) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " " + argHandleId.Str + "が見つかりません。");
			}
			EffectiveStage es = any.Obj.GetComponent<EffectiveStage>();
			if (null == es) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " EffectiveStageを取得できません。");
			}
			es.addAnim(argTarget.I32, argAnimId.Str);
		}
		private void clearAnimEffectiveStage(ScrArg argHandleId, ScrArg argTarget)
		{
			Character.AnyObject any = getLinkedOtherModels(Util.convArgtoHash(argHandleId));
			if (any == null) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " " + argHandleId.Str + "が見つかりません。");
			}
			EffectiveStage es = any.Obj.GetComponent<EffectiveStage>();
			if (null == es) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " EffectiveStageを取得できません。");
			}
			es.clearAnim(argTarget.I32);
		}
		private void setActorEffectiveStageAsync(ScrArg argHandleId, ScrArg argCharaHandle)
		{
			Character.AnyObject any = getLinkedOtherModels(Util.convArgtoHash(argHandleId));
			if (any == null) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " " + argHandleId.Str + "が見つかりません。");
			}
			EffectiveStage es = any.Obj.GetComponent<EffectiveStage>();
			if (null == es) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " EffectiveStageを取得できません。");
			}
			Avatar a = getLinkedAvatarModels(Util.convArgtoHash(argCharaHandle));
			if (a == null) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " " + argCharaHandle.Str + "が見つかりません。");
			}
			Chara_BaseTableAccessor cba = Singleton<Chara_BaseTableAccessor>.Instance;
			// The load slot key is the CRC32 of the stage handle string followed by the character
			// handle string, so each stage and character pair has its own slot.
			uint handle = CRC32.compute(argHandleId.Str + argCharaHandle.Str);
			if (!texLoadHandle_.ContainsKey(handle)) {
				texLoadHandle_.Add(handle, new SerialDisposable());
			}
			SingleAssignmentDisposable dispoise = new SingleAssignmentDisposable();
			// Assigning to the pair's SerialDisposable disposes any earlier load still running for
			// the same pair, so only the newest request stays active.
			texLoadHandle_[handle].Disposable = dispoise;
			dispoise.Disposable = new CompositeDisposable(
				es.setActor(new Avatar[] { a }, new uint[] { cba.getExActressId(a.CharaBaseId) }).Subscribe(
					(_) => { },
					(aa) => Error.stop("オブジェクトの生成に失敗\n" + aa.Message),
					() => {
						dispoise.Dispose();
					}
				),
				dispoise,
				Disposable.Create(() => {
					// When the composite is disposed, on completion or when it is replaced, the
					// key and this disposable are passed to clearTexLoadHandle.
					clearTexLoadHandle(handle, dispoise);
				})
			);
		}
		/// <summary>
		/// Follows the same flow as setActorEffectiveStageAsync, but for exactly two characters.
		/// Their avatars and ex-actress ids go to setActor in argument order, and the slot key
		/// hashes all three handle strings.
		/// </summary>
		private void setDuoActorEffectiveStageAsync(ScrArg argHandleId, ScrArg argCharaHandle0, ScrArg argCharaHandle1)
		{
			Character.AnyObject any = getLinkedOtherModels(Util.convArgtoHash(argHandleId));
			if (any == null) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " " + argHandleId.Str + "が見つかりません。");
			}
			EffectiveStage es = any.Obj.GetComponent<EffectiveStage>();
			if (null == es) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " EffectiveStageを取得できません。");
			}
			uint[] charaHandle = {
				Util.convArgtoHash(argCharaHandle0),
				Util.convArgtoHash(argCharaHandle1)
			};
			Avatar[] avatar = new Avatar[charaHandle.Length];
			uint[] exActressId = new uint[charaHandle.Length];
			Chara_BaseTableAccessor cba = Singleton<Chara_BaseTableAccessor>.Instance;
			for (int i = 0; i < charaHandle.Length; ++i) {
				avatar[i] = getLinkedAvatarModels(charaHandle[i]);
				if (avatar[i] == null) {
					Error.stop(MethodBase.GetCurrentMethod().Name + " 第二,第三引数が不正です。");
				}
				exActressId[i] = cba.getExActressId(avatar[i].CharaBaseId);
			}
			uint handle = CRC32.compute(argHandleId.Str + argCharaHandle0.Str + argCharaHandle1.Str);
			if (!texLoadHandle_.ContainsKey(handle)) {
				texLoadHandle_.Add(handle, new SerialDisposable());
			}
			SingleAssignmentDisposable dispoise = new SingleAssignmentDisposable();
			texLoadHandle_[handle].Disposable = dispoise;
			dispoise.Disposable = new CompositeDisposable(
				es.setActor(avatar, exActressId).Subscribe(
					(_) => { },
					(a) => Error.stop("オブジェクトの生成に失敗\n" + a.Message),
					() => {
						dispoise.Dispose();
					}
				),
				dispoise,
				Disposable.Create(() => {
					clearTexLoadHandle(handle, dispoise);
				})
			);
		}
		private IEnumerator playEffectiveStage(ScrArg argHandleId)
		{
			Character.AnyObject any = getLinkedOtherModels(Util.convArgtoHash(argHandleId));
			if (any == null) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " " + argHandleId.Str + "が見つかりません。");
			}
			EffectiveStage es = any.Obj.GetComponent<EffectiveStage>();
			if (null == es) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " EffectiveStageを取得できません。");
			}
			bool isAnim = true;
			// isAnim clears on the first value from play. The loop also ends if AnimHandle is set
			// to null, so the coroutine waits for whichever happens first.
			es.AnimHandle = es.play()
				.Subscribe(
					(_) => { isAnim = false; },
					(a) => Error.stop("オブジェクトの生成に失敗\n" + a.Message)
				);

			while (null != es.AnimHandle && isAnim) {
				yield return null;
			}
		}
		private void createEffectiveTitleAsync(ScrArg argHandleId, ScrArg argPrefabName, ScrArg argNodeId)
		{
			createObjectAsync(
				Util.convArgtoHash(argHandleId),
				argPrefabName.Str,
				Util.convArgtoHash(argNodeId),
				null,
				Character.AnyObject.ObjType.ETitle
			);
		}
		/// <summary>
		/// Unlike playEffectiveStage, this does not wait. The message string and the F value of
		/// argSec go to play, and the subscription is kept in AnimHandle.
		/// </summary>
		private void playEffectiveTitle(ScrArg argHandleId, ScrArg argMsg, ScrArg argSec)
		{
			EffectiveTitle et = getLinkedOtherModels(Util.convArgtoHash(argHandleId))?.Obj?.GetComponent<EffectiveTitle>();
			if (null == et) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " EffectiveTitleを取得できません。");
			}
			et.AnimHandle = et.play(argMsg.Str, argSec.F)
				.Subscribe(
					(_) => { },
					(a) => Error.stop("オブジェクトの生成に失敗\n" + a.Message)
				);
		}
		#endregion createObjectBase

		#region createDyanmicAccessory
		/// <summary>
		/// Only one DynamicAccessory root may exist at a time. Avatars already in avatarModels_ are
		/// linked to it when it is created.
		/// </summary>
		private void createDynamicAccessory()
		{
			if (null != dynamicAccessory_) {
				Error.stop("DynamicAccessoryは既に存在します。");
			}
			GameObject go = new GameObject("DynamicAccessory");
			go.transform.localPosition = Vector3.zero;
			dynamicAccessory_ = go.AddComponent<DynamicAccessory.Root>();
			// 既に読み込まれたキャラ用に作成する
			foreach (KeyValuePair<uint, Avatar> m in avatarModels_) {
				m.Value.setDynamicAccessory(dynamicAccessory_);
			}
		}
		/// <summary>
		/// Does nothing when no root exists. Otherwise it releases the root's resources, destroys
		/// its GameObject and clears the field, so createDynamicAccessory can run again.
		/// </summary>
		private void destoryDynamicAccessory()
		{
			// 全てのリソースを削除
			if (null != dynamicAccessory_) {
				dynamicAccessory_.destroy();
				GameObject.Destroy(dynamicAccessory_.gameObject);
				dynamicAccessory_ = null;
			}
		}
		private void requestDynamicAccessory(ScrArg argId)
		{
			if (null == dynamicAccessory_) {
				Error.stop("DynamicAccessoryは存在しません。");
			}
			dynamicAccessory_.request(Util.convArgtoHash(argId));
		}
		/// <summary>
		/// Requires createDynamicAccessory to have run first. The pool load is held in
		/// loadDynamicAccessoryDisp_, which is set back to null once the load completes, so
		/// waitAsync can tell it is done.
		/// </summary>
		private void loadDynamicAccessory()
		{
			if (null == dynamicAccessory_) {
				Error.stop("DynamicAccessoryは存在しません。");
			}
			SingleAssignmentDisposable dispoise = new SingleAssignmentDisposable();
			loadDynamicAccessoryDisp_.Disposable = dispoise;
			dispoise.Disposable = new CompositeDisposable(
				dynamicAccessory_.createPool().Subscribe(
					(_) => { },
					(a) => Error.stop("loadDynamicAccessoryに失敗\n" + a.Message),
					() => {
						dispoise.Dispose();
					}
				),
				dispoise,
				Disposable.Create(() => {
					loadDynamicAccessoryDisp_.Disposable = null;
				})
			);
		}
		/// <summary>
		/// This and the following per-avatar commands only resolve the avatar handle and pass the
		/// index, id or action through to the Avatar. An unknown handle is reported through
		/// Error.stop.
		/// </summary>
		private void attachDynamicAccessory(ScrArg argHandleId, ScrArg argIdx, ScrArg argId)
		{
			Avatar a = getLinkedAvatarModels(Util.convArgtoHash(argHandleId));
			if (null == a) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " 指定したハンドルが見つかりません。");
			}
			a.attachDynamicAccessory(argIdx.I32, argId.Str);
		}
		private void removeDynamicAccessory(ScrArg argHandleId)
		{
			Avatar a = getLinkedAvatarModels(Util.convArgtoHash(argHandleId));
			if (null == a) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " 指定したハンドルが見つかりません。");
			}
			a.removeDynamicAccessory();
		}
		private void aportDynamicAccessory(ScrArg argHandleId, ScrArg argIdx)
		{
			Avatar a = getLinkedAvatarModels(Util.convArgtoHash(argHandleId));
			if (null == a) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " 指定したハンドルが見つかりません。");
			}
			a.aportDynamicAccessory(argIdx.I32);
		}
		private void asportDynamicAccessory(ScrArg argHandleId, ScrArg argIdx)
		{
			Avatar a = getLinkedAvatarModels(Util.convArgtoHash(argHandleId));
			if (null == a) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " 指定したハンドルが見つかりません。");
			}
			a.asportDynamicAccessory(argIdx.I32);
		}
		private void actionDynamicAccessory(ScrArg argHandleId, ScrArg argIdx, ScrArg argAction)
		{
			Avatar a = getLinkedAvatarModels(Util.convArgtoHash(argHandleId));
			if (null == a) {
				Error.stop(MethodBase.GetCurrentMethod().Name + " 指定したハンドルが見つかりません。");
			}
			a.actionDynamicAccessory(argIdx.I32, argAction.I32);
		}
		#endregion createDyanmicAccessory

		#region wait
		/// <summary>
		/// Yields one frame at a time while any tracked load in this player is pending: avatar and
		/// other-model loads, added avatar animations, voice and texture loads, emotion, post
		/// effect, BGM and the dynamic accessory pool. Each counts as pending while its disposable
		/// field is non-null.
		/// </summary>
		private IEnumerator waitAsync()
		{
			while (
				avatarModels_.Any((m) => { return null != m.Value.dispose; }) ||
				avatarModels_.Any((m) => { return null != m.Value.addAnimDisp; }) ||
				otherModels_.Any((m) => { return null != m.Value.dispose; }) ||
				voiceLoadHandle_.Any((m) => { return null != m.Value.Disposable; }) ||
				null != emotion_.disp ||
				null != postEffectDisp_ ||
				texLoadHandle_.Any((m) => { return null != m.Value.Disposable; }) ||
				null != loadBGMDisp_.Disposable ||
				null != loadDynamicAccessoryDisp_.Disposable
			) {
				yield return null;
			}
		}
		/// <summary>
		/// Runs the same check against the parent player of request_, and returns at once when
		/// there is no request or no parent.
		/// </summary>
		private IEnumerator waitParentAsync()
		{
			while (
				null != request_?.parent &&
				(
					request_.parent.avatarModels_.Any((m) => { return null != m.Value.dispose; }) ||
					request_.parent.avatarModels_.Any((m) => { return null != m.Value.addAnimDisp; }) ||
					request_.parent.otherModels_.Any((m) => { return null != m.Value.dispose; }) ||
					request_.parent.voiceLoadHandle_.Any((m) => { return null != m.Value.Disposable; }) ||
					null != request_.parent.emotion_.disp ||
					null != request_.parent.postEffectDisp_ ||
					request_.parent.texLoadHandle_.Any((m) => { return null != m.Value.Disposable; }) ||
					null != request_.parent.loadBGMDisp_.Disposable ||
					null != request_.parent.loadDynamicAccessoryDisp_.Disposable
				)
			) {
				yield return null;
			}
		}
		#endregion wait

		#region TextSystem
		/// <summary>
		/// The script arguments are converted before the load starts, and the completion callback
		/// uses these captured values. Once the prefab loads, its Chat component is set up with
		/// request_'s texManager, the two hashed ids, the element maximum and the unique flag.
		/// </summary>
		private void createTextSystemChatAcync(
			ScrArg argHandleId, ScrArg argPrefabName, ScrArg argUserId, ScrArg argPartnerId, ScrArg argElemNumMax, ScrArg argIsUnique, ScrArg argNodeId)
		{
			uint userId = Util.convArgtoHash(argUserId);
			uint partnerId = Util.convArgtoHash(argPartnerId);
			int max = argElemNumMax.I32;
			bool unique = argIsUnique.Bool;
			createObjectAsync(
				Util.convArgtoHash(argHandleId),
				argPrefabName.Str,
				Util.convArgtoHash(argNodeId),
				(any) => {
					Scenario.TextSystem.Chat f = any.Obj.GetComponent<Scenario.TextSystem.Chat>();
					if (null == f) {
						Error.stop(MethodBase.GetCurrentMethod().Name + " TextSystem");
					}
					f.setup(request_.texManager, userId, partnerId, max, unique);
				},
				Character.AnyObject.ObjType.MsgSystem
			);
		}
		/// <summary>
		/// After the prefab loads, its Novel component is set up with request_'s texManager. A
		/// missing component is reported through Error.stop.
		/// </summary>
		private void createTextSystemNovelAcync(ScrArg argHandleId, ScrArg argPrefabName, ScrArg argNodeId)
		{
			createObjectAsync(
				Util.convArgtoHash(argHandleId),
				argPrefabName.Str,
				Util.convArgtoHash(argNodeId),
				(any) => {
					Scenario.TextSystem.Novel f = any.Obj.GetComponent<Scenario.TextSystem.Novel>();
					if (null == f) {
						Error.stop(MethodBase.GetCurrentMethod().Name + " TextSystem");
					}
					f.setup(request_.texManager);
				},
				Character.AnyObject.ObjType.MsgSystem
			);
		}
		#endregion TextSystem
	}
}
