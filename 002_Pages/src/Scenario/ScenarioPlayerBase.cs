/*
 * Runs scenario scripts one at a time through a Kite player, driven by Update rather than by
 * Unity's coroutine scheduler. Callers queue requests. Each frame, Update stops whatever is
 * running, starts only the newest request as a hand-stepped IEnumerator, and advances it by one
 * MoveNext. That play coroutine walks through open, the script update loop and close, with
 * request_ holding the active request for the whole run. forceClose drains close synchronously and
 * resets all state, so it is usable from stop paths and OnDestroy.
 */
namespace Scenario {
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using UniRx;

using Common;
using Common.KiteScript;
using FunctionUtil;

public abstract class ScenarioPlayerBase : MonoBehaviourEx {
	public delegate void Binder(ref FunctionBinder binder);

	/// <summary>
	/// True while a run is in progress or requests are still queued, so it reads true in the frame
	/// a request is added, before Update has started it.
	/// </summary>
	public bool IsPlaying { get { return current_ != null || 0 < scriptRequest_.Count; } }

	/// <summary>
	/// Written only at the end of Update. It reports whether the coroutine was stepped that frame.
	/// </summary>
	public ReactiveProperty<bool> IsPlayingAsObservable { get; } = new ReactiveProperty<bool>();

	public string CurrentScriptId { get { return request_ != null ? request_.scriptId : null; } }

	public OptionParam OptionParam { get { return request_ != null ? request_.optionParam : null; } }

	public TexClusterForImage.ManagerRoot TexManager { get { return request_ != null ? request_.texManager : null; } }

	public void cacheClear()	{ isUseCache_ = false; }

	/// <summary>
	/// Sets stopRequest_ so Update calls stop at most once while newer requests wait for the
	/// current run to end.
	/// </summary>
	public void stop(bool isForceClose = false) {
		stopRequest_ = true;

		if(kitePlayer_ != null) {
			kitePlayer_.stop();
		}
		if(isForceClose) {
			forceClose();
		}
	}

	public void stopAndRequestClear(bool isForceClose = false) {
		scriptRequest_.Clear();
		stop(isForceClose);
	}

	/// <summary>
	/// Copies request_ before stop(true), because forceClose clears it; calling this with nothing
	/// playing dereferences a null request_.
	/// </summary>
	public void stopAndRestart() {
		Request newRequest = new Request(request_);
		stop(true);
		scriptRequest_.Add(newRequest);
	}

	public void request(
			string scriptId,
			Action onFinish = null,
			bool isFade = false,
			bool noFadeOut = false,
			bool isFrameVisible = false,
			TexClusterForImage.ManagerRoot texManager = null,
			string labelId = "",
			Binder additionalBinder = null,
			GameObject layouterParent = null,
			ScenarioPlayer linkedParent = null,
			Dictionary<string, Kite.BCInterpreterBuilder.ConstValue> constValue = null,
			bool isComeback = true,
			uint tipsId = 0,
			bool withForce9x16 = false,
			OptionParam optionParam = null) {
		scriptRequest_.Add(
				new Request(
						linkedParent,
						scriptId,
						labelId,
						onFinish,
						isFade,
						noFadeOut,
						isFrameVisible,
						texManager,
						additionalBinder,
						layouterParent,
						constValue,
						isComeback,
						tipsId,
						withForce9x16,
						optionParam));
	}
	public virtual void pause() {
		isUpdate_ = false;
	}
	public virtual void resume() {
		isUpdate_ = true;
	}
	protected class Request {
		public readonly ScenarioPlayer parent;
		public readonly string scriptId;
		public readonly string labelId;
		public readonly Action onFinish;
		public readonly bool isFade;
		public readonly bool noFadeOut;
		public readonly bool isFrameVisible;
		public readonly TexClusterForImage.ManagerRoot texManager;
		public readonly Binder additionalBinder;
		public readonly GameObject layouterParent;
		public readonly Dictionary<string, Kite.BCInterpreterBuilder.ConstValue> constValue;
		public readonly bool isComeback;
		public readonly uint tipsId;
		public readonly bool withForce9x16;
		public readonly OptionParam optionParam;

		public Request(Request copy) {
			parent = copy.parent;
			scriptId = copy.scriptId;
			labelId = copy.labelId;
			onFinish = copy.onFinish;
			isFade = copy.isFade;
			noFadeOut = copy.noFadeOut;
			isFrameVisible = copy.isFrameVisible;
			texManager = copy.texManager;
			additionalBinder = copy.additionalBinder;
			layouterParent = copy.layouterParent;
			constValue = copy.constValue;
			isComeback = copy.isComeback;
			tipsId = copy.tipsId;
			withForce9x16 = copy.withForce9x16;
			optionParam = copy.optionParam;
		}

		public Request(
				ScenarioPlayer parent,
				string scriptId,
				string labelId,
				Action onFinish,
				bool isFade,
				bool noFadeOut,
				bool isFrameVisible,
				TexClusterForImage.ManagerRoot texManager,
				Binder additionalBinder,
				GameObject layouterParent,
				Dictionary<string, Kite.BCInterpreterBuilder.ConstValue> constValue,
				bool isComeback,
				uint tipsId,
				bool withForce9x16,
				OptionParam optionParam) {
			this.parent = parent;
			this.scriptId = scriptId;
			this.labelId = labelId;
			this.onFinish = onFinish;
			this.isFade = isFade;
			this.noFadeOut = noFadeOut;
			this.isFrameVisible = isFrameVisible;
			this.texManager = texManager;
			this.additionalBinder = additionalBinder;
			this.layouterParent = layouterParent;
			this.constValue = constValue;
			this.isComeback = isComeback;
			this.tipsId = tipsId;
			this.withForce9x16 = withForce9x16;
			this.optionParam = optionParam;
		}
	}

