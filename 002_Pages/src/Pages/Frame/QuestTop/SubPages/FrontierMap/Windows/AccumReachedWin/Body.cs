/*
 * Shows the window that appears when an accumulation bonus is reached and lets the player pick a
 * reward. `setup` branches on the bonus pattern code. The character pattern fills `charaIcon_`
 * from the currently shown party, greys out characters not in `ids`, and makes slot 3 a random
 * choice. Other patterns fill `icon_` from the pattern's catalog ids and hide the unused slots.
 * Each icon's callbacks either replace `accumu_` with the new result and block every sibling, or
 * start the close animation. The close animation event hands the latest `accumu_` to `onComplete_`
 * and destroys the window.
 */
using System;
using System.Linq;
using UnityEngine;
using WebApi.Decoder;
using Common.CatalogIcon;
using UI;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.AccumReachedWin
{
	[AddComponentMenu( "Pages/Frame/QuestTop/SubPages/FrontierMap/Windows/AccumReachedWin/Body" )]
	public sealed class Body : MonoBehaviourEx
	{
		/// <summary>
		/// Only `Chara` is compared against in this code.
		/// </summary>
		private enum RewardType
		{
			Chara = 10, //キャラクター
			Attr = 20, //属性（物理・火・・・）
			WeaponDress = 30, //武器コーデ（セレクト！クロス！ショット！）
			GearType = 40, //装備の種別（ランス・ナイフ・・・）
			AttrCross = 50, //属性×武器コーデ（物・クロス・・・）
			AttrShot = 60, //属性×武器コーデ（物・ショット・・・）
			AttrTops = 70, //属性×装備の種別（物・弓・・・）
			AttrBottoms = 80, //属性×装備の種別（物・ダガー・・・）
		}

		[SerializeField] private Animator mainAnim_;
		[SerializeField] private UIGraphicPointerInsideChecker fxPIC_;

		//武器、キャラクター
		[SerializeField] private GameObject charaRoot_;
		[SerializeField] private GameObject otherRoot_;
		[SerializeField] private Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.AccumReachedWin.CharaReward[] charaIcon_;
		[SerializeField] private Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.AccumReachedWin.Reward[] icon_;

		[SerializeField] private AutoHandler charaBackShell_;

		private System.Action<CommonFrontierAccumBonusType> onComplete_;
		private CommonFrontierAccumBonusType accumu_;
		private InputSystem.FingerInput fingerInput_ = new InputSystem.FingerInput( false );

		public void setup(
			CommonFrontierAccumBonusType accumu,
			uint[] ids,
			uint[] charaRewards,
			System.Action<CommonFrontierAccumBonusType> onComplete
			)
		{
			accumu_ = accumu;
			onComplete_ = onComplete;

			long pattern = accumu.PatternCode;
			// Stays empty for the character pattern.
			var args = new string[] { };

			var detailTbl = Singleton<Frontier_Accum_Bonus_Pattern_DetailTableAccessor>.Instance;
			if ( pattern != (long)RewardType.Chara )
			{
				// The detail table is keyed by the pattern code as a decimal string.
				args = detailTbl.getCatalogIds( pattern.ToString() ).ToArray();
				charaBackShell_.gameObject.SetActive( false );
			}
			else
			{
				charaBackShell_.gameObject.SetActive( true );
			}

			// Uses the normal party currently shown in party editing.
			int partyIndex = Pages.Frame.PartyTop.PartyEditManager.Instance.showingNormalPartyIdx;
			var party = UserStatus.Instance.partySetting.getParty( UserData.PlayerParty.Mode.Normal, partyIndex ).Units;

			var isCharaType = ( pattern == (long)RewardType.Chara );

			if( isCharaType )
			{
				this.charaRoot_.SetActive( true );
				this.otherRoot_.SetActive( false );

				for ( int i = 0; i < charaIcon_.Length; i++ )
				{
					// Reward ids past the end of `charaRewards` become 0.
					charaIcon_[i].setup(
						Game.TexManager,
						i,
						i < charaRewards.Length ? charaRewards[i] : 0u,
						( newAccumu ) =>
						{
							// Stores the bonus returned by the selection and makes every character
							// icon untappable.
							this.accumu_ = newAccumu;
							foreach( var item in this.charaIcon_ ) { item.noTap(); }
						},
						() => this.mainAnim_.SetBool("Visible", false)
					);
				}
				this.charaBackShell_.setup( Game.TexManager );
				this.charaBackShell_.load( StrId.cnv( "shell_sgea_04_01" ) );

				// Slots for party members with a character are loaded with that character; members
				// not listed in `ids` are greyed out and cannot be tapped.
				int simUnitNum = party.Values.Count( x => x.Character != null );
				int i2 = 0;
				for( ; i2 < simUnitNum; i2++ )
				{
					if ( pattern == (long)RewardType.Chara )
					{
						charaIcon_[i2].load( party[i2].Character.Id );
						if ( !ids.Contains( party[i2].Character.Id ) )
						{
							charaIcon_[i2].invalid();
						}
					}
				}
				for( ; i2 < icon_.Length - 1; i2++ )
				{
					charaIcon_[i2].load( 0u );
				}
				// Runs after the loads above, so slot 3 becomes the random choice whatever was
				// loaded into it.
				charaIcon_[ 3 ].setRandom();
			}
			else
			{
				this.charaRoot_.SetActive( false );
				this.otherRoot_.SetActive( true );

				for ( int i = 0; i < icon_.Length; i++ )
				{
					icon_[i].setup(
						Game.TexManager,
						i,
						0,
						( newAccumu ) =>
						{
							this.accumu_ = newAccumu;
							foreach( var item in this.icon_ ) { item.noTap(); }

						},
						() => this.mainAnim_.SetBool( "Visible", false )
					);
				}

				int len = args.Length;
				// Catalog ids fill the first slots in order, and the remaining slots are hidden.
				for ( int i = 0; i < len; i++ )
				{
					icon_[i].load( StrId.cnv( args[i] ) );
				}

				for ( ; len < icon_.Length; len++ )
				{
					icon_[len].gameObject.SetActive( false );
				}
			}
		}

		public void update()
		{
			// A short tap inside the effect area sets `WindowOpen`.
			if ( fxPIC_ != null )
			{
				fingerInput_.update( fxPIC_.IsPointerInside );
				if( fingerInput_.IsLastTapped )
				{
					if( fingerInput_.LastTappedParam.isShortTap )
					{
						mainAnim_.SetBool( "WindowOpen", true );
					}
				}
			}

			Array.ForEach( icon_, x => x.update() );
			Array.ForEach( charaIcon_, x => x.update() );
		}

		/// <summary>
		/// Called by the close animation's event. The callback fires at most once before being
		/// cleared, then the window destroys itself.
		/// </summary>
		public void _AnimEv_WinClosed()
		{
			if ( onComplete_ != null ) { onComplete_( accumu_ ); }
			//一応NULL更新
			onComplete_ = null;
			UnityEngine.Object.Destroy( this.gameObject );
		}

		private void OnDestroy()
		{
			fingerInput_ = null;
			onComplete_ = null;
			accumu_ = null;
		}
	}
}
