/*
 * Builds the final confirmation window for a sale. create counts the chosen items at catalog
 * rarities 4 down to 1 and checks whether any is in the auto-lock table. It then opens the window
 * with a height derived from those counts, and setup recomputes the height, adding space for the
 * auto-lock toggle and the over-limit line. setup lays out one text block per rarity from a copy
 * sorted by rarity, fills the totals message and wires the buttons. Submit calls the caller's
 * onSubmit and then closes. When an auto-lock item is present, submit stays disabled until the
 * toggle is checked.
 */
using System.Linq;

namespace Pages.Frame.Laboratory.SubPages.Sale.SaleFinalWin {
	/// <summary>
	/// 本文
	/// </summary>
	[UnityEngine.AddComponentMenu("Pages/Frame/Laboratory/SubPages/Sale/SaleFinalWin/Body")]
	public sealed class Body : Sub.UI.SimpleWindow.SimpleWindow.BodyBase {
		//拠点とかブラーとかに依存しないから，ほとんど丸ごとコピペで行ける
		//ちょっとウィンドウサイズだけ調整を要する
		/// <summary>
		/// 本体
		/// </summary>
		[UnityEngine.SerializeField]private UnityEngine.RectTransform window_;
		/// <summary>
		/// レアリティ4以上のリスト
		/// </summary>
		[UnityEngine.SerializeField]private UI.UITextEx messageR4_;
		/// <summary>
		/// レアリティ3のリスト
		/// </summary>
		[UnityEngine.SerializeField]private UI.UITextEx messageR3_;
		/// <summary>
		/// レアリティ2のリスト
		/// </summary>
		[UnityEngine.SerializeField]private UI.UITextEx messageR2_;
		/// <summary>
		/// レアリティ1のリスト
		/// </summary>
		[UnityEngine.SerializeField]private UI.UITextEx messageR1_;
		/// <summary>
		/// 売却額など
		/// </summary>
		[UnityEngine.SerializeField]private UI.UITextEx message_;
		/// <summary>
		/// 決定
		/// </summary>
		[UnityEngine.SerializeField]private UI.UIButtonEx submitButton_;
		/// <summary>
		/// 閉じる
		/// </summary>
		[UnityEngine.SerializeField]private UI.UIButtonEx closeButton_;
		/// <summary>
		/// 本当に売却するかのボタン(トグル)
		///警告が無い場合
		/// </summary>
		[UnityEngine.SerializeField]private UI.UIButtonEx realySellEventToggle_;
		/// <summary>
		/// チェックマーク
		/// 警告が無い場合
		/// </summary>
		[UnityEngine.SerializeField]private UnityEngine.GameObject realySellEventCheckMark_;

		/// <summary>
		/// 説明文入りだとこの高さ
		/// ウィンドウ高さ/(文の行数+2)を先に計算した結果
		/// </summary>
		private const float BODY_HEIGHT = 200.5f;
		/// <summary>
		/// ウィンドウ高さがウィンドウサイズに比例するので，上のように出した
		///  文の行数は割と変わるので，やっぱウィンドウサイズが算出できないとコンパイルエラーが大変
		/// ウィンドウ高さはかなり変わると思うので，倍率として算出しておくのが丸いんだよ
		/// </summary>
		private const float MESSAGE_RATIO = 0.75f;
		/// <summary>
		/// 文字の高さ
		/// </summary>
		private const int CHAR_HEIGHT = 46;
		/// <summary>
		/// 文(武器名とか書いてある)リストの外側の余白
		/// </summary>
		private const int R4_BLANK = 40;
		/// <summary>
		/// 文(武器名とか書いてある)リストの外側の余白
		/// </summary>
		private const int R3_BLANK = 40;
		/// <summary>
		/// 文(武器名とか書いてある)リストの外側の余白
		/// </summary>
		private const int R2_BLANK = 40;
		/// <summary>
		/// 文(武器名とか書いてある)リストの外側の余白
		/// </summary>
		private const int R1_BLANK = 40;

		/// <summary>
		/// 解放品ウィンドウ
		/// </summary>
		private const int EVENT_BLANK = 116;

