/*
 * Shows the login bonus window for one event. The static create loads a prefab named after the
 * event's login id, from an asset bundle when one is mapped and from scene resources otherwise,
 * then instantiates it and calls setup. setup fills the title, message, period and banner, and
 * gives each day element its rewards. It then plays the "In" animation and starts every element's
 * effect one second later. Each frame, Update turns background taps into closing and element taps
 * or holds into detail windows. Closing goes through the onClose_ subject, which stops input,
 * waits for the "Out" animation, runs the caller's callback and destroys the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UniRx;

namespace Common.LoginBonusWin
{
	/**
	 * １アイテム毎のログインボーナスお知らせ
	 */
	public class Body : MonoBehaviourEx
	{
		/// <summary>
		/// Second set of elements that shows the individual rewards of a day holding several
		/// rewards; Elem.setup receives it and fills it for that day.
		/// </summary>
		[Serializable]
		public class Package
		{
			[SerializeField]
			private Elem[] itemList_;

			public Elem[] ItemList { get { return itemList_; } }

			/// <summary>
			/// Pairs element i with rewards[i] and hides the surplus elements; with 4 elements and
			/// 2 rewards, elements 0 and 1 show rewards and 2 and 3 are hidden. Every child gets
			/// the same index because they all belong to one day.
			/// </summary>
			public void setup(
				TexClusterForImage.ManagerRoot texMngr,
				WebApi.Decoder.CommonRewardType[] rewards, 
				long userProgress,
				int index,
				bool isReplay)
			{
			 	if(itemList_ == null){ return; }
			 	for(int i = 0; i < itemList_.Length; i++)
			 	{
			 		if(i < rewards.Length)
			 		{ itemList_[i].setupInner(texMngr, rewards[i], userProgress, index, isReplay); }
			 		else
			 		{ itemList_[i].setup(); }
			 	}
			}

			public void playEffect(int idx)
			{
				if(itemList_ == null) { return; }
				// Indices outside the element array are ignored rather than thrown on.
				if(idx < 0 || itemList_.Length <= idx) { return; }
				itemList_[idx].effect();
			}
		}

		[SerializeField]
		private Animator anim_;

		[SerializeField]
		private global::UI.UITextEx title_;

		[SerializeField]
		private global::UI.UITextEx comment_;

		[SerializeField]
		private global::UI.UITextEx heldPeriod_;

		[SerializeField]
		private TexClusterForImage.ImageWithTexCluster banner_;

		/// <summary>
		/// One element per day in day order, so element i stands for day i+1.
		/// </summary>
		[SerializeField]
		private Elem[] itemList_;

		/**
		 * 特定のステップに特定の配布物を含めたい場合のみ使用する
		 */
		[SerializeField]
		private Package package_;
		
		/**
		 * 回転させるオブジェクト
		 */
		[SerializeField]
		private RectTransform rotObj_;

		[SerializeField]
		private global::UI.UIButtonEx closeBtn_;

		[SerializeField]
		private global::UI.UIGraphicPointerInsideChecker bgPIC_;

		/**
		 * アニメーション完了フラグ
		 */
		private bool animMoveNext_ = false;

		/**
		 * 表示ステート
		 */
		private int animIn_ = 0;

		/**
		 * 消滅ステート
		 */
		private int animOut_ = 0;
		
		private int animTitle_ = 0;

		private TexClusterForImage.ManagerRoot texMngr_ = null;

		private List<WebApi.Decoder.CommonEventLoginContentsType> contents_
			= new List<WebApi.Decoder.CommonEventLoginContentsType>();

		/// <summary>
		/// Null until setup runs; it then holds the main elements followed by the package elements
		/// and is used for hit testing and particle toggling.
		/// </summary>
		private List<Elem> elems_ = null;

		/// <summary>
		/// Cleared when closing starts so no tap is handled while the "Out" animation plays.
		/// </summary>
		private bool isUpdate_ = true;

		private SerialDisposable bannerDisp_ = new SerialDisposable();

		/**
		 *	閉じるタップ検出
		 */
		private Subject<Unit> onClose_ = new Subject<Unit>();

		/**
		 * 指操作
		 */
		private InputSystem.FingerInput fInput_ = new InputSystem.FingerInput(true);

		/// <summary>
		/// Tracks background taps apart from fInput_, so a tap on the background and a tap on an
		/// element keep separate state.
		/// </summary>
		private InputSystem.FingerInput closeInput_ = new InputSystem.FingerInput(true);

		/**
		 * 生成
		 */
		public static void create(
			TexClusterForImage.ManagerRoot texMngr,
			Transform parent, 
			WebApi.Decoder.CommonEventProgressType.DetailType detail,
			WebApi.Decoder.CommonRewardType[] rewards,
			bool showTitle,
			bool isReplay,
			Action onClose = null)
		{
			// Converts the string login id to the numeric key that the event table uses for the
			// prefab name.
			uint actId = StrId.cnv(detail.EventLoginId);
			string prefabName = Singleton<Event_LoginTableAccessor>.Instance.getPrefabName(actId);
			string abName = ResourcesEs.Root.getAbName(prefabName);
			// An empty asset bundle name means the prefab is not in a bundle, so it is loaded from
			// scene resources instead.
			IObservable<GameObject> loadHttp =
				(!string.IsNullOrEmpty(abName)) ?
				(IO.AsyncAssetLoader	//actId毎の差分管理なのでAssetBundle
					.loadAssetBundleAsync(abName)
					.loadAsync<GameObject>(prefabName)) :
				SceneResources.loadAsync<GameObject>(prefabName);	//初版のものなのでInProrum

			loadHttp
				.Select(i=>
					{
						GameObject go = GameObject.Instantiate(i);
						// A null parent falls back to the window root; passing false keeps the
						// prefab's local layout instead of its world position.
						go.transform.SetParent(parent ?? Pages.FramePageController.WindowRoot, false);
						return go.GetComponent<Body>();
					})
				.Subscribe(r=>
				{
					// setup runs only after the load completes, so the window exists briefly with
					// no content.
					r.setup(texMngr, detail, rewards, showTitle, isReplay, onClose);
				});
		}

		/**
		 * 更新
		 */
		private void Update()
		{
			if(!isUpdate_) { return; }
	
			// A short tap on the background closes the window; the return keeps the same frame
			// from also handling element taps.
			closeInput_.update(bgPIC_.IsPointerInside);
			InputSystem.FingerInput.TappedParam tRet = closeInput_.LastTappedParam;
			if(tRet.isShortTap)
			{
				onClose_.OnNext(Unit.Default);
				return;
			}

			// 追加報酬配下
			if(elems_ == null) { return; }
			// The tracker is fed whether the pointer is over any element, main or package.
			fInput_.update( elems_.Any(a => a.IsPointerInside));
			if(fInput_.IsLastTapped)
			{
				if(fInput_.LastTappedParam.isShortTap)
				{
					// Reset so the same tap is not handled again on the next frame.
					fInput_.reset();

					Sound.Player.playSE("button_positive");
					// Particles are hidden while the detail window is open and shown again from
					// its close callback.
					setParticleVis(false);
					showDetailWin(elems_.FirstOrDefault(a=>a.IsPointerInside), ()=>
					{
						setParticleVis(true);
					});
					return;
				}
			}
			if(fInput_.IsLastDragged)
			{
				// A completed long hold opens the same detail window as a tap, but without the
				// button sound.
				if(fInput_.LastDraggedParam.isCompHoldFirst)
				{
					fInput_.reset();

					setParticleVis(false);
					showDetailWin(elems_.FirstOrDefault(a=>a.IsPointerInside), ()=>
					{
						setParticleVis(true);
					});
				}
			}
		}

		private void OnDestroy()
		{
			bannerDisp_.Disposable = null;
		}

		private void setParticleVis(bool vis)
		{
			if(elems_ == null){ return; }
			foreach(Elem elem in elems_)
			{
				if(elem == null){ continue; }
				elem.setParticleVis(vis);
			}
		}
		/**
		 * 内容セットアップ
		 */
		private void setup(
			TexClusterForImage.ManagerRoot texMngr,
			WebApi.Decoder.CommonEventProgressType.DetailType detail,
			WebApi.Decoder.CommonRewardType[] rewards,
			bool showTitle,
			bool isReplay,
			Action onClose)
		{
			texMngr_ = texMngr;

			animIn_ = Animator.StringToHash("In");
			animOut_ = Animator.StringToHash("Out");
			animTitle_ = Animator.StringToHash("Title");
			// The "Title" bool is set before any trigger fires, so the entrance animation already
			// knows whether to show the title.
			anim_.SetBool(animTitle_, showTitle);

			// Close pipeline: Do first stops Update and the button and starts each main element's
			// close animation. SelectMany then waits for the "Out" animation coroutine to finish.
			// Only after that is the callback invoked and the object destroyed. AddTo ends the
			// subscription with the game object.
			onClose_
				.Do(_=> 
				{ 
					isUpdate_ = false;
					closeBtn_.setControllable(false);

					foreach(Elem elem in itemList_)
					{
						elem.effectClose();
					}
				})
				.SelectMany(ioAnim(animOut_))
				.Subscribe(_=>
				{
					onClose?.Invoke();
					UnityEngine.Object.DestroyImmediate(this.gameObject);
				})
				.AddTo(gameObject);

			closeBtn_.onClick.AddListener(()=>
			{
				// The close button and a background tap both push into the same subject, so both
				// follow one close path.
				onClose_.OnNext(Unit.Default);
			});
			closeBtn_.setControllable(true);

			// 基本情報
			MessageTableAccessor msgAcc = MessageTableAccessor.Instance;
			Event_LoginTableAccessor evtAcc = Event_LoginTableAccessor.Instance;
			title_.text = msgAcc.getMessage(evtAcc.getTitle(detail.EventLoginId));
			comment_.text = msgAcc.getMessage(evtAcc.getMessage(detail.EventLoginId));
			if(null != heldPeriod_)
			{
				// Both timestamps are converted to Japan time. The format receives start year,
				// month and day, end year, month and day, then start hour and minute and end hour
				// and minute, as arguments 0 to 9.
				DateTimeOffset sTime = Timer.Statics.uts2JPTime(detail.StartAt);
				DateTimeOffset eTime = Timer.Statics.uts2JPTime(detail.EndAt);
				heldPeriod_.text = string.Format(msgAcc.getMessage("EVENT_LOGIN_MSG_HOLD_PERIOD_LBL"),
					sTime.Year, sTime.Month, sTime.Day,
					eTime.Year, eTime.Month, eTime.Day,
					sTime.Hour, sTime.Minute, eTime.Hour, eTime.Minute);
			}
			if(null != banner_)
			{
				string banner = evtAcc.getBanner(detail.EventLoginId);
				// The banner image needs the texture manager only once; later setups reuse it.
				if(!banner_.IsInitiaized)
				{
					banner_.setup(texMngr_);
				}
				banner_.load(banner, banner);
			}

			// 通常物配下
			elems_ = itemList_.ToList();

			// 追加物配下
			if(package_ != null)
			{
				elems_.AddRange(package_.ItemList.ToList());
			}

			// 表示
			contents_ = new List<WebApi.Decoder.CommonEventLoginContentsType>(detail.BonusContents);
			// Angle step for one day around the wheel; with 7 elements each step is about 51.43
			// degrees. The zero check avoids dividing by zero on an empty list.
			float deg = (itemList_.Length != 0) ? (360.0f / itemList_.Length) : 0.0f;
			for(int i = 0; i < itemList_.Length; i++)
			{
				if(i < contents_.Count)
				{
					WebApi.Decoder.CommonRewardType[] rwds = contents_[i].Rewards.ToArray();
					// Only days with several rewards rotate rotObj_, and later ones overwrite
					// earlier ones. With 7 days and multi-reward days at i=2 and i=4, it ends at
					// 4*51.43, about 205.7 degrees.
					if(null != rotObj_ && 1 < rwds.Length)
					{ rotObj_.localRotation = Quaternion.AngleAxis(deg * i, Vector3.back); }
					// The content's FeatureType is passed as the rich type, where 1 selects the
					// rich look in Elem.
					itemList_[i].setup(texMngr_, rwds, detail.UserProgress, i, (int)contents_[i].FeatureType, isReplay, package_);
				}
				else
				{
					itemList_[i].setup();
				}
			}

			// 入場
			int playerId = (int)detail.UserProgress - 1;
			if(itemList_.Length <= playerId) { return; }
            // Entrance: the "In" animation is awaited, then after one more second every element in
            // elems_, package ones included, pushes its animation state.
            Observable.ReturnUnit()
				.SelectMany(ioAnim(animIn_))
				.Delay(TimeSpan.FromSeconds(1.0))
				.Subscribe(__ =>
				{
                    for (int i = 0; i < elems_.Count; i++)
                    {
                        elems_[i].effect();
                    }
                })
                .AddTo(gameObject);
		}

		/**
		 * アニメーション終了通知解放
		 */
		private void animMoveNext()
		{
			animMoveNext_ = true;
		}

		/**
		 * アニメーション終了待機処理
		 */
		private IEnumerator ioAnim(int id)
		{
			// The shared flag is cleared before the trigger fires, so a true left over from an
			// earlier animation does not end this wait at once; the loop yields one frame at a
			// time until animMoveNext sets it again.
			animMoveNext_ = false;
			anim_.SetTrigger(id);

			while(!animMoveNext_)
			{
				yield return null;
			}
		}

		/**
		 * 報酬情報ウィンドウ表示
		 */
		private void showDetailWin(Elem data, Action onClose)
		{
			// Null elements, hidden elements and package cells all carry Id 0, so tapping them
			// opens nothing.
			if(0 == (data?.Id ?? 0u))
			{
				return;
			}

			// Detail windows attach to the parent of the first fullscreen root frame when there is
			// one, and to the window root otherwise.
			var parent = ((RectTransform)Common.FullscreenWindow.RootFrame.AllRoots.FirstOrDefault()?.rectTransform?.parent) ?? Pages.FramePageController.WindowRoot;
			CatalogTableAccessor.Line info = CatalogTableAccessor.Instance.get(data.Id);
			switch(info.category)
			{
				case CatalogTableAccessor.Category.Character:
					// Builds a character record from the catalog id and the element's level, for
					// the character detail window to show.
					var userData = new UserData.Chara(data.Id, (int)data.Level, 0, 0, 0,
						(info.category != CatalogTableAccessor.Category.Costume) ? 0u : data.Id,
						new uint[] {
							(info.category != CatalogTableAccessor.Category.Accessory) ? 0u : data.Id},
						null, null, null, null, 0u);
					DetailWin.Chara.Body.create(parent, userData, onClose);
					break;
				case CatalogTableAccessor.Category.Resource:
				case CatalogTableAccessor.Category.ExResource:
				case CatalogTableAccessor.Category.UpgItem:
				case CatalogTableAccessor.Category.Costume:
				case CatalogTableAccessor.Category.Accessory:
				case CatalogTableAccessor.Category.Memoca:
				case CatalogTableAccessor.Category.Present:
				case CatalogTableAccessor.Category.ExpPresent:
				case CatalogTableAccessor.Category.RecycleOpt:
				case CatalogTableAccessor.Category.Cube:
				case CatalogTableAccessor.Category.Title:
				case CatalogTableAccessor.Category.Consume:
				case CatalogTableAccessor.Category.Event:
				case CatalogTableAccessor.Category.ExpTicket:
				case CatalogTableAccessor.Category.Ticket:
					// Item windows pass an argument to their close callback, so onClose is wrapped
					// to drop it.
					Common.ItemWin.ItemDetailWindow.create(parent, texMngr_, data.Id, a=>{ onClose?.Invoke(); });
					break;
				case CatalogTableAccessor.Category.Material:
					Common.ItemWin.MaterialDetailWindow.create(parent, texMngr_, data.Id, a=>{ onClose?.Invoke(); });
					break;
				case CatalogTableAccessor.Category.WeaponS:
				case CatalogTableAccessor.Category.WeaponL:
					Common.DetailWin.Armament.Body.create(parent, data.Id, null, onClose);
					break;
				case CatalogTableAccessor.Category.EquipA:
				case CatalogTableAccessor.Category.EquipL:
					Common.DetailWin.Armament.Body.create(parent, data.Id, null, onClose);
					break;
				default:
					// A catalog category outside the cases above stops with an error naming it.
					Diagnostics.Error.stop("invalid category:" + info.category);
					break;
			}

			// Turning the button object off and on again restarts its animation.
			if(data.Btn?.gameObject != null)
			{
				// ボタンアニメを有効化
				data.Btn.gameObject.SetActive(false);
				data.Btn.gameObject.SetActive(true);
			}
		}
	}
}
