/*
 * Runs the laboratory sale sub-page. The player picks up to SELECT_MAX owned weapons or equipment
 * from a tabbed, sortable list and sees the Gold and medals the sale would give. After one or two
 * confirmation windows, a sell call goes to the server, and its response updates the user status
 * and the screen. setup must run first, because it creates the selection list and wires every
 * button, tab and item callback. selectedArmamentElemInfo_ holds the selection and is shared by
 * selectItem, refreshItems, calcTotalExp and finalWin, and each change to it is redrawn through
 * refreshItems. Back presses go through onTappedBackBtnCore, which fades the blur out before the
 * page may close.
 */
using System.Linq;
using UniRx;

namespace Pages.Frame.Laboratory.SubPages.Sale {
	/// <summary>
	/// 売却画面
	/// </summary>
	[UnityEngine.AddComponentMenu("Pages/Frame/Laboratory/SubPages/Sale/Main")]
	public sealed class Main : Common.PageLayout.SubPageBaseT<Main, Main.StaticParameters,object,object> {
		/// <summary>
		/// 販売可能武器：アイテムリスト
		/// </summary>
		[UnityEngine.SerializeField]private SelectedItem[] items_;
		/// <summary>
		/// 装備中所持Gold
		/// </summary>
		[UnityEngine.SerializeField]private UI.NumericText.CountUpFx nowGoldValue_;
		/// <summary>
		/// 装備中メダル
		/// </summary>
		[UnityEngine.SerializeField]private UI.NumericText.CountUpFx nowMedalValue_;
		/// <summary>
		/// 売却時に得られるGold(表示)
		/// </summary>
		[UnityEngine.SerializeField]private UI.NumericText.CountUpFx saleGoldValue_;
		/// <summary>
		/// 売却時に得られるメダル(表示)
		/// </summary>
		[UnityEngine.SerializeField]private UI.NumericText.CountUpFx saleMedalValue_;
		/// <summary>
		/// タブ
		/// </summary>
		[UnityEngine.SerializeField]private Common.UI.TabButton.Root tab_;

		/// <summary>
		/// 図鑑リスト操作
		/// </summary>
		[UnityEngine.SerializeField]private Pages.Frame.ArmamentTop.SubPages.ArmamentList.ArmaBlockHandler armaHandler_;
		/// <summary>
		/// 一覧のRoot
		/// </summary>
		[UnityEngine.SerializeField]private UnityEngine.RectTransform armaBlocksRoot_;
		/// <summary>
		/// ソートボタン
		/// </summary>
		[UnityEngine.SerializeField]private UI.UIButtonEx sortButton_;
		/// <summary>
		/// ソート種別
		/// </summary>
		[UnityEngine.SerializeField]private UI.UITextEx sortType_;
		/// <summary>
		/// 昇降
		/// </summary>
		[UnityEngine.SerializeField]private UI.UITextEx sortAscDsc_;
		/// <summary>
		/// キャパシティ含めて別ページで実装されているので持ってくる
		/// </summary>
		[UnityEngine.SerializeField]private Pages.Frame.Laboratory.SubPages.Capacity.Handler capacityHandler_;
		/// <summary>
		/// キャパシティ
		/// </summary>
		[UnityEngine.SerializeField]private UnityEngine.RectTransform capacityRoot_;
		/// <summary>
		/// 決定
		/// </summary>
		[UnityEngine.SerializeField]private UI.UIButtonEx submitBtn_;

		/// <summary>
		/// 選択可能武器数
		/// </summary>
		[UnityEngine.SerializeField]private UI.UITextEx selectMsg_;
		/// <summary>
		/// ブラー管理
		/// <see cref="Pages.FrameTabs.WeaponDevelop.SubPages.Develop.Main"/>のパクり
		/// </summary>
		[UnityEngine.SerializeField]private BlurFade blur_;
		/// <summary>
		/// ソートした時に最後に画面を見ていたアイテムの情報
		/// </summary>
		private Common.CatalogHolder.ElemInfo lastSelectedElemInfo_;
		/// <summary>
		/// 販売リスト
		/// </summary>
		private System.Collections.Generic.List<Common.CatalogHolder.ElemInfo> selectedArmamentElemInfo_;

