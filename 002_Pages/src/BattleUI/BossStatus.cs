using Common;
using UnityEngine;

namespace BattleUI {
	/// <summary>
	/// BOSSのステータス
	/// ただしEnemyStatusの派生
	/// </summary>
	public class BossStatus : EnemyStatus {
		/// <summary>
		/// 弱点アイコン
		/// </summary>
		[SerializeField]
		UIStatusIconCtrl weakCtrl_ = null;

		/// <summary>
		/// 弱点テキスト
		/// </summary>
		[SerializeField]
		GameObject weakText_ = null;

		/// <summary>
		/// ルート
		/// </summary>
		[SerializeField]
		RectTransform root_ = null;

		/// <summary>
		/// HP拡張ゲージルート
		/// </summary>
		[SerializeField]
		RectTransform exGaugeRoot_ = null;

		/// <summary>
		/// HP拡張ゲージプレハブ
		/// </summary>
		[SerializeField]
		GameObject exPrefab_ = null;

		/// <summary>
		/// チュートリアルでのポジションY
		/// </summary>
		[SerializeField]
		float tutorialPosY_ = -60f;

		/// <summary>
		/// HP拡張最大数
		/// </summary>
		const int exGaugeCountMax_g = 11;

		/// <summary>
		/// HP拡張
		/// </summary>
		BossHpEx[] exArray_ = null;

		/// <summary>
		/// Warning中でない経過時間
		/// </summary>
		float notWarningTime_ = 0f;

		/// <summary>
		/// HP最大
		/// </summary>
		float maxHp_;

		/// <summary>
		/// HP拡張1つ分の値
		/// </summary>
		float oneEx_;

		/// <summary>
		/// 前のインデックス
		/// </summary>
		int preIndex_;

		/// <summary>
		/// 前のレシオ
		/// </summary>
		float preRatio_;

		/// <summary>
		/// HP拡張１つ分の基本値
		/// </summary>
		float baseExVal_;

		/// <summary>
		/// チュートリアルかどうか
		/// </summary>
		bool isTutorial_;

		/// <summary>
		/// Warning呼び出し済みかどうか
		/// </summary>
		bool isCalledWarning_ = false;

		/// <summary>
		/// 設定
		/// </summary>
		public override void set(EnemyBase enemy) {
			// maxHp_ must be set before setExGauge, because getIndex sizes the gauge from it.
			maxHp_ = enemy.UnitBase.getMaxHitPoint();

			setExGauge();
			// The bar splits into exArray_.Length + 1 equal slices, the base bar being the last;
			// with 3 segments each slice is 0.25 of the ratio.
			oneEx_ = 1f / (exArray_.Length + 1);

			// チュートリアルならポジションを上に
			if(isTutorial_ && root_ != null) {
				root_.localPosition = new Vector2(0f, tutorialPosY_);
			}

			// Runs last so that the setHp calls it may make already see oneEx_ and the new
			// exArray_.
			base.set(enemy);
		}

		/// <summary>
		/// チュートリアルモードを設定する
		/// </summary>
		public void setTutorialPosition(bool isTutorial) {
			isTutorial_ = isTutorial;
		}

