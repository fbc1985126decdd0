/*
 * Connects a script interpreter to a Unity UI layout. On construction it registers script-callable
 * functions for layouts, archives, entities, effects, message text, choice menus, fades and nested
 * scripts, and it sends the interpreter's message output through renderMessage. A layout prefab
 * must be loaded with loadLayout before the entity, message and selector functions can act; until
 * then they return 0 or empty, do nothing, or end at once. Entities are created under named layout
 * nodes and addressed by uint handles kept in entityList_. Waiting functions are coroutines that
 * poll once per frame, and the skip state shortens effects, fades and choices.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;


namespace Script
{
	public class Layouter
	{
		public static readonly string selectorNodeName_g = "selector";
		public static readonly string messageNodeName_g = "message";
		public static readonly string textNodeName_g = "text";
		public static readonly string fileGroupName_g = "Layouter";
		public static readonly string nextNodeName_g = "next";

		/// <summary>
		/// When false, IsSkip and isClick both report false, so neither skipping nor clicking can
		/// advance text or choices.
		/// </summary>
		public static bool isClickEnable_g = true;

		public class Asset : ResidentAsset
		{}

		public Layouter(Environment env, Interpreter interpreter)
		{
			bindFunctions(env, interpreter);
		}

		public GameObject LayoutTree
		{
			get { return layoutComponents_.gameObject; }
		}

		public bool IsAnyPointerHitUI
		{
			get; set;
		}

		/// <summary>
		/// Added to the current EventSystem's GameObject. It toggles IsAnyPointerHitUI so that
		/// isClick ignores left clicks made while the pointer is over UI.
		/// </summary>
		private class UIEventHander : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
		{
			public Layouter CurrentLayouter
			{
				private get; set;
			}

			public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
			{
				CurrentLayouter.IsAnyPointerHitUI = true;
			}

			public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
			{
				CurrentLayouter.IsAnyPointerHitUI = false;
			}
		}

		/// <summary>
		/// clear() runs first so names bound earlier are unbound and earlier entities are destroyed
		/// before registering again. Each bind call returns a name that is kept in functionList_ so
		/// clear() can unbind it later.
		/// </summary>
		private void bindFunctions(Environment env, Interpreter interpreter)
		{
			clear();
			var funcs = env.Functions;

			interpreter_ = interpreter;

			functionList_.Add(funcs.bind<string>("loadLayout", loadLayout));
			functionList_.Add(funcs.bind("unloadLayout", unloadLayout));

			functionList_.Add(funcs.bind<string>("loadArc", loadArchive));
			functionList_.Add(funcs.bind<string>("unloadArc", unloadArchive));
			functionList_.Add(funcs.bind("unloadArcAll", unloadArchiveAll));

			functionList_.Add(funcs.bind<uint, string, string>("loadChara", loadChara));
			functionList_.Add(funcs.bind<uint, string, string>("loadBg", loadBg));
			functionList_.Add(funcs.bind<uint, string, string>("loadPik", loadPicture));
			functionList_.Add(funcs.bind<uint, string, string>("loadObject", loadObject));
			functionList_.Add(funcs.bind<uint, string, float, float, float, float>("createPlane", createPlane));
			functionList_.Add(funcs.bind<uint>("removeObject", removeObject));
			functionList_.Add(funcs.bind<uint, bool>("setVisible", setVisible));
			functionList_.Add(funcs.bind<uint, int, float>("playEffect", playEffect));
			functionList_.Add(funcs.bind<uint>("stopEffect", stopEffect));
			functionList_.Add(funcs.bind<IEnumerator, uint>("waitEffectEnd", waitEffectEnd));
			functionList_.Add(funcs.bind<IEnumerator>("waitEffectEndAll", waitEffectEndAll));

			functionList_.Add(funcs.bind<int>("setMessageSpped", setMessageSpped));
			functionList_.Add(funcs.bind("clearMessage", clearMessage));
			functionList_.Add(funcs.bind<bool>("setVisibleMessage", setVisibleMessage));

			functionList_.Add(funcs.bind<string>("setSelectTitle", setSelectTitle));
			functionList_.Add(funcs.bind<string>("getSelectTitle", getSelectTitle));
			functionList_.Add(funcs.bind<string>("addSelectCommand", addSelectCommand));
			functionList_.Add(funcs.bind<IEnumerator>("showSelectCommand", showSelectCommand));
			functionList_.Add(funcs.bind<IEnumerator, int>("showSelectCommandSkip", showSelectCommandSkip));
			functionList_.Add(funcs.bind<IEnumerator, float>("fadeout", fadeout));
			functionList_.Add(funcs.bind<IEnumerator, float>("fadein", fadein));
			functionList_.Add(funcs.bind<IEnumerator, string>("playScript", playScript));

			functionList_.Add(funcs.bind<bool>("isAutoSkip", isAutoSkip));
			functionList_.Add(funcs.bind<bool >("isFullAutoSkip", isFullAutoSkip));
			functionList_.Add(funcs.bind<bool >("isAutoSkipAll", isAutoSkipAll));

			bind(env);
			EffectiveAnimation.bind(env);
			EffectiveText.bind(env);

			// From here on, message text produced by the interpreter goes through this layouter's
			// EffectiveText via renderMessage.
			interpreter.setMessageRenderer(renderMessage);

			attachUIEventHander();
		}

		/// <summary>
		/// Runs at most once while a handler exists. If there is no current EventSystem, no handler
		/// is attached and IsAnyPointerHitUI stays at its last value, false by default.
		/// </summary>
		void attachUIEventHander()
		{
			if (null != eventHander_) {
				return;
			}

			var evgroup = EventSystem.current;
			if (null != evgroup) {
				var hander = evgroup.gameObject.AddComponent<Layouter.UIEventHander>();
				hander.CurrentLayouter = this;
				eventHander_ = hander;
			}
		}

		/// <summary>
		/// If the EventSystem is gone, the component is not destroyed here, but the reference is
		/// still dropped so a later attach can create a new one.
		/// </summary>
		void detachUIEventHander()
		{
			if (null == eventHander_) {
				return;
			}

			var evgroup = EventSystem.current;
			if (null != evgroup) {
				UnityEngine.Object.DestroyImmediate(eventHander_);
			}
			eventHander_ = null;
		}

		private void bind(Environment env)
		{}

		/// <summary>
		/// Unbinds through the Singleton&lt;Environment&gt; instance rather than through the env
		/// passed to the constructor, then unloads the layout, destroys every entity and detaches
		/// the pointer handler.
		/// </summary>
		public void clear()
		{
			var funcs = Singleton<Environment>.Instance.Functions;
			for (int i=0; i<functionList_.Count; ++i) {
				string funcName = functionList_[i];
				funcs.unbind(funcName);
			}

			unloadLayout();
			//entity
			foreach (var v in entityList_) {
				UnityEngine.Object.Destroy(v.Value);
			}
			entityList_.Clear();

			detachUIEventHander();
		}

		/// <summary>
		/// Builds a name of the form category:counter:file, for example "bg:3:sky" with counter 3,
		/// and uses the CRC32 of that name as the handle. Dictionary.Add throws if two names hash
		/// to the same handle.
		/// </summary>
		private uint registEntity(string category, string fileName, int anchor, Transform parent)
		{
			string name = category + ":" + entityCounter_g + ":" + fileName;
			++entityCounter_g;
			var entity = new GameObject(name, typeof(RectTransform)).AddComponent<EffectiveEntity>();
			entity.transform.SetParent(parent, false);
			entity.transform.localPosition = Vector3.zero;
			entity.load(fileName, fileGroupName_g, anchor);
			var hash = PMath.CRC32.compute(name);
			entityList_.Add(hash, entity);
			return hash;
		}

		public EffectiveEntity getEntity(uint handle)
		{
			if (!entityList_.ContainsKey(handle)) {
				return null;
			}

			return entityList_[handle];
		}

		/// <summary>
		/// Static, so it is shared by all Layouter instances and keeps entity names distinct across
		/// them.
		/// </summary>
		private static uint entityCounter_g = 0;

		/// <summary>
		/// Same naming and handle scheme as registEntity, with a fixed "geometry" prefix and
		/// "plane" suffix.
		/// </summary>
		private uint createPlane(Color color, Transform parent)
		{
			string name = "geometry:" + entityCounter_g + ":plane";
			++entityCounter_g;
			var entity = new GameObject(name, typeof(RectTransform)).AddComponent<EffectiveEntity>();
			entity.transform.SetParent(parent, false);
			entity.transform.localPosition = Vector3.zero;
			entity.createPlane(color);
			var hash = PMath.CRC32.compute(name);
			entityList_.Add(hash, entity);
			return hash;
		}

		public Transform findNode(string name)
		{
			if (null == layoutComponents_) {
				return null;
			}

			return layoutComponents_.find(name);
		}

		/// <summary>
		/// Returns 0 when the file name is empty or the node is not found, including when no layout
		/// is loaded.
		/// </summary>
		private uint loadEntity(string nodeName, string fileName, int anchor)
		{
			if (fileName == string.Empty) {
				return 0;
			}

			var parent = findNode(nodeName);
			if (null == parent) {
				return 0;
			}

			return registEntity(nodeName, fileName, anchor, parent);
		}

		/// <summary>
		/// The previous layout is destroyed first, so only one layout tree is held at a time.
		/// </summary>
		private void loadLayout(string name)
		{
			unloadLayout();

			var layout = UnityEngine.Object.Instantiate<GameObject>(SceneResources.load<GameObject>(name));
			setupLayout(layout);
		}

		private void loadArchive(string name)
		{
			var asset = Singleton<Asset>.Instance;
			string path = StanderdLibrary.getFullPathName(name);
			asset.load(path, null);
		}

		private void unloadArchive(string name)
		{
			// InstanceOrNull avoids creating the asset singleton just to unload from it.
			var asset = Singleton<Asset>.InstanceOrNull;
			if (null != asset) {
				string path = StanderdLibrary.getFullPathName(name);
				asset.unload(path);
			}
		}

		private void unloadArchiveAll()
		{
			// Disposes every loaded archive and then clears the singleton, so the next loadArc
			// creates a new instance.
			var asset = Singleton<Asset>.InstanceOrNull;
			if (null != asset) {
				asset.Dispose();
				Singleton<Asset>.clear();
			}
		}

		/// <summary>
		/// True while left Control is held or while either auto-skip flag is set.
		/// </summary>
		public static bool IsSkip
		{
			get
			{
				if (!isClickEnable_g) {
					return false;
				}
				return Input.GetKey(KeyCode.LeftControl) || isAutoSkipAll();
			}
		}

		/// <summary>
		/// A left click counts only when the pointer is not over UI. The Return key and the skip
		/// state also count.
		/// </summary>
		private bool isClick()
		{
			if (!isClickEnable_g) {
				return false;
			}

			bool isLeftClick = false;
			if (Input.GetMouseButtonDown(0) && !IsAnyPointerHitUI) {
				isLeftClick = true;
			}

			return isLeftClick || IsSkip || Input.GetKeyDown(KeyCode.Return);
		}

		public static bool isAutoSkip_g = false;
		public static bool isFullAutoSkip_g = false;

		static bool isAutoSkip() 		{ return isAutoSkip_g; }
		static bool isFullAutoSkip() 	{ return isFullAutoSkip_g; }
		public static bool isAutoSkipAll() {
			return isAutoSkip() || isFullAutoSkip();
		}

		/// <summary>
		/// Shows the next icon, polls isClick once per frame until it succeeds, then hides the icon
		/// again. EffectiveText receives this method as its wait step.
		/// </summary>
		private IEnumerator processNextWait()
		{
			var nexNode = layoutComponents_.NextIcon;
			if (null != nexNode) {
				nexNode.gameObject.SetActive(true);
			}

			while (!isClick()) {
				yield return 0;
			}

			if (null != nexNode) {
				nexNode.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// layoutTree_ is set before the component check, so unloadLayout can still destroy a
		/// layout that has no LayoutComponents.
		/// </summary>
		private void setupLayout(GameObject layout)
		{
			if (null == layout) {
				return;
			}

			layoutTree_ = layout.transform;
			layoutComponents_ = layout.GetComponent<LayoutComponents>();
			if (null == layoutComponents_) {
				return;
			}

			// Moves the instantiated root to y and z of -10000.
			layout.transform.position = new Vector3(0f, -10000f, -10000f);

			var message = layoutComponents_.Message;
			if (null != message) {
				effectiveText_ = message.gameObject.AddComponent<EffectiveText>();
				// Gives the text component processNextWait and isClick, so page waits and click
				// handling use this layouter's input rules.
				effectiveText_.setup(message, processNextWait, isClick);
			}

			var nextIcon = layoutComponents_.NextIcon;
			if (null != nextIcon) {
				nextIcon.gameObject.SetActive(false);
			}

			commandSelector_ = layoutComponents_.CommandSelector;
			if (null != commandSelector_) {
				commandSelector_.setup(layoutComponents_);
				// The selector starts hidden; showSelectCommand and showSelectCommandSkip display
				// it.
				commandSelector_.gameObject.SetActive(false);
			}

			// counter_g counts every layout that has been set up successfully.
			++counter_g;
		}

		/// <summary>
		/// The text is stopped before the tree is destroyed. Object.Destroy takes effect at the end
		/// of the frame, while these fields are cleared right away.
		/// </summary>
		private void unloadLayout()
		{
			if (null == layoutTree_) {
				return;
			}

			if (null != effectiveText_) {
				effectiveText_.stop();
				effectiveText_ = null;
			}

			//エントリの破棄
			UnityEngine.Object.Destroy(layoutTree_.gameObject);
			commandSelector_ = null;
			layoutComponents_ = null;
			layoutTree_ = null;
		}

		/// <summary>
		/// The anchor values 1, 2 and 0 used by these loaders are passed unchanged to
		/// EffectiveEntity.load.
		/// </summary>
		public uint loadChara(string nodeName, string fileName)
		{
			return loadEntity(nodeName, fileName, 1);
		}

		public uint loadBg(string nodeName, string fileName)
		{
			return loadEntity(nodeName, fileName, 2);
		}

		public uint loadPicture(string nodeName, string fileName)
		{
			return loadEntity(nodeName, fileName, 0);
		}

		public uint loadObject(string nodeName, string fileName)
		{
			return loadEntity(nodeName, fileName, 0);
		}

		/// <summary>
		/// Only alpha is clamped, for example a = 1.5 becomes 1. The r, g and b values are passed
		/// as given. Returns 0 when the node is missing.
		/// </summary>
		public uint createPlane(string nodeName, float r, float g, float b, float a)
		{
			var parent = findNode(nodeName);
			if (null == parent) {
				return 0;
			}

			return createPlane(new Color(r, g, b, Mathf.Clamp(a, 0f, 1f)), parent);
		}

		/// <summary>
		/// Unknown handles, including the 0 returned on load failure, are ignored here and in the
		/// handle methods below.
		/// </summary>
		public void removeObject(uint handle)
		{
			if (!entityList_.ContainsKey(handle)) {
				return;
			}

			entityList_[handle].clear();
			entityList_.Remove(handle);
		}

		public void setVisible(uint handle, bool flag)
		{
			if (!entityList_.ContainsKey(handle)) {
				return;
			}
			entityList_[handle].Visible = flag;
		}

		public void playEffect(uint handle, int pattern, float sec)
		{
			if (!entityList_.ContainsKey(handle)) {
				return;
			}
			// When skipping, the duration becomes 0 so the effect completes immediately.
			entityList_[handle].play(pattern, !IsSkip ? sec : 0f);
		}

		public void stopEffect(uint handle)
		{
			if (!entityList_.ContainsKey(handle)) {
				return;
			}
			entityList_[handle].stop();
		}

		/// <summary>
		/// Ends at once for an unknown handle. Otherwise it waits until the entity stops playing
		/// and then waits one more frame.
		/// </summary>
		public IEnumerator waitEffectEnd(uint handle)
		{
			if (!entityList_.ContainsKey(handle)) {
				yield break;
			}

			var entity = entityList_[handle];
			while (entity.IsPlaying) {
				yield return null;
			}

			yield return null;
		}

		/// <summary>
		/// Each frame the scan restarts with a new enumerator. The break after the yield prevents
		/// an enumeration from continuing after entityList_ may have been changed during that
		/// frame.
		/// </summary>
		public IEnumerator waitEffectEndAll()
		{
			bool isFinish = false;
			while (!isFinish) {
				isFinish = true;
				foreach (var kv in entityList_) {
					if (kv.Value.IsPlaying) {
						isFinish = false;
						yield return null;
						break;
					}
				}
			}

			yield return null;
		}

		/// <summary>
		/// Returns at once when there is no layout text or it cannot render. The null check after
		/// each yield ends the wait if the layout is unloaded while the text is still playing.
		/// </summary>
		public IEnumerator renderMessage(string msg, bool isWait)
		{			
			if (null == effectiveText_) {
				yield break;
			}

			if (!effectiveText_.IsRendererable) {
				yield break;
			}

			effectiveText_.play(msg, isWait);

			while (!effectiveText_.IsFlushed) {
				yield return null;

				if (null == effectiveText_) {
					yield break;
				}
			}
		}

		/// <summary>
		/// Overload that always waits, because isWait is true.
		/// </summary>
		public IEnumerator renderMessage(string msg)
		{
			return renderMessage(msg, true);
		}

		public void setMessageSpped(int type)
		{
			if (null == effectiveText_) {
				return;
			}

			// Indices 0 to 3 map to Slow, Normal, Fast and Flush; for example 2 selects Fast.
			// Values such as -1 or 4 are ignored.
			EffectiveText.SpeedType[] speedList = new EffectiveText.SpeedType[]{
				EffectiveText.SpeedType.Slow,
				EffectiveText.SpeedType.Normal,
				EffectiveText.SpeedType.Fast,
				EffectiveText.SpeedType.Flush
			};

			if (speedList.Length <= type || 0 > type) {
				return;
			}

			effectiveText_.Speed = speedList[type];
		}

		public void clearMessage()
		{
			if (null == effectiveText_) {
				return;
			}

			effectiveText_.clearText();
		}

		public void setVisibleMessage(bool flag)
		{
			if (null == layoutComponents_) {
				return;
			}

			var messageWindow = layoutComponents_.MessageWindow;
			if (null == messageWindow) {
				return;
			}

			messageWindow.SetActive(flag);
		}

		public void setSelectTitle(string msg)
		{
			if (null == commandSelector_) {
				return;
			}

			commandSelector_.setTitle(msg);
		}

		/// <summary>
		/// Returns an empty string when no layout with a selector is loaded.
		/// </summary>
		public string getSelectTitle()
		{
			if (null == commandSelector_) {
				return string.Empty;
			}

			return commandSelector_.getTitle();
		}

		public void addSelectCommand(string msg)
		{
			if (null == commandSelector_) {
				return;
			}

			commandSelector_.addCommand(msg);
		}

		/// <summary>
		/// While skipping, a menu with exactly one choice is decided automatically with button 0.
		/// The last value yielded is SelectedId.
		/// </summary>
		public IEnumerator showSelectCommand()
		{
			if (null == commandSelector_) {
				yield break;
			}

			commandSelector_.show();
			while (!commandSelector_.IsSelected) {
				if (commandSelector_.SelectCount == 1 && IsSkip) {
					int button = 0;
					commandSelector_.onDecide(button);
					yield return null;
					break;
				}

				yield return 0;
			}

			yield return commandSelector_.SelectedId;
		}

		/// <summary>
		/// While skipping, if the selector has a button for selectId, it closes and yields selectId
		/// without waiting. Otherwise it runs the same wait loop as showSelectCommand.
		/// </summary>
		private IEnumerator showSelectCommandSkip(int selectId)
		{
			if (null == commandSelector_) {
				yield break;
			}

			commandSelector_.show();
			if (IsSkip) {
				var button = commandSelector_.getButton(selectId);
				if (null != button) {
					commandSelector_.close();
					yield return selectId;
				}
				else {
					while (!commandSelector_.IsSelected) {
						if (commandSelector_.SelectCount == 1 && IsSkip) {
							int button2 = 0;
							commandSelector_.onDecide(button2);
							yield return null;
							break;
						}

						yield return 0;
					}

					yield return commandSelector_.SelectedId;
				}
			}
			else {
				while (!commandSelector_.IsSelected) {
					if (commandSelector_.SelectCount == 1 && IsSkip) {
						int button = 0;
						commandSelector_.onDecide(button);
						yield return null;
						break;
					}

					yield return 0;
				}

				yield return commandSelector_.SelectedId;
			}
		}

		/// <summary>
		/// Uses Time.realtimeSinceStartup, so the wait does not depend on Time.timeScale.
		/// </summary>
		private IEnumerator waitSec(float sec)
		{
			float started = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < started + sec) {
				yield return null;
			}
		}

		public CommandSelector CommandSelector
		{
			get { return commandSelector_; }
		}

		/// <summary>
		/// Fades toward 1, or toward 0 in fadein. The duration is 0 while skipping, and the
		/// coroutine polls until the fader stops running.
		/// </summary>
		public IEnumerator fadeout(float sec)
		{
			var fader = ServiceLocator<Fx.Fader>.Instance;
			fader.play(1f, !IsSkip ? sec : 0f);
			while (fader.IsRunning) {
				yield return null;
			}
		}

		public IEnumerator fadein(float sec)
		{
			var fader = ServiceLocator<Fx.Fader>.Instance;
			fader.play(0f, !IsSkip ? sec : 0f);
			while (fader.IsRunning) {
				yield return null;
			}
		}

		/// <summary>
		/// Runs another script with the current interpreter state's environment. Its messages are
		/// routed to this layouter, and the coroutine waits until the finish callback fires before
		/// stopping the player.
		/// </summary>
		public IEnumerator playScript(string fileName)
		{
			if (fileName == null || string.Empty == fileName) {
				yield break;
			}

			bool isFinish = false;
			var player = new Player(interpreter_.CurrentState.Env);
			if (player.play(fileName, () => { isFinish = true; })) {
				player.Interpreter.setMessageRenderer(renderMessage);
			}

			while (!isFinish) {
				yield return null;
			}

			player.stop();
		}

		private EffectiveText effectiveText_;
		private UIEventHander eventHander_;
		private CommandSelector commandSelector_;
		private Interpreter interpreter_;
		/// <summary>
		/// Keyed by the CRC32 handles returned from registEntity and createPlane.
		/// </summary>
		private Dictionary<uint, EffectiveEntity> entityList_ = new Dictionary<uint, EffectiveEntity>();
		private List<string> functionList_ = new List<string>();

		private static int counter_g = 0;

		Transform layoutTree_;
		LayoutComponents layoutComponents_;
	}
}