		/// <summary>
		/// 何分類が現在選択されているかを記録する用
		/// </summary>
		private CatalogTableAccessor.Category curTab_;
		/// <summary>
		/// SEの指定に使う
		/// </summary>
		private uint sePositive_;
		/// <summary>
		/// SEの指定に使う
		/// </summary>
		private uint seNegative_;
		/// <summary>
		/// 何枚までかを返す
		/// </summary>
		private const int SELECT_MAX = 10;

		/// <summary>
		/// 武器を売却するAPIのハンドラ
		/// </summary>
		private System.IDisposable apiHandle_;
		/// <summary>
		/// このページからのキャンセルボタンは２回押しで戻る
		/// </summary>
		private bool isBack_;
		/// <summary>
		/// アニメーション終了
		/// </summary>
		private bool isBackFadeDone_;

		/// <summary>
		/// 決定ボタンに義務付けている機能は無さそうなので空にしておく．
		/// </summary>
		public override bool IsVisibleSubmitBtn { get { return false; } }

		/// <summary>
		/// 呼び出し元とかのために，選ばれた武器の一覧をゲッター経由で渡す
		/// </summary>
		public System.Collections.Generic.List<Common.CatalogHolder.ElemInfo> SelectedArmamentElemInfo { get { return selectedArmamentElemInfo_; } }

		/// <summary>
		/// 各duiでクラスが違うので，IEnumerableで回避できない
		/// </summary>
		public CatalogTableAccessor.Category CurTab { get { return curTab_; } }

