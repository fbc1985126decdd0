/*
 * One character slot in the accumulation reward window, built on `RewardBase` with a character
 * image, a question-mark mark, a selection base and a no-image placeholder. Loading id 0 goes
 * through `release`, which shows the placeholder and greys the slot out. `setRandom` turns the
 * slot into the random choice, with an id derived from a message string.
 */
using System;
using UnityEngine;
using TexClusterForImage;
using UI;
using WebApi.Decoder;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.AccumReachedWin
{
	public sealed class CharaReward : RewardBase
	{
		[SerializeField] private ImageWithTexCluster image_;
		[SerializeField] private GameObject question_;
		[SerializeField] private GameObject selectBase_;
		[SerializeField] private GameObject noImage_;

		public override void setup(
			ManagerRoot texManager,
			int index,
			uint reward,
			Action<CommonFrontierAccumBonusType> onComplete,
			Action close
		)
		{
			base.setup( texManager, index, reward, onComplete, close );
			image_.setup( texManager );
		}

		/// <summary>
		/// A nonzero id loads the character's icon and sets the name from the catalog entry for
		/// that id. The grey colour and selection base are left as they were.
		/// </summary>
		public override void load( uint uid )
		{
			id_ = uid;
			if ( uid == 0 ) { release(); }
			else
			{
				var tbl = Singleton<Chara_BaseTableAccessor>.Instance;
				var icon = tbl.getIcon2( uid );
				image_.load( icon, icon );
				name_.text = Configs.getMessageStr( Singleton<CatalogTableAccessor>.Instance.get( this.id_ ).getName() );
				noImage_.SetActive( false );
				question_.SetActive( false );
			}
		}

		/// <summary>
		/// Ends in `invalid`, so an empty slot is always grey and untappable.
		/// </summary>
		public override void release()
		{
			id_ = 0;
			name_.text = string.Empty;
			noImage_.SetActive( true );
			selectBase_.SetActive( false );
			invalid();
		}

		public override void invalid()
		{
			image_.RawImage.color = Color.gray;
			noTap();
		}

		/// <summary>
		/// The image is left unchanged. `id_` is converted with `StrId.cnv` from a configured
		/// message rather than taken from a character.
		/// </summary>
		public void setRandom()
		{
			question_.SetActive( true );
			noImage_.SetActive( false );
			selectBase_.SetActive( true );
			id_ = StrId.cnv( Configs.getMessageStr( "P_QUESTTOP_MSG_FRONTIER_ACCUMU_BONUS_RANDOM_SHELL" ) );
			name_.text = Configs.getMessageStr( "P_QUESTTOP_MSG_FRONTIER_ACCUMU_BONUS_RANDOM" );
		}
	}
}
