/*
 * Extends the scenario player for debug playback. Serialized fields let the inspector force a
 * script to run without input, preset which choice is picked, set the fast-play frame wait and set
 * the message speed. While isForceStream_ is on, click checks, message waits, choice prompts and
 * the effective stage's advance callback all behave as if the user had acted. Layout prefabs load
 * asynchronously under the request's layouter parent or the viewer's transform. Errors from script
 * setup reach OnErrorCallback before the base error handling runs.
 */
using System.Reflection;
using UnityEngine;
using UniRx;
using FunctionUtil;
using PageCommon;

namespace Scenario {
	/// <summary>
	/// シナリオスクリプト再生プレイヤー.デバッグ用拡張.
	/// </summary>
	public class ScenarioPlayerDebug : ScenarioPlayer {
		/// <summary>
		/// When true, clicks, message waits and choice prompts all pass without user input.
		/// </summary>
		[SerializeField]bool isForceStream_ = false;
		/// <summary>
		/// Choice picked when isForceStream_ is on; a value not below the number of choices falls
		/// back to 0, e.g. 3 with two choices picks 0.
		/// </summary>
		[SerializeField]int forceSelectIdx_ = 0;
		/// <summary>
		/// Exposed as FastPlayWaitFrame.
		/// </summary>
		[SerializeField]int ctrlSkipWaitFrame_ = 0;
		/// <summary>
		/// Written into the message settings only after open() has finished.
		/// </summary>
		[SerializeField]float messageSpeed_ = 1.0f;
		public bool IsForceStream { get { return this.isForceStream_; } set { this.isForceStream_ = value; } }
		public int ForceSelectIdx { get { return this.forceSelectIdx_; } set { this.forceSelectIdx_ = value; } }
		public int CtrlSkipWaitFrame {get {return this.ctrlSkipWaitFrame_;} set { this.ctrlSkipWaitFrame_ = value; }}
		/// <summary>
		/// Read by setupKite, so it must be set before setup runs.
		/// </summary>
		public string TargetDirName { get; set; }
		public System.Action<string> OnErrorCallback { get; set; }
		/// <summary>
		/// Parent for new layout prefabs when the request gives no layouterParent.
		/// </summary>
		protected override Transform RootTransform {
			get { return AliceScriptViewer.Instance.transform; }
		}
		protected override int FastPlayWaitFrame {
			get { return ctrlSkipWaitFrame_; }
		}

		/// <summary>
		/// Passes onErrorExit as the error handler, so setup failures also reach OnErrorCallback.
		/// </summary>
		protected override System.Collections.IEnumerator setupKite() {
			return this.kitePlayer_.setup(
					this.request_.scriptId
					, this.isUseCache_
					, this.request_.constValue
					, this.TargetDirName
					, this.onErrorExit
			);
		}
		protected override void onErrorExit(string errorMsg) {
			if (null != this.OnErrorCallback) {
				this.OnErrorCallback(errorMsg);
			}
			base.onErrorExit(errorMsg);
		}
		/// <summary>
		/// Forwards every value the base coroutine yields, so the debug speed is applied only after
		/// the whole base setup has run.
		/// </summary>
		protected override System.Collections.IEnumerator open() {
			var itr = base.open();
			while (itr.MoveNext()) {
				yield return itr.Current;
			}
			this.messageSetting_.msgSetting.messageSpeed = this.messageSpeed_;
		}
		protected override void Update() {
			base.Update();
		}
		/// <summary>
		/// Uses the regular garbage collector's unload in place of the base unload.
		/// </summary>
		protected override void unloadResources() {
			RegularGarbageCollector.unloadResources();
		}