		//設定関数----------------------------------------
		/// <summary>
		/// 初期化ですねわかります
		/// </summary>
		/// <param name="texManager">GearTopのTexture_Manager_zero</param>
		/// <param name="blur">ブラーかける用</param>
		public void setup(TexClusterForImage.ManagerRoot texManager,Common.Fx.Body blur) {
			// The list is created here; OnDestroy and every selection path use it, so setup has to
			// run before any tap reaches the page.
			selectedArmamentElemInfo_ = new System.Collections.Generic.List<Common.CatalogHolder.ElemInfo>();
			// The select and deselect sound ids are hashed once here, so each tap can pass the
			// cached uint straight to Sound.Player.playSE.
			sePositive_ = PMath.CRC32.compute("button_positive",uint.MaxValue);
			seNegative_ = PMath.CRC32.compute("button_negative",uint.MaxValue);

			submitBtn_.onClick.AddListener(() => {
				var ct = CatalogTableAccessor.InstanceOrNull;
					// If any selected item has a catalog rarity of 3 or more, the rarity warning
					// window opens first and finalWin runs only from its callback. For example, a
					// rarity-3 item plus a rarity-1 item shows the warning; two rarity-2 items go
					// straight to finalWin.
					if(selectedArmamentElemInfo_.Count((x) => ct.get(x.CatId).rarity >= 3) > 0) {

					Pages.Frame.Laboratory.SubPages.Sale.SaleRarityWarnWin.Body.create(() => {
						finalWin();
					});

				} else {

					finalWin();
				}
			});


			//最初はウェポンから
			curTab_ = CatalogTableAccessor.Category.WeaponL;
			//リストの挙動
			armaHandler_.setup(texManager,this,
												 armaBlocksRoot_,
												 (info,isSilent) => {
													 // A null info is ignored. selectItem returns true
													 // only when the item was added, and that value
													 // becomes the item's flag and picks the sound. A tap
													 // refused because the list is full therefore plays
													 // the negative sound.
													 if(info != null) {
														 info.isSelected = selectItem(info);
														 Sound.Player.playSE(info.isSelected != false ? sePositive_ : seNegative_);
													 }
												 });
			//タブの動作
			System.Action<int,int> fxChangeTab = (int src,int dst) => {
				//タブの差が正(右にタブを移動した)なら負方向(<)のフェードがかかるように設定
				bool fadeDir = src < dst;
				//再描画までに時間がかかるので，1フレーム待ってから次を表示
				UniRx.Observable.ReturnUnit()
						.Do((_) => armaHandler_.hide(fadeDir))
						.DelayFrame(1)
						.Subscribe(
							(_) => {
								// The tab change first hides the current list, and after one frame
								// the new tab is applied here. curTab_ is set before
								// setSortInteractable and setSortLabel because both read it.
								// fadeDir is true when moving to a higher tab index, for example
								// from 0 to 2.
								curTab_ = GearTabTable.getTabType(dst);
								armaHandler_.showNext(fadeDir);
								setSortInteractable();
								setSortLabel();
							})
						.AddTo(this.gameObject);
			};
			// Every tab switch goes through the delayed hide-and-show sequence above.
			tab_.onChanged = fxChangeTab;
			//キャパシティ
			capacityHandler_.setup(capacityRoot_);
			refreshCapacityText();
			//最後まで見ていたやつ
			if(lastSelectedElemInfo_ != null) {
				// This runs only when lastSelectedElemInfo_ already holds an item; that item's
				// catalog id is then marked as no longer new.
				UserStatus.Instance.newMarkData.setOld(lastSelectedElemInfo_.CatId);
			}
			//ボタンの状態
			setSortInteractable();
			//ソートラベルの設定
			setSortLabel();


			sortButton_.onClick.AddListener(() => {
				// Sorting is done by armaHandler_, and the label is refreshed in its callback once
				// the new order is known.
				armaHandler_.onSortTapped(texManager,() => setSortLabel());
			});

			//メッセージの設定
			selectMsg_.text = string.Format(Configs.getMessageStr("P_LAB_MSG_SELECT_FORMAT"),
																			Configs.getMessageStr("P_LAB_MSG_SELECT_SALE"));
			//武器リストの初期化
			foreach(var e in items_) {
				e.setup(texManager,(info) => {
					// A tap on any fixed selection slot goes to onTappedSelectedItem, which
					// toggles that item out of the selection.
					onTappedSelectedItem(info);
				});
			}
			//売却額の設定
			refreshGoldMedalValue();
			//売却Gold
			//これだけ初期値入れてやらないとまずいんです．
			saleGoldValue_.setTargetValue(0,true);
			// Both sale totals start at 0 before anything is selected; the post-sale handler reads
			// CurrentValue.Value with no null check.
			saleMedalValue_.setTargetValue(0,true);
			// The submit button stays off until selectItem leaves at least one item selected.
			submitBtn_.interactable = false;
			//フェード
			blur_.setup(blur);
			// The blur fades in over FadeInTimeLength; onTappedBackBtnCore refuses to go back
			// while blur_.isNowBlur is set.
			blur_.blurIn(FadeInTimeLength);
		}

		/// <summary>
		/// このページの破棄
		/// </summary>
		private void OnDestroy() {
			// The references are dropped and any pending sell subscription is disposed, so its
			// response handler does not run on a destroyed page.
			lastSelectedElemInfo_ = null;
			selectedArmamentElemInfo_.Clear();
			selectedArmamentElemInfo_ = null;
			apiHandle_?.Dispose();
			apiHandle_ = null;
		}