		/// <summary>
		/// 表示
		/// </summary>
		public void show() {
			if (target_ != null) {
				gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// OFF
		/// </summary>
		public void off() {
			clear();
			gameObject.SetActive(false);
		}

		/// <summary>
		/// 更新
		/// </summary>
		public override void update() {
			if (target_ == null) {
				return;
			}

			// このオブジェクトが見えているかどうか
			if (gameObject.activeSelf == false) {
				if(UnitManager.enemyPause_g == true) {
					return;
				}

				// Once a warning has been seen, the auto-show timer stops for good; show() must
				// then come from elsewhere.
				if(isCalledWarning_ == false) {
					if(WaveManager.Instance.IsWarning) {
						isCalledWarning_ = true;
						return;
					}

					notWarningTime_ += AppTime.DeltaTime;
					// Shows the bar after 5 seconds of hidden, unpaused, warning-free time.
					if (notWarningTime_ > 5f) {
						show();
					}
				}
			} else {
				base.update();
			}
		}

		/// <summary>
		/// 抵抗アイコンを設定する
		/// </summary>
		protected override void setResist(EnemyBase enemy) {
			if(enemy == null) {
				return;
			}

			// 敵パラメータのregistIconsを参照する
			string[] iconAry = enemy.enemyParams.registIcons;
			resistIcons_ = new UIStatusIconCtrl.Handle[iconAry.Length];
			for (int idx = 0; idx < iconAry.Length; ++idx) {
				// Resistのアイコンを使用してみて nullだったら弱点のアイコンを参照する
				UIStatusIconCtrl.Handle handle = resistCtrl_.add(iconAry[idx]);
				// An icon key unknown to the resist control falls back to the weak control, so one
				// key list feeds both.
				if (handle == null) {
					handle = weakCtrl_.add(iconAry[idx]);
				}
				resistIcons_[idx] = handle;
			}

			// 抵抗テキストを設定
			setResistText();

			// 弱点テキストの表示
			if (weakText_ != null) {
                weakText_.SetActive(weakCtrl_.Count > 0);
			}
		}

		/// <summary>
		/// HPを設定する
		/// </summary>
		protected override void setHp(float ratio) {
			// 計算してほしくないので
			if (preRatio_ == ratio) {
				return;
			}

			// 設定値がnullか空ならだめ
			if (exArray_ == null || exArray_.Length == 0) {
				base.setHp(ratio);
				preRatio_ = ratio;
				return;
			}

			// 基本値×count + value で表示できる
			int count = (int)(ratio / oneEx_);
			float val = ratio;
			// At 0 and 1 val stays equal to ratio; at 1 count equals Length + 1, which lights
			// every segment.
			if(ratio != 0f && ratio != 1f) {
				val = (ratio - (oneEx_ * count)) / oneEx_;
				// Exact slice boundaries, such as 0.5, would show an empty base bar; the value
				// borrows one segment instead, giving count 1 and val 1.
				if(val == 0f && count > 0) {
					val = 1f;
					count--;
				}
			}

			// カウント分アクティブに
			if(preIndex_ != count) {
				for(int idx = 0; idx < exArray_.Length; ++idx) {
					exArray_[idx].setActive(idx < count);
				}
			}

			base.setHp(val);

			preIndex_ = count;
			preRatio_ = ratio;
		}

		/// <summary>
		/// HP拡張ゲージを作る
		/// </summary>
		void setExGauge() {
			BattleDefines def = Battle.Instance.Defines;
			bool isOnline = Battle.Instance.Setting.isOnlineMode;
			// The base step differs between single and online play, so the segment count depends
			// on the mode.
			baseExVal_ = isOnline == false ? def.getValue("bossHpExBaseUpSingle") : def.getValue("bossHpExBaseUpMulti");

			// 作る個数を出す
			int exCount = getIndex(maxHp_);

			// すでに作っていたら一旦削除
			if(exArray_ != null) {
				// A repeat set() destroys the old segments so that they don't pile up under
				// exGaugeRoot_.
				for(int idx = 0; idx < exArray_.Length; ++idx) {
					Destroy(exArray_[idx].gameObject);
				}
				exArray_ = null;
			}

			// 作る
			exArray_ = new BossHpEx[exCount];
			for(int idx = 0; idx < exArray_.Length; ++idx) {
				GameObject gobj = Instantiate(exPrefab_);
				// false keeps the prefab's local layout instead of preserving its world position.
				gobj.transform.SetParent(exGaugeRoot_, false);
				gobj.SetActive(true);
				exArray_[idx] = gobj.GetComponent<BossHpEx>();
			}
		}

		/// <summary>
		/// HP拡張の個数を返す
		/// </summary>
		int getIndex(float val) {
			// 代入
			float value = baseExVal_;

			// 数
			int num = 0;
			// Each step costs one more base value than the last: with base 100 and max HP 700 it
			// subtracts 100, 200 and 300, leaving 100, which is not below 400, so 3. A base of 0
			// or less never ends the loop.
			while (value < val) {
				val -= value;
				num++;
				value += baseExVal_;
			}

			// 11を超えていたら11にして返す
			if(num > exGaugeCountMax_g) {
				return exGaugeCountMax_g;
			}

			return num;
		}
	}
}