		#region SelectCommand
		/// <summary>
		/// Shows the choices, records each button label, optionally forces a choice, then waits for
		/// a selection. It logs the chosen label and yields the selected id as the coroutine's last
		/// value.
		/// </summary>
		protected override System.Collections.IEnumerator showSelectCommand() {
			if(null == this.commandSelector_) {
				yield break;
			}
			this.commandSelector_.show();
			// Labels are read before any forced decision so the chosen text can go to the backlog;
			// a button with no Text child leaves its entry null.
			var btnText = new string[this.commandSelector_.SelectCount];
			for(int idx = 0; idx < btnText.Length; ++idx) {
				var buttonEx = this.commandSelector_.getButton(idx);
				if(null != buttonEx) {
					var cmponent = buttonEx.GetComponentInChildren<UnityEngine.UI.Text>();
					if(null != cmponent) {
						btnText[idx] = cmponent.text;
					}
				}
			}
			if(this.isForceStream_) {
				int select = this.forceSelectIdx_;
				if(this.commandSelector_.SelectCount <= this.forceSelectIdx_) {
					select = 0;
				}
				this.commandSelector_.onDecide(select);	//選択強制.
			}
			// Polls once per frame until the selector reports a choice.
			while(!this.commandSelector_.IsSelected) {
				yield return 0;
			}
			if(null != this.curMsgWindow_) {
				this.logList_.Add(new LogData(btnText[this.commandSelector_.SelectedId], this.messageSetting_.msgSetting, false));
			}
			yield return this.commandSelector_.SelectedId;
		}
		#endregion	//SelectCommand

		#region create layouter
		/// <summary>
		/// Cancels any load still running and resolves the name through the parts table. It then
		/// loads and instantiates the prefab in place of the current layout. The loop at the end
		/// keeps the coroutine alive until the callback that clears layout_.disp and loading has
		/// run, which happens on completion or when the load is disposed from outside.
		/// </summary>
		protected override System.Collections.IEnumerator createLayouter(ScrArg arg) {
			bool loading = true;
			if(null != this.layout_.disp) {
				this.layout_.disp.Dispose();
				this.layout_.disp = null;
			}
			var layouotName = arg.Str;
			//ここでアドレスを取得している.
			var tbl = Singleton<Scenario_PartsTableAccessor>.Instance;
			if(tbl.containsKey(layouotName)) {
				layouotName = tbl.getPrefab(layouotName);
			}
			// Stored in layout_.disp so the next call can cancel this load; the composite it holds
			// also contains it, so disposing it ends the whole group.
			var disposer = new UniRx.SingleAssignmentDisposable();
			this.layout_.disp = disposer;
			disposer.Disposable = new UniRx.CompositeDisposable(
					SceneResources.loadAsync<GameObject>(layouotName)
					.Subscribe((prefab) => {
						if(null != prefab) {
							var instance = GameObject.Instantiate(prefab) as GameObject;
							// Keeps local values when reparenting, then resets position and scale
							// so the layout sits at the parent's origin.
							instance.transform.SetParent((null != this.request_.layouterParent) ? this.request_.layouterParent.transform : this.RootTransform, false);
							instance.transform.localPosition = Vector3.zero;
							instance.transform.localScale = Vector3.one;
							// The old layout is destroyed only after the new prefab has loaded, so
							// the previous layout stays until the swap.
							if(null != this.layout_.cmpt && null != this.layout_.cmpt.gameObject) {
								GameObject.Destroy(this.layout_.cmpt.gameObject);
							}
							this.layout_.cmpt = instance.GetComponent<AliceLayoutComponents>();
							this.setupLayoutComponent();
						}
					}, () => {
						// Completion disposes the group, which runs the callback below and ends
						// the wait loop.
						disposer.Dispose();
					})
				,disposer
				,UniRx.Disposable.Create(() => {
					this.layout_.disp = null;
					loading = false;
				})
			);
			while(loading) {
				yield return null;
			}
		}
		#endregion	//create layouter