	protected AliceKitePlayerWrapper kitePlayer_;

	/// <summary>
	/// Pending requests. Only the last one is played; Update fires the onFinish of every earlier
	/// one immediately and then clears the list.
	/// </summary>
	protected List<Request> scriptRequest_ = new List<Request>();
	protected bool stopRequest_;
	protected bool isUpdate_ = true;
	protected bool isUseCache_;

	protected Request request_;

	/// <summary>
	/// The running play coroutine, advanced by hand in Update; null when idle.
	/// </summary>
	private IEnumerator current_;
	private LoadingEffect.Handle loadEffect_;

	protected ScenarioPlayerBase() : base() {
	}

	protected abstract AliceKitePlayer.MessageCallback RenderMessage
	{ get; }

	protected abstract Binder FuncBind
	{ get; }

	protected virtual Transform RootTransform
	{ get { return Game.Instance.SafeAreaRect; } }

	protected virtual void Start() {
		kitePlayer_ = new AliceKitePlayerWrapper();
	}

	protected virtual void Update() {
		bool isPlaying = false;

		// With requests A, B, C queued and nothing running, C starts, A and B report finish at
		// once, and the list empties. If a run is active, Update only stops it and waits until it
		// ends.
		if(0 < scriptRequest_.Count) {
			if(current_ != null) {
				if(!stopRequest_) {
					stop();
				}
			} else {
				current_ = play(scriptRequest_.Last());
				stopRequest_ = false;

				for (int i = 0; i < scriptRequest_.Count - 1; ++i) { // last onFinish is handled in the coroutine
					if(scriptRequest_[i].onFinish != null) {
						scriptRequest_[i].onFinish();
					}
				}
				scriptRequest_.Clear();
			}
		}
		if(current_ != null) {
			isPlaying = true;
			// Update never inspects the yielded Current, so yielded objects do not delay this
			// loop; each frame advances one step.
			if(!current_.MoveNext()) {
				current_ = null;
			}
		}

		IsPlayingAsObservable.Value = isPlaying;
	}

	protected virtual void OnDestroy() {
		forceClose();
	}

	protected virtual IEnumerator open() {
		if (request_ == null) {
			yield break;
		}

		IEnumerator e = loadScript();
		while(e.MoveNext()) {
			yield return e.Current;
		}
	}

	/// <summary>
	/// The base close reports finish and unloads resources only for a live request. Because play
	/// nulls request_ afterwards, a later forceClose does not report finish a second time.
	/// </summary>
	protected virtual IEnumerator close(bool forceClose) {
		if(request_ != null) {
			if(request_.onFinish != null) {
				request_.onFinish();
			}

			unloadResources();
		}
		yield break;
	}

	/// <summary>
	/// While paused this returns true without calling the Kite player, so play keeps yielding and
	/// the script is held rather than ended.
	/// </summary>
	protected virtual bool scriptUpdate() { return !isUpdate_ || kitePlayer_.update(); }

	protected virtual void unloadResources() {}

	protected virtual LoadingEffect.Handle onLoadEffect() { return null; }

	private IEnumerator play(Request request) {
		request_ = request;

		IEnumerator eo = open();
		while(eo.MoveNext()) {
			yield return eo.Current;
		}

		while(scriptUpdate()) {
            yield return null;
		}

		IEnumerator ec = close(false);
		while(ec.MoveNext()) {
			yield return ec.Current;
		}

		request_ = null;
	}

	/// <summary>
	/// Steps close(true) to completion within this call, skipping any waits. Overrides therefore
	/// must not yield forever when forceClose is true.
	/// </summary>
	protected void forceClose() {
		IEnumerator e;

		e = close(true);
		while(e.MoveNext());
		current_ = null;
		request_ = null;
		loadEffect_?.Dispose();
		loadEffect_ = null;
	}

	protected virtual IEnumerator setupKite() {
		return kitePlayer_.setup(request_.scriptId, isUseCache_, request_.constValue, "src", onErrorExit);
	}

	protected virtual void onErrorExit(string errorMsg) { stop(true); }

	private IEnumerator loadScript() {
		if (request_ == null) {
			yield break;
		}

		// The load-effect handle is kept in a field so forceClose can dispose it if the load is
		// interrupted.
		loadEffect_ = onLoadEffect();
		IEnumerator e = setupKite();
		while(e.MoveNext()) {
			yield return e.Current;
		}
		loadEffect_?.Dispose();
		loadEffect_ = null;
		// A load error force-closed the script (its finish reported) from within this coroutine.
		if (request_ == null) {
			yield break;
		}

		kitePlayer_.setRenderMessageCallback(RenderMessage);

		// The subclass functions are bound first, then the per-request extras, and all are
		// registered under one name.
		FunctionBinder binder = new FunctionBinder();
		FuncBind(ref binder);
		if(request_.additionalBinder != null) {
			request_.additionalBinder(ref binder);
		}
		kitePlayer_.addFunction("ScenarioPlayer", binder);

		// Later setups reuse the cache until cacheClear resets this flag.
		isUseCache_ = true;
	}

	public void addBindFunction(string bindName, FunctionBinder binder) { kitePlayer_.addFunction(bindName, binder); }
	public void removeBindFunction(string bindName) { kitePlayer_.removeFunction(bindName); }
}

} // namespace Scenario {
