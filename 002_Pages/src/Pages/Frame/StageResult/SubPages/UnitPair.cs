/*
 * Shows one unit's slot on the stage result screen (icon, rarity marks, level, experience gauge
 * and actress point counters) and returns an observable that plays the gauge animation. setup
 * compares the battle result's before and after data for the unit's character and actress. If the
 * unit is missing, an AI unit, or has no character data, setup shows the empty slot through
 * returnDefault and returns an observable that finishes at once. The gauge's level-up callback
 * advances the shown level. forceEnd sets a flag read when the animation is subscribed and, once
 * setup has succeeded, ends the gauge.
 */
using System;
using TexClusterForImage;
using UnityEngine;
using UI;
using UI.NumericText;
using UnityEngine.UI;
using UniRx;

namespace Pages.Frame.StageResult.SubPages
{
	public class UnitPair : MonoBehaviourEx
	{
		//----------------------------------------------------------------------
		// Class.
		//----------------------------------------------------------------------

		[System.Serializable]
		private class Rare
		{
			[SerializeField]
			private GameObject[] rareObj_;

			/// <summary>
			/// Activates the first rare objects and hides the rest. For example, rare 3 with five
			/// objects shows indices 0 to 2; zero or less hides all of them.
			/// </summary>
			public void setRare(int rare)
			{

				for(int i=0; i<rareObj_.Length;i++)
				{
					rareObj_[i].SetActive(i < rare);
				}
			}
		}


		//----------------------------------------------------------------------
		// SerializeField field
		//----------------------------------------------------------------------

		[SerializeField] private GameObject obj_;
		[SerializeField] private GameObject noneObj_;
		[SerializeField] private ImageWithTexCluster icon_;
		[SerializeField] private Rare rare_;
		[SerializeField] private UITextEx level_;
		[SerializeField] private Color lvMaxColor_ = Color.white;
		[SerializeField] private Gauge expGauge_;
		[SerializeField] private CountUpFx actPt_; 
		[SerializeField] private CountUpFx currentActPt_; 
		[SerializeField] private CountUpFx prevActPt_; 
		[SerializeField] private UIImageEx addImage_;
		[SerializeField] private Animator levelUpAnim_;
		[SerializeField] private Animator apUpAnim_;
		[SerializeField] private GameObject animaUpAnim_;
		[SerializeField] private ParticleSystem expParticle_;


		//----------------------------------------------------------------------
		// field & Property
		//----------------------------------------------------------------------

		bool isSetuped_ = false;
		/// <summary>
		/// isSetuped_ becomes true only after setup passes its null checks, so forceEnd leaves the
		/// gauge alone for an empty slot.
		/// </summary>
		bool isForceEnd_ = false;


		//----------------------------------------------------------------------
		// Function
		//----------------------------------------------------------------------