		/// <summary>
		/// ウィンドウの作成
		/// </summary>
		/// <param name="elemInfoList">売却するもの</param>
		/// <param name="valueGold">得られるGold</param>
		/// <param name="valueMedal">得られるメダル</param>
		/// <param name="onSubmit">決定時</param>
		public static void create(System.Collections.Generic.List<Common.CatalogHolder.ElemInfo> elemInfoList,long valueGold,long valueMedal,System.Action onSubmit) {
			var at = Auto_Lock_ArmamentsTableAccessor.Instance;
			var ct = CatalogTableAccessor.InstanceOrNull;
			//レアリティ毎の数
			int r4 = elemInfoList.Count((x) => ct.get(x.id).rarity == 4);
			int r3 = elemInfoList.Count((x) => ct.get(x.id).rarity == 3);
			int r2 = elemInfoList.Count((x) => ct.get(x.id).rarity == 2);
			int r1 = elemInfoList.Count((x) => ct.get(x.id).rarity == 1);
			//自動ロック対象が含まれているか
			bool ef = elemInfoList.Count((x) => at.HashKeys.Contains(x.id)) > 0;

			// Height example: one rarity-4 item and nothing else gives r4Height 40+46*2=132, plus
			// MES_HEIGHT 63 makes 195, times 0.75 is 146.25, plus 200.5 is 346.75.
			Sub.UI.SimpleWindow.SimpleWindow.create(
				FramePageController.WindowRoot,
				"SaleFinalWindow",
				new UnityEngine.Vector2(661f,
																(r4Height(r4) +
																r3Height(r3) +
																r2Height(r2) +
																r1Height(r1) +
																MES_HEIGHT) * MESSAGE_RATIO +
																BODY_HEIGHT),
				Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ScaleUp,
				Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ScaleDown,
				(w) => {
					// The close request from the window frame closes it without calling onSubmit.
					w.close(false,null,true);
				},
				false,
				false,
				(body) => {
					var b = body as Body;
					// The counts computed above are passed on so setup does not count again.
					b.setup(elemInfoList,r4,r3,r2,r1,ef,valueGold,valueMedal,onSubmit);
				},
				-1);
		}