		/// <summary>
		/// ソート部分
		/// </summary>
		private void setSortLabel() {
			string type,ascDsc;
			// armaHandler_ supplies both label strings through out parameters, matching its
			// current sort key and direction.
			armaHandler_.setSortLabel(out type,out ascDsc);
			sortType_.text = type;
			sortAscDsc_.text = ascDsc;
		}
		/// <summary>
		/// リストが無い場合はソートボタンを非表示にする
		/// </summary>
		private void setSortInteractable() {
			var ct = CatalogTableAccessor.Instance;

			// The sort button is enabled only when the user owns at least one item of the current
			// tab's category with a nonzero UniqueId. A category outside these two pairs leaves
			// the button as it was.
			if(curTab_ == CatalogTableAccessor.Category.WeaponL ||
				 curTab_ == CatalogTableAccessor.Category.WeaponS) {
				sortButton_.interactable = UserStatus.Instance.weaponList.findAll((x) =>
				ct.get(x.Value.Id).category == curTab_ && x.Value.UniqueId != 0).Length > 0;
			} else if(curTab_ == CatalogTableAccessor.Category.EquipA ||
								curTab_ == CatalogTableAccessor.Category.EquipL) {
				sortButton_.interactable = UserStatus.Instance.equipmentList.findAll((x) =>
				ct.get(x.Value.Id).category == curTab_ && x.Value.UniqueId != 0).Length > 0;
			}

		}
		
		/// <summary>
		/// 所持Goldと装備メダル数を設定．
		/// </summary>
		private void refreshGoldMedalValue() {
			nowGoldValue_  .setTargetValue(UserStatus.Instance.resource.Gold,false);
			// The medal counter shows the held amount of one extra resource, looked up by its
			// StrId.
			nowMedalValue_ .setTargetValue(UserStatus.Instance.exResourceList.getAmount(StrId.cnv("medal_001_01")),false);
		}
		/// <summary>
		/// キャパシティの更新
		/// </summary>
		private void refreshCapacityText() {
			// The capacity display set up in setup is redrawn after the selection or the inventory
			// changes.
			capacityHandler_.refresh();
		}

		//戻る系-------------------------------------------
		/// <summary>
		/// タップされた時の挙動
		/// </summary>
		protected override bool onTappedBackBtnCore() {

			// Back handling takes two passes. The first accepted press sets isBack_, starts
			// blurOut and returns false, so the page stays. The blurOut callback sets
			// isBackFadeDone_ and calls onTappedBackBtn again, and this time the method returns
			// true. Presses during the fade, or while the blur is still active, return false.
			Common.BackKeyChecker.tellBackKeyProcIsDone();
			if(isBackFadeDone_) {
				return true;
			} else {
				if(isBack_) {
					//二重で呼ばない
					return false;
				}
				//これを押せばブラーの状態じゃなくしたかった
				//でも引数がこまけえんじゃよ(号泣)
				if(blur_.isNowBlur) {
					return false;
				}
				
				isBack_ = true;
				//ブラーを解除した後にアニメーションをはさむパターン
				blur_.blurOut(() => {
					isBackFadeDone_ = true;
					// onTappedBackBtn is not re-entered if FramePageController is already in a
					// page transition.
					if(!FramePageController.IsTrans) {
						onTappedBackBtn();
					}
				});

				return false;
			}
		}