		//----------------------------------------------------------------------
		/// <summary>
		/// Setup
		/// </summary>
		//----------------------------------------------------------------------
		public IObservable<UniRx.Unit> setup(ManagerRoot texManager, UserData.Unit unit, bool isPresetBattle)
		{
			CatalogTableAccessor base_tbl = CatalogTableAccessor.Instance;

			BattleResult result = UserStatus.Instance.btlResult;

			if(unit == null || unit.IsAi) return returnDefault();

			UserData.Chara aChara;
			UserData.Chara bChara;

			//バトル前のキャラデータ
			if(!result.endBattle.before.characterList.TryGetValue(unit.Character.Id, out bChara) || isPresetBattle)
			{
				// Missing entries and preset battles fall back to the unit's current character, so
				// in a preset battle before and after are the same and no growth shows.
				bChara = unit.Character;
			}
			//バトル後のキャラデータ
			if(!result.endBattle.after.characterList.TryGetValue(unit.Character.Id, out aChara) || isPresetBattle)
			{
				aChara = unit.Character;
			}
			
			if(bChara == null || aChara == null){
				return returnDefault();
			}

			isSetuped_ = true;

			// A unit that was already at the cap before the battle counts as max. For example,
			// MaxLv 50 with a before level of 50 gives true.
			bool isMax = aChara.LvData.MaxLv <= bChara.LvData.Lv;

			obj_.SetActive(true);
			noneObj_.SetActive(false);

			string key = Chara_BaseTableAccessor.Instance.getImage(unit.Character.Id);
			icon_.setup(texManager);
			icon_.load(key, key);

			setLevel(bChara.LvData.Lv, isMax);

			byte rarity = base_tbl.get(unit.Character.Id).rarity;
			rare_.setRare(base_tbl.get(unit.Character.Id).rarity);

			Chara_ExpTableAccessor exp_tbl = Chara_ExpTableAccessor.Instance;

			DefinesTableAccessor def_tbl = DefinesTableAccessor.Instance;


			long exp = bChara.LvData.Exp;
			short firstLv = bChara.LvData.Lv;
			int lvCnt = 0;

			// Rarity is 1-based, so rarity 1 reads index 0. The earned points are scaled and
			// truncated, e.g. 120 * 1.5 = 180.
			float apRate = (float)def_tbl.actressPointScalesByRarity[rarity - 1];

			UserData.Actress beActress;
			UserData.Actress afActress = null;

			if(!result.endBattle.before.actressList.TryGetValue(unit.Character.ActressId, out beActress) || isPresetBattle)
			{
				beActress = new UserData.Actress(unit.Character.ActressId, 0, 0);
			}
			if(!result.endBattle.after.actressList.TryGetValue(unit.Character.ActressId, out afActress) || isPresetBattle)
			{
				afActress = new UserData.Actress(unit.Character.ActressId, 0, 0);
			}

			// The AP-up animator is enabled only when AP rose; preset battles zero both sides, so
			// it stays off.
			apUpAnim_.enabled = beActress.AP < afActress.AP;
			actPt_.setTargetValue((int)(result.endBattle.actressPoint * apRate));
			currentActPt_.playOnAwake = beActress.AP;
			currentActPt_.setTargetValue(isPresetBattle ? (long?)null : afActress.AP);
			prevActPt_.setTargetValue(isPresetBattle ? (long?)null : beActress.AP);
			//最大レベルなら表示しない
			if( isMax)
			{
				addImage_?.gameObject?.SetActive(false);
				expGauge_.setup(0f, 0f, result.endBattle.unitExp, false);
			}else{
				if(bChara.LvData.Exp == aChara.LvData.Exp)
				{
					addImage_?.gameObject?.SetActive(false);
				}
				// The gauge starts at the fraction of the before level, e.g. 30 of 100 exp gives
				// 0.3. It ends at the level gain plus the fraction of the after level, e.g. Lv 5
				// to 7 with 40 of 200 gives 2.2. The factor 1.0f avoids integer division.
				expGauge_.setup(1.0f * exp / exp_tbl.getExp(rarity, firstLv), aChara.LvData.Lv - bChara.LvData.Lv + (1.0f * aChara.LvData.Exp / exp_tbl.getExp(rarity, aChara.LvData.Lv)), result.endBattle.unitExp, true, 
				() => //レベルアップ時
				{
					// lvCnt counts the level-ups the gauge has passed, so firstLv + lvCnt is the
					// level now on screen.
					lvCnt++;

					if(aChara.LvData.MaxLv <= lvCnt + firstLv && 0 < result.endBattle.convertedEnergy){
						this.animaUpAnim_.SetActive(false);
						this.animaUpAnim_.SetActive(true);
					}

					// Turning the object off and then on restarts its animation on every level-up.
					levelUpAnim_.gameObject.SetActive(false);
					levelUpAnim_.gameObject.SetActive(true);

					setLevel(lvCnt + firstLv, (aChara.LvData.MaxLv <= lvCnt + firstLv));

					//レベルアップ音を再生する
					Sound.Player.playSE("result_level_up");
				}, 
				() =>//ゲージがExpを超えて進んだ時
				{
					if(expParticle_ != null && expParticle_.gameObject != null)
					{
						expParticle_.Stop();
					}
					addImage_?.gameObject?.SetActive(false);
				});
			}

			bool isAnimUp = false;


			// Nothing runs until the result is subscribed. isAnimUp keeps the anima effect to a
			// single play for max-level units.
			return Observable.Create<UniRx.Unit>(obs =>
				{
					// Effects start once, then the stream switches to per-frame updates. TakeWhile
					// completes it when the gauge reports IsEnd, and AddTo ties the subscription
					// to this GameObject.
					return Observable.Return(1).SelectMany( _ => {


						if(isForceEnd_ == false)
						{
							if(isMax && !isAnimUp && 0 < result.endBattle.convertedEnergy){
								isAnimUp = true;
								this.animaUpAnim_.SetActive(false);
								this.animaUpAnim_.SetActive(true);
							}

							// Particles play only when the before level was below the cap, leaving
							// room to grow.
							if(bChara.LvData.Lv < aChara.LvData.MaxLv
								&& expParticle_ != null && expParticle_.gameObject != null)
							{
								expParticle_.Play();
							}

							if(expGauge_ != null && expGauge_.gameObject != null)
							{
								expGauge_.countUp(1.5f);
							}
						}
						return this.UpdateAsObservable();
					}).TakeWhile( _ => !expGauge_.IsEnd).Subscribe(obs).AddTo(gameObject);
				});

		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 強制遷移
		/// </summary>
		//----------------------------------------------------------------------
		public void forceEnd()
		{
			// The flag is set before the isSetuped_ check, so a later subscription skips starting
			// the effects even for an empty slot.
			this.isForceEnd_ = true;

			if(!isSetuped_)return;

			this.expGauge_.forceEnd();

			//レベルアップアニメの停止（終端位置に戻る）
			this.animaUpAnim_.SetActive(false);
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// デフォルトに戻し終了した状態で返す
		/// </summary>
		/// <returns>The default.</returns>
		//----------------------------------------------------------------------
		private IObservable<UniRx.Unit> returnDefault()
		{
			obj_.SetActive(false);
			noneObj_.SetActive(true);

			// Clears the gauge, level text and point counter so a reused slot shows nothing from a
			// previous unit.
			if(expGauge_ != null) expGauge_.set(0f, 0);
			level_.text = string.Empty;
			addImage_?.gameObject.SetActive(false);
			actPt_.setTargetValue(0);

			return Observable.Return(UniRx.Unit.Default);
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// Lvテキスト更新
		/// </summary>
		/// <param name="level">Level. 表示するLv</param>
		/// <param name="isMax">If set to <c>true</c> is Lv max.</param>
		//----------------------------------------------------------------------
		private void setLevel(int level, bool isMax)
		{
			// The colour is only set, never reset, so once the max colour is applied it stays for
			// later calls.
			level_.text = level.ToString();
			if(isMax)
			{
				level_.color = lvMaxColor_;
			}
		}
	}
}
