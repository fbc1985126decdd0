/*
 * Builds a debug panel that attaches dynamic accessories to four attach slots of the avatar held
 * by an AvatarBuilderViewer. Each slot has a filtered list window of the accessory table keys, led
 * by an empty entry. A change in a window, once settled for ten frames, runs attach for that slot,
 * which loads the key's assets through Root before passing the key to the avatar's accessory
 * controller; the empty key detaches at once.
 */
using System.Collections.Generic;
using PMath;
using Scenario.DynamicAccessory;
using UniRx;
using UnityEngine;
using System.Linq;
using GUIWindow;
using MiscViewer;

namespace Sandbox.AliceViewer
{
	/// <summary>
	/// DynamicAccessoryViewer.
	/// 
	/// 【提供する機能】
	/// ・ＤＡＲの読み込み、及び取り外し
	///     アタッチIdx毎のリストからDynamic_Accessoryテーブルのキーを選択すると該当するアセット群のロードが開始され、
	///     ロードが終了するとそのアタッチIdxに装着される。空欄を選ぶと取り外される
	///     【再付与】ボタンで選択中のキーを再装着、【全解除】ボタンで全て取り外す
	///  
	/// </summary>
	public class DynamicAccessoryViewer
	{
		public bool isGUIVisible;								// ＧＵＩ表示状態

		/// <summary>
		/// DynamicAccessoryのルート.
		/// </summary>
		private Scenario.DynamicAccessory.Root root_;
		/// <summary>
		/// アバタービルダーのビュワー.
		/// </summary>
		private AvatarBuilderViewer builder_;

		/// <summary>
		/// アタッチ数.
		/// </summary>
		private const int ATTACH_IDX_COUNT		= 4;

		/// <summary>
		/// リスト.
		/// </summary>
		private List<NamedElem> elems_			= new List<NamedElem>();
		/// <summary>
		/// アタッチIdx毎のリストビュー.
		/// </summary>
		private GUISelectScrollWindow<NamedElem, string>[] daListViewList_;
		private string[] selectKeyList_;
		private UniRx.SerialDisposable[] requestDispList_;

		private bool isInitGUI_					= false;
		private UnityEngine.Rect rect_			= UnityEngine.Rect.zero;
		private UnityEngine.Rect rectMax_		= new UnityEngine.Rect(950.0f, 650.0f, 440.0f, 260.0f);
		private UnityEngine.Rect rectMin_		= new UnityEngine.Rect(950.0f, 650.0f, 440.0f, 40.0f);

		public DynamicAccessoryViewer(Transform parent, AvatarBuilderViewer builder)
		{
			builder_		= builder;

			GameObject rootObj			= new GameObject("DynamicAccessoryRoot");
			root_ = rootObj.AddComponent<Root>();
			root_.transform.SetParent(parent, false);

			// 表示用のＤＡＲ一覧を取得
			string[] keys		= Singleton<Dynamic_AccessoryTableAccessor>.Instance.Keys;
			// The empty entry comes first, so each window starts with it selected and choosing it
			// detaches the slot.
			elems_.Add(new NamedElem(string.Empty, string.Empty));
			for (int i = 0; i < keys.Length; i++)
			{
				elems_.Add(new NamedElem(keys[i], keys[i]));
			}

			selectKeyList_ = new string[ATTACH_IDX_COUNT];
			// Each SerialDisposable disposes its previous subscription when given a new one, so a
			// newer attach for the same slot cancels a load still in progress.
			requestDispList_	= new SerialDisposable[ATTACH_IDX_COUNT];
			for(int i = 0; i < requestDispList_.Length; ++i) {
				requestDispList_[i] = new SerialDisposable();
			}


			// DARの表示リストを作成
			daListViewList_ = new GUISelectScrollWindow<NamedElem, string>[ATTACH_IDX_COUNT];
			for (int i = 0; i < daListViewList_.Length; i++)
			{
				// Each window is 440 / 4 = 110 pixels wide, so slot i sits at x = 110 * i inside
				// the panel, 60 pixels down.
				float width			= rectMax_.width / (float)ATTACH_IDX_COUNT;
				float x				= i * width;
				var rect			= new Rect(x, 60.0f, width, 200.0f);
				daListViewList_[i]	= new GUISelectScrollWindow<NamedElem, string>(rect, "アタッチIdx : " + i, elems_.ToArray(), true, true);
				int idx = i;
				// The ReactiveProperty behind this observable emits its current value on
				// subscription, so ten frames after construction every slot receives the empty key
				// once.
				daListViewList_[i].onChangedAsObservable()
					.ThrottleFrame( 10 )	//連打されすぎると取得が終わるまでにＡＰＩ叩きすぎる
					.Subscribe( (key) => {
						requestDispList_[idx].Disposable = attach(idx, key).Subscribe();
					} );
			}

			isGUIVisible			= false;
			if (isGUIVisible)
			{
				rect_		= rectMax_;
			}
			else
			{
				rect_		= rectMin_;
			}
		}