		//アイテム周りの設定------------------------------------
		/// <summary>
		/// アイテムの選択異動状態切り替え
		/// </summary>
		/// <returns>trueが選択した，falseが解除</returns>
		private bool selectItem(Common.CatalogHolder.ElemInfo info) {
			// Toggles info in the selection: it is removed if already listed, added if there is
			// room, and otherwise nothing changes. The method returns true only for an add.
			bool ret = false;
			//ソートしない限りは現在の色が反映されないはずだけどめんどくさいので全消し
			selectedArmamentElemInfo_.ForEach((x) => { x.isSelected = false; });
			//見つからないなら-1
			int pos = selectedArmamentElemInfo_.FindIndex((x) => {
				//発シズレしている人は第一キーで照合できるので，ココに来ない
				//でも安定しないと怖いので，念のためすべてを比較したが見つからない時に消されるとかは無い
				if(x.data == null && x.id == info.id && x.UniId == info.UniId) {
					// Entries without data match on id and UniId. An entry with wepData or
					// equipData never matches an info lacking it, because comparing a long with
					// the null from ?. is false.
					return true;
				}
				if(x.wepData != null && x.wepData.UniqueId == info.wepData?.UniqueId) {
					return true;
				}
				if(x.equipData != null && x.equipData.UniqueId == info.equipData?.UniqueId) {
					return true;
				}
				return false;
			});
			// Every listed entry is flagged selected again, including one about to be removed.
			// Callers then overwrite the tapped info's flag with the return value.
			selectedArmamentElemInfo_.ForEach((x) => { x.isSelected = true; });
			//見つかった時(五郎)
			if(pos >= 0) {
				//抜く
				selectedArmamentElemInfo_.RemoveAt(pos);
			}
			else if(selectedArmamentElemInfo_.Count < SELECT_MAX) {
				//見つからなくて，空きがある時(輝夜)
				//加える
				selectedArmamentElemInfo_.Add(info);
				// For example, with 10 items already selected, an unlisted item is not added and
				// ret stays false.
				ret = true;
			}
			//見つからないけど，空きがない時(レオ)何もしない

			//再描画
			refreshItems();
			//選択が０だったら，次に進めない庭
			submitBtn_.interactable = selectedArmamentElemInfo_.Count > 0;

			return ret;
		}
		/// <summary>
		/// 選択アイテムの表示のリフレッシュ
		/// </summary>
		private void refreshItems() {
			//全消し
			for(int i = 0; i < items_.Length;i++) {
				// All slots are hidden first, and the first Count slots are then filled in list
				// order. Removing an item therefore shifts the later ones forward by one slot.
				items_[i].setActive(false);
			}
			//数だけ表示
			var ct = CatalogTableAccessor.InstanceOrNull;
			// Gold is the sum of catalog saleGoldPrice plus calcTotalExp; medals are the sum of
			// saleMedalPrice. For example, prices of 100 and 50 with an exp value of 30 give 180
			// Gold.
			long gold = 0;
			long medal = 0;
			for(int i = 0; i < selectedArmamentElemInfo_.Count; i++) {
				var info = selectedArmamentElemInfo_[i];
				items_[i].setData(info);
				var line = ct.get(info.CatId);
				gold += line.saleGoldPrice;
				medal += line.saleMedalPrice;
			}
			gold += calcTotalExp();

			//その他の所持Goldを足した時にGoldMaxを超えるなら表示色を替える
			if(gold + UserStatus.Instance.resource.Gold > UserStatus.Instance.resource.GoldMax) {
				// The total turns red when held Gold plus the sale would exceed GoldMax. For
				// example, 900 held, a max of 1000 and a sale of 150 give 1050, so it shows red.
				saleGoldValue_.setColor(UnityEngine.Color.red);
			} else {
				saleGoldValue_.setColor(UnityEngine.Color.white);
			}
			//値も更新
			saleGoldValue_.setTargetValue(gold,false);
			saleMedalValue_.setTargetValue(medal,false);
		}