		#region 選択と次のメッセージ要求定義
		protected override bool isClick() {
			bool isClick = base.isClick();	//基の判定.
			return isClick || this.isForceStream_;	//指定されて居れば常にtrue.
		}
		/// <summary>
		/// Waits to advance past a message. It ends on a click, a forced stream or an auto-play
		/// timeout, but keeps waiting while the backlog is shown. The auto-play time comes from the
		/// message's word length.
		/// </summary>
		protected override System.Collections.IEnumerator processNextWait(string msg) {
			//レイアウト不良.skip.
			if(null == this.layout_.cmpt) {
				yield break;
			}
			var autoPlaySec = this.getAutoFeedInterval(Util.getWordLength(msg));
			var showNextIcon = this.messageSetting_.showNextIcon;
			// A negative autoNextSec turns auto feed off; 0 or more turns it on.
			bool isAutoNext = (0.0f <= this.messageSetting_.autoNextSec);
			var waitFeedIcon = this.waitSec(this.messageSetting_.autoNextSec, this.moveAutoIcon);
			var autoPlay = this.waitSec(autoPlaySec, null);
			while((!this.isForceStream_ && !this.isClick() && !this.isAutoPlayNext(autoPlay, isAutoNext)) || (null != this.log_ && this.log_.IsVisibled)) {	//終了条件.
				//バックログ再生中は再生しない.
				if(this.curMsgWindow_.IsPaused && !(null != this.log_ && this.log_.IsVisibled)) {
					//再生中の場合の処理.
					this.setupNextIcon(showNextIcon && !isAutoNext);//再生中.
					this.setupAutoIcon(showNextIcon && isAutoNext);
					// The feed-icon timer only steps while the window is paused; once it runs out,
					// auto feed ends the wait.
					if(isAutoNext && !waitFeedIcon.MoveNext()) {	//自動送り管理.
						break;													//自動送りの場合には終了.
					}
				}
				yield return null;
			}
			// Both icons are hidden on every exit, whether by click, forced stream or auto feed.
			this.setupNextIcon(false);
			this.setupAutoIcon(false);
		}
		#endregion	//選択と次のメッセージ要求定義

		#region 命令
		/// <summary>
		/// Registers the same script name in zero-, one- and two-argument forms.
		/// </summary>
		protected override void bind(ref FunctionUtil.FunctionBinder binder) {
			base.bind(ref binder);
			binder.bind("overroadTest", new FunctionBinder.Proxy00.FType(this.overroadTest));
			binder.bindSA("overroadTest", new FunctionBinder.Proxy01.FType(this.overroadTest));
			binder.bindSA("overroadTest", new FunctionBinder.Proxy02.FType(this.overroadTest));
		}
		/// <summary>
		/// Finds the camera node by its hashed argument, then creates the stage object
		/// asynchronously. Once the object exists, its EffectiveStage gets the node's camera and an
		/// advance check that is always true under a forced stream.
		/// </summary>
		protected override void createEffectiveStageAsync(ScrArg argHandleId, ScrArg argPrefabName, ScrArg argNodeId, ScrArg argCamNode) {
			var nodeObj = this.findNode(Util.convArgtoHash(argCamNode));
			if(null == nodeObj) {
				Diagnostics.Error.stop(MethodBase.GetCurrentMethod().Name +" "+ argCamNode.Str +"が見つかりません。");
			}
			var camNode = nodeObj.GetComponent<ScenarioNode>();
			if(null == nodeObj) {
				Diagnostics.Error.stop(MethodBase.GetCurrentMethod().Name +" ScenarioNodeが取得できません。");
			}
			this.createObjectAsync(
					Util.convArgtoHash(argHandleId)
					, argPrefabName.Str
					, Util.convArgtoHash(argNodeId)
					, (any) => {
						var stg = any.Obj.GetComponent<EffectiveStage>();
						if(null == stg) {
							Diagnostics.Error.stop(MethodBase.GetCurrentMethod().Name +" EffectiveStageを取得できません。");
						}
						stg.setup(
								camNode.Leaf.GetComponentInChildren<Camera>()
								,camNode
								,() => {
									return this.isForceStream_ ? true : this.isClick();
								}
						);
					}
					,Character.AnyObject.ObjType.EStage
			);
		}
		private void overroadTest() {
		}
		private void overroadTest(ScrArg a) {
		}
		private void overroadTest(ScrArg a, ScrArg b) {
		}
		#endregion	//命令
	}
}