		public Root Root{
			get { return this.root_; }
		}

		/// <summary>
		/// GUI描画.
		/// </summary>
		public void onGUI()
		{
			if (!isInitGUI_)
			{
				isInitGUI_ = true;
				foreach (var window in daListViewList_)
				{
					// GUI.skin can only be read during OnGUI, so the button style is applied on
					// the first draw rather than in the constructor.
					window.setElemStyle(new GUIStyle(GUI.skin.button));
				}
			}

			GUI.Box(rect_, string.Empty);
			GUILayout.BeginArea(rect_);

			if (GUILayout.Button("DynamicAccessory : " + (isGUIVisible ? "hide" : "show")))
			{
				isGUIVisible = !isGUIVisible;
				if (isGUIVisible)
				{
					rect_ = rectMax_;
				}
				else
				{
					rect_ = rectMin_;
				}
			}

			if (isGUIVisible)
			{
				GUILayout.Space(4.0f);
				GUILayout.BeginHorizontal();
				var daController = builder_?.AvatarProvider?.DynamicAccessoryCtrl;
				if (null != daController)
				{
					if (GUILayout.Button("再付与"))
					{
						for(int i = 0 ; i < selectKeyList_.Length ; ++i) {
							// A slot that has never finished an attach holds null, which is sent
							// as the empty key and detaches it.
							requestDispList_[i].Disposable = attach(i, selectKeyList_[i] ?? string.Empty).Subscribe();
						}
					}
					GUILayout.Space(20.0f);
					if (GUILayout.Button("全解除"))
					{
						foreach(var window in daListViewList_) {
							// forceSelect only changes the windows; removeAll clears the
							// controller immediately, before any throttled empty key arrives.
							window.forceSelect(string.Empty);
						}
						daController.removeAll();
					}
				}
				
				GUILayout.EndHorizontal();
				GUILayout.Space(4.0f);
				GUILayout.BeginVertical();
				for (int i = 0; i < daListViewList_.Length; i++)
				{
					daListViewList_[i].onGUI();
				}

				GUILayout.EndVertical();
			}

			GUILayout.EndArea();
		}

		private IObservable<Unit> attach(int attachIdx, string key){
			// Observable.Create defers the work until subscription, so each Subscribe sends its
			// own request.
			return Observable.Create<Unit>( (obs) => {
				return Observable.Return( key ).SelectMany( (ret) => {				//先にキーを送り
					if(string.IsNullOrEmpty(ret)) {
						return Observable.Return( string.Empty );			//取り外すだけなら先にキーを返す
					}
					else {
						root_.request(CRC32.compute(ret, uint.MaxValue));	// リクエスト
						return root_.createPool().Select( (_) => ret);			//ロード対象を引くならダウンロード後に返す
					}
				}).Select( (ret) => {										//結果を反映
					selectKeyList_[attachIdx] = ret;									//再付与用にリストに反映
					// AvatarProvider is checked for null here, like the check
					// in onGUI.
					builder_?.AvatarProvider?.DynamicAccessoryCtrl?.setAttachment(attachIdx,ret);
					return Unit.Default;
				} ).Subscribe( obs );
			} );
		}
	}
}