		/// <summary>
		/// Converts each selected item's growth into Gold. The level costs for levels 1 to Lv-1
		/// from the matching cost table are summed, the current Exp is added, and the result is
		/// multiplied by materialExpRate and floored per item. For example, Lv 3 with costs of 10
		/// and 20 and Exp 5 gives 35, which at a rate of 0.5 becomes 17.
		/// </summary>
		private long calcTotalExp() {

			CatalogTableAccessor ct = CatalogTableAccessor.InstanceOrNull;
			DefinesTableAccessor d = DefinesTableAccessor.InstanceOrNull;
			System.Func<int,int,int> fWep = (r,lv) => {
				var o = Weapon_CostTableAccessor.Instance;
				return o.getCost(r,lv);
			};
			System.Func<int,int,int> fEquip = (r,lv) => {
				var o = Equipment_CostTableAccessor.Instance;
				return o.getCost(r,lv);
			};
			// An unknown category adds no level costs, but its current Exp still counts after the
			// warning.
			System.Func<int,int,int> fDummy = (_,__) => {
				return 0;
			};
			System.Func<int,int,int> f = null;

			long ret = 0;
			for(int i=0; i< selectedArmamentElemInfo_.Count;i++) {
				var info = selectedArmamentElemInfo_[i];
				short lv = info.data.LvData.Lv;
				byte r = info.rarity;
				var cat = ct.get(info.id).category;
				if(cat == CatalogTableAccessor.Category.WeaponL || cat == CatalogTableAccessor.Category.WeaponS) {
					f = fWep;
				} else if(cat == CatalogTableAccessor.Category.EquipA || cat == CatalogTableAccessor.Category.EquipL) {
					f = fEquip;
				} else {
					Diagnostics.Error.warn("なんか違うの混ざっとる");
					f = fDummy;
				}
				long tmp = 0;
				// At level 1 or below this loop adds nothing.
				for(int toLv = 1;toLv < lv;toLv++) {
					tmp += f(r,toLv);
				}
				tmp += info.data.LvData.Exp;
				// Flooring each item separately means fractions are never carried from one item to
				// the next.
				ret += UnityEngine.Mathf.FloorToInt(tmp * d.materialExpRate);
			}

			return ret;
		}

		/// <summary>
		/// アイテムがタップされた時の挙動
		/// </summary>
		private void onTappedSelectedItem(Common.CatalogHolder.ElemInfo info) {

			//解除する前のフラグを取得
			bool wasSelected = info.isSelected;
			//設定しようとした場合に，処理されるかを取得してから設定
			//１枚目にはチェックが入らなかったが，設定を保存したうえで
			//武器一覧で選択するとダメージで止まっていた．
			//その後に売却画面で解除してみて，同じようにダメージを見ようとすると
			//チェックが入らなくなった
			//のでisSelectの設定必要なおも
			bool isSelected = selectItem(info);
			// The returned flag is written back to info. The sound and the removal of the list
			// check mark happen only when the item was selected before and is now removed.
			info.isSelected = isSelected;
			if(isSelected == false) {
				if(wasSelected != false) {
					//実際に選択を外したときは，音かけて
					Sound.Player.playSE(seNegative_);
					armaHandler_.eraseCheckMark(info);
				}
			}
		}