		/// <summary>
		/// ウィンドウの高さと文字数から，文用のウィンドウの高さを返す
		/// </summary>
		/// <param name="r4">文字数，０の場合は０を返す</param>
		private static float r4Height(int r4) {
			// A block is 40 of padding plus one line of CHAR_HEIGHT per item and one more line; a
			// zero count gives 0. For example, 3 items give 40+46*4=224.
			return r4 <= 0 ? 0 : R4_BLANK + CHAR_HEIGHT * (r4 + 1);
		}
		/// <summary>
		/// ウィンドウの高さと文字数から，文用のウィンドウの高さを返す
		/// </summary>
		/// <param name="r3">文字数，０の場合は０を返す</param>
		private static float r3Height(int r3) {
			return r3 <= 0 ? 0 : R3_BLANK + CHAR_HEIGHT * (r3 + 1);
		}
		/// <summary>
		/// ウィンドウの高さと文字数から，文用のウィンドウの高さを返す
		/// </summary>
		/// <param name="r2">文字数，０の場合は０を返す</param>
		private static float r2Height(int r2) {
			return r2 <= 0 ? 0 : R2_BLANK + CHAR_HEIGHT * (r2 + 1);
		}
		/// <summary>
		/// ウィンドウの高さと文字数から，文用のウィンドウの高さを返す
		/// </summary>
		/// <param name="r1">文字数，０の場合は０を返す</param>
		private static float r1Height(int r1) {
			return r1 <= 0 ? 0 : R1_BLANK + CHAR_HEIGHT * (r1 + 1);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void setup(System.Collections.Generic.List<Common.CatalogHolder.ElemInfo> elemInfoList,int r4,int r3,int r2,int r1,bool ef,long valueGold,long valueMedal,System.Action onSubmit) {

			//サイズはほしいが，消費行動文でサイズが伸びたら増大させたく，(理由は多分無い)
			System.Func<bool,int> message500 = (b) => {
				// The totals message gains one CHAR_HEIGHT line when the sale would exceed
				// GoldMax.
				return MES_HEIGHT + CHAR_HEIGHT * (b != false ? 1 : 0);
			};
			UserData.Resource res = UserStatus.Instance.resource;
			// This is the same test Main uses to turn its sale total red.
			bool isOver = res.Gold + valueGold > res.GoldMax;
			//ウィンドウズの高さを設定
			window_.sizeDelta = new UnityEngine.Vector2(window_.sizeDelta.x,
																									(r4Height(r4) +
																									r3Height(r3) +
																									r2Height(r2) +
																									r1Height(r1) +
																									message500(isOver)) * MESSAGE_RATIO +
																									//折りたたみがあるかないか
																									(ef != false ? EVENT_BLANK : 0) +
																									//最後(|A|/(n+2))*k+Aにしてつくった
																									BODY_HEIGHT);
			//もとのリストが参照渡しなので変更しないように別なの使う
			var copied = new Common.CatalogHolder.ElemInfo[elemInfoList.Count];
			// Sorting a copy keeps the caller's list in its order, because Main iterates it again
			// after submit.
			elemInfoList.CopyTo(copied);
			var list = copied.ToList();
			// Sorting by descending rarity places each rarity's items together, so the blocks read
			// from offsets 0, r4, r4+r3 and r4+r3+r2.
			list.Sort((x,y) => y.rarity - x.rarity);

			//メッセージ
			//レアリティに変わるとき
			makeMessages(list,messageR4_,4,r4,r4Height(r4) * MESSAGE_RATIO,0);
			makeMessages(list,messageR3_,3,r3,r3Height(r3) * MESSAGE_RATIO,r4);
			makeMessages(list,messageR2_,2,r2,r2Height(r2) * MESSAGE_RATIO,r4 + r3);
			makeMessages(list,messageR1_,1,r1,r1Height(r1) * MESSAGE_RATIO,r4 + r3 + r2);

			realySellEventToggle_.gameObject.SetActive(ef);

			var mess = MessageTableAccessor.InstanceOrNull;
			// The format receives the Gold, the medals, one of two colour codes chosen by isOver,
			// and the over-limit text or an empty string.
			message_.text = string.Format
																		(mess.getMessage("P_LAB_MSG_SALE_FINAL_MSG_FORMAT"),
																			valueGold,
																			valueMedal,
																			isOver ? "E61836" : "585858",
																			isOver ? mess.getMessage("P_LAB_MSG_SALE_GOLD_OVER") : "");
			//改めて，サイズを設定
			message_.rectTransform.sizeDelta = new UnityEngine.Vector2(message_.rectTransform.sizeDelta.x,message500(isOver) * MESSAGE_RATIO);





			//ボタンの方
			//解放フラグは出たとしても分離されて使われないフラグなので
			//来たときは表示，来ていなかったらフラグごと非表示
			realySellEventToggle_.gameObject.SetActive(ef);
			//これないとボタンのインターラクティブによって小窓を消せなくなる
			if(ef) {
				// With an auto-lock item present, submit starts disabled and the check mark hidden
				// until the toggle is tapped.
				submitButton_.interactable = false;
				realySellEventCheckMark_.gameObject.SetActive(false);
			}

			submitButton_.onClick.AddListener(() => {
				// onSubmit runs before close, so the caller's sell request starts while the window
				// is still open.
				onSubmit?.Invoke();
				close();
			});
			closeButton_.onClick.AddListener(() => {
				close();
			});

			realySellEventToggle_.onClick.AddListener(() => {
				// Each tap flips submit's interactable state and shows the check mark to match, so
				// a second tap disables submit again.
				submitButton_.interactable = !submitButton_.interactable;
				realySellEventCheckMark_.gameObject.SetActive(submitButton_.interactable);
			});

		}

		/// <summary>
		/// リストの外側で余白整える用．
		/// </summary>
		private static int MES_HEIGHT = 63;
		/// <summary>
		/// textEXのHeight変えて，テキスト整える用
		/// </summary>
		/// <param name="sortedList">サイズないやつ</param>
		/// <param name="textEx">なかみかくにん</param>
		/// <param name="rare">レアリティ(できれば引数に持たせたくないなーと思っている．なんで減算失敗して，０になった値が入ってくるやん)</param>
		/// <param name="amount">該当数</param>
		/// <param name="height">ウィンドウ(内側)の高さ</param>
		/// <param name="start">sortedListのどっから添え字数足したものかを用意すればココでstrを作れる</param>
		private void makeMessages(System.Collections.Generic.List<Common.CatalogHolder.ElemInfo> sortedList,UI.UITextEx textEx,int rare,int amount,float height,int start) {
			// The block height is set even when it is 0. With items present, one name per line is
			// taken from sortedList[start] to sortedList[start+amount-1] under the rarity heading;
			// otherwise the block is hidden.
			var mess = MessageTableAccessor.InstanceOrNull;
			var ct = CatalogTableAccessor.InstanceOrNull;
			//ウィンドウサイズ
			textEx.rectTransform.sizeDelta = new UnityEngine.Vector2(textEx.rectTransform.sizeDelta.x,height);
			if(amount > 0) {
				//武器のカテゴリの(レア度)
				string category = mess.getMessage("P_LAB_MSG_RARITY" + rare);
				//そのカテゴリで売却管理に登録されているもの
				string str = string.Empty;
				//今のところは，基本６つ程度なのでfor文にして其のまま足して
				//if文で最後に弾こうと思ったけど，改行が不要なので．
				//各外側の余白設定すれば問題ないですね
				for(int i = 0; i < amount; i++) {
					// Every name is followed by a line break, including the last, and the block
					// height allows for one more line than the item count.
					str += mess.getMessage(ct.get(sortedList[start + i].id).getName()) + System.Environment.NewLine;
				}
				//テキストの表示
				textEx.text = string.Format(mess.getMessage("P_LAB_MSG_GEAR_FORMAT"),category,str);
			} else {
				//０なら非表示
				textEx.text = string.Empty;
				// A rarity with no items hides its text object entirely.
				textEx.gameObject.SetActive(false);
			}
		}
	}
}