		//戻る系-------------------------------------
		/// <summary>
		/// 最終確認ウィンドウ
		/// </summary>
		private void finalWin() {
			// Opens the final window with the displayed totals, using 0 if a total has no value.
			// Its submit callback builds and sends the sell request.
			Pages.Frame.Laboratory.SubPages.Sale.SaleFinalWin.Body.create(
				selectedArmamentElemInfo_,
				saleGoldValue_.CurrentValue ?? 0,
				saleMedalValue_.CurrentValue ?? 0,
				() => {
					//APIの引数を作る
					var weaponNumberList = new System.Collections.Generic.List<long>();
					var equipNumberList = new System.Collections.Generic.List<long>();
					var ct = CatalogTableAccessor.InstanceOrNull;
					// Unique ids are split into weapon and equipment arrays by catalog category.
					// Any other category is warned about and left out of the request.
					foreach(var e in selectedArmamentElemInfo_) {
						var cat = ct.get(e.id).category;
						if(cat == CatalogTableAccessor.Category.WeaponL || cat == CatalogTableAccessor.Category.WeaponS) {
							weaponNumberList.Add(e.wepData.UniqueId);
						} else if(cat == CatalogTableAccessor.Category.EquipL || cat == CatalogTableAccessor.Category.EquipA) {
							equipNumberList.Add(e.equipData.UniqueId);
						} else {
							Diagnostics.Error.warn("変なの混ざっとる");
						}
					}

					//売却前のGoldを保存
					var before = UserStatus.Instance.resource.Gold;

					// The connecting effect stays until the response arrives and is disposed first
					// thing in the handler.
					var handle = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);
					var param = new System.Collections.Generic.Dictionary<string,object>();
					param.Add("weapon_numbers",weaponNumberList.ToArray());
					param.Add("equipment_numbers",equipNumberList.ToArray());
					// No catalog ids are sent; the sale names items only by their unique numbers.
					param.Add("catalog_ids",new string[0]);
					// The subscription is kept so that OnDestroy can dispose it if the page closes
					// before the reply.
					apiHandle_ = WebApi.Caller.
						api_armament_sell(param,null,false)
						.Subscribe((res) => {
												handle.Dispose();
												apiHandle_ = null;

												//UIの侵食
												UserStatus.Instance.updateUserParams(
													res.Result.Inventory,
													res.Result.Resource
												);
												//グレーアウト解除
												lastSelectedElemInfo_ = null;
												// The user status is updated from the response
												// before the list handler refreshes, so the list
												// reflects the server's inventory.
												armaHandler_.refreshParam();
												Sound.Player.playSE("jgl_get_treasure");

												foreach (var e in selectedArmamentElemInfo_)
												{
													// Each sold item is removed from the list handler
													// and from the local weapon or equipment list.
													armaHandler_.remove(e.data);
													var cat = ct.get(e.id).category;
													if (cat == CatalogTableAccessor.Category.WeaponL || cat == CatalogTableAccessor.Category.WeaponS)
													{
														UserStatus.Instance.weaponList.remove(e.wepData.UniqueId);
													}
													else if (cat == CatalogTableAccessor.Category.EquipL || cat == CatalogTableAccessor.Category.EquipA)
													{
														UserStatus.Instance.equipmentList.remove(e.equipData.UniqueId);
													}
													else
													{
														Diagnostics.Error.warn("変なの混ざっとるっての");
													}
												}
												armaHandler_.updateGearCash();

												// The expected totals are read here because
												// refreshItems, after the clear below, retargets
												// both counters to 0.
												var tmpGold = saleGoldValue_.CurrentValue.Value;
												var tmpMedal = saleMedalValue_.CurrentValue.Value;

												selectedArmamentElemInfo_.Clear();
												setSortInteractable();
												refreshItems();
												refreshCapacityText();
												refreshGoldMedalValue();
												submitBtn_.interactable = false;


												// Compares the Gold actually gained with the
												// expected amount. For example, with 900 held, a max
												// of 1000 and 150 expected, the result is 1000, so
												// diff is 100 and isMax is true, and the extra note
												// is shown.
												var after = UserStatus.Instance.resource.Gold;
												//実際にもらった額
												var diff = after - before;
												//GoldMaxに到達しているか
												var isMax = UserStatus.Instance.resource.Gold == UserStatus.Instance.resource.GoldMax;


												// Both dialog callbacks return true, so the dialog
												// is only informational.
												Sub.UI.SimpleWindow.SimpleDialog.createOk(
													FramePageController.WindowRoot,
													string.Empty,
													string.Format(Configs.getMessageStr("P_LAB_MSG_GET_GOLD_FORMAT"),
																				//もらった額と計算した額かGoldMaxにゲットしているときは追加メッセージなし
																				(isMax == false && diff == tmpGold ) ? "" : Configs.getMessageStr("P_LAB_MSG_GET_GOLD_DIFF")
												),
													(_) => { return true; },
													(_) => { return true; });
											});
				});

		}

		/// <summary>
		/// パラメータ
		/// </summary>
		public class StaticParameters : Common.PageLayout.SubPageBaseT<Main,StaticParameters,object,object>.StaticParametersBase {
			/// <summary>
			/// Prefab名
			/// </summary>
			public override string PrefabName { get { return "LaboratorySubPageSale"; } }
			/// <summary>
			///背景Prefab 無し
			/// </summary>
			public override string BgPrefabName { get { return null; } }
			/// <summary>
			/// 無し
			/// </summary>
			public override string BgmName { get { return null; } }
			/// <summary>
			///タイトル
			/// </summary>
			public override string Title { get { return nmlTitle("LAB_SALE"); } }
		}
	}
}
