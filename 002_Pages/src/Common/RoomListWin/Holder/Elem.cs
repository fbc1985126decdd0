/*
 * Draws one lobby row of the room list and supplies the scroll list that hosts those rows.
 * ScrollHolder.setup builds a vertical, top-pivoted list from the Elem prefab and forwards each
 * tapped ElemInfo to the caller's callback. firstInitialize hands the texture manager to the unit
 * icon, and each reset fills the row from the wrapped lobby: quest name, owner, comment, level and
 * rank numbers, tag badges, seat markers and the owner's unit icon.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UI;

namespace Common.RoomListWin.Holder {
	[AddComponentMenu("Common/RoomListWin/Holder/Elem")]
	public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo> {
		/// <summary>
		/// Seat markers for occupied places in the lobby.
		/// </summary>
		[System.Serializable]
		class Member {
			public GameObject[] seats;

			/// <summary>
			/// seats[i] is active when i &lt; count, so 4 seats with count 2 show the first two,
			/// count 0 hides all, and a count above the length shows all.
			/// </summary>
			public void setCount(int count) {
				for (var index = 0; index < seats.Length; ++index) {
					seats [index].SetActive (index < count);
				} 
			}
		}
		[SerializeField]
		CatalogIcon.AutoHandler unitIcon_;
		[SerializeField]
		UITextEx questName_;
		[SerializeField]
		UITextEx ownerName_;
		[SerializeField]
		UITextEx roomComment_;
		[SerializeField]
		global::UI.NumericText.Root lv_;
		[SerializeField]
		global::UI.NumericText.Root rank_;
		[SerializeField]
		UITextEx tagRank_;
		[SerializeField]
		UITextEx tagRound_;
		[SerializeField]
		Member member_;

		public override void reset (Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			base.reset (parent, elemInfo);

			var msgTbl = Singleton<MessageTableAccessor>.Instance;
			// The lobby's quest type index picks the section table that names its section through
			// the message table.
			var questType = Pages.Frame.QuestTop.QuestType.getFromIndex (elemInfo.lobbyInfo.QuestType);
			questName_.text = msgTbl.getMessage (questType.SecTbl.getName (elemInfo.lobbyInfo.SectionId));
			ownerName_.text = elemInfo.lobbyInfo.Owner.Profile.Name;
			roomComment_.text = elemInfo.lobbyInfo.Comment;

			lv_.setValue ((double)elemInfo.lobbyInfo.Owner.Profile.Level, true);
			rank_.setValue ((double)elemInfo.lobbyInfo.Owner.Profile.MultiLevel, true);

			var levelLabels = new string[] {
				"SYSTEM_MSG_ROOMLIST_ELEM_TAG_RANK_0"
				, "SYSTEM_MSG_ROOMLIST_ELEM_TAG_RANK_1"
				, "SYSTEM_MSG_ROOMLIST_ELEM_TAG_RANK_2"
			};
			// Tags.Rank indexes a 3-entry array, so it must be 0 to 2; rank 0 still sets a label,
			// but its badge parent is hidden, while rank 2 shows the _2 label.
			tagRank_.text = msgTbl.getMessage (levelLabels [elemInfo.lobbyInfo.Tags.Rank]);
			tagRank_.transform.parent.gameObject.SetActive (0 < elemInfo.lobbyInfo.Tags.Rank);

			var roundLabels = new string[] {
				"SYSTEM_MSG_ROOMLIST_ELEM_TAG_ROUND_0"
				, "SYSTEM_MSG_ROOMLIST_ELEM_TAG_ROUND_1"
				, "SYSTEM_MSG_ROOMLIST_ELEM_TAG_ROUND_2"
			};
			// Round follows the same rule as Rank, with values 0 to 2 and the badge hidden at 0.
			tagRound_.text = msgTbl.getMessage (roundLabels [elemInfo.lobbyInfo.Tags.Round]);
			tagRound_.transform.parent.gameObject.SetActive (0 < elemInfo.lobbyInfo.Tags.Round);
			member_.setCount ((int)elemInfo.lobbyInfo.MemberCount);

			// The icon is built from the owner's unit id, level, grade-up count, experience,
			// costume and accessories, with every other argument fixed at 0 or null.
			unitIcon_.load (new UserData.Chara (
				StrId.cnv(elemInfo.lobbyInfo.Owner.Unit.UnitId),
				(int)elemInfo.lobbyInfo.Owner.Unit.Level,
				(int)elemInfo.lobbyInfo.Owner.Unit.GradeupCount,
				elemInfo.lobbyInfo.Owner.Unit.Exp,
				0,
				StrId.cnv(elemInfo.lobbyInfo.Owner.Unit.CostumeId),
				elemInfo.lobbyInfo.Owner.Unit.AccessoryIds.Select(StrId.cnv).ToArray (),
				null,
				null,
				null,
				null,
				0
			));
		}

		public override void firstInitialize (Sub.UI.PlaceableScrollHolder.SlidableDirectionType slidableDirection, TexClusterForImage.ManagerRoot texClusterManager)
		{
			base.firstInitialize (slidableDirection, texClusterManager);
			unitIcon_.setup (texClusterManager);
		}
	}

	/// <summary>
	/// Wraps one lobby for the list; CatId always returns 0.
	/// </summary>
	public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo {
		public readonly WebApi.Decoder.CommonLobbyType lobbyInfo;

		public ElemInfo( WebApi.Decoder.CommonLobbyType lobbyInfo ) {
			this.lobbyInfo = lobbyInfo;
		}

		override public uint CatId { get { return 0; } }
	}

	[AddComponentMenu("Common/RoomListWin/Holder/ScrollHolder")]
	public class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
	{
		[SerializeField]
		Elem elementPrefab_;

		/// <summary>
		/// Every layout argument is fixed here; the only caller-supplied behaviour is the tap
		/// callback, which receives the tapped row's ElemInfo.
		/// </summary>
		public void setup(TexClusterForImage.ManagerRoot texManager, System.Action<ElemInfo> onTapped)
		{
			setupCore(
				texManager,
				elementPrefab_,
				Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical,
				Sub.UI.FastScrollHolder.HolderBase.PivotType.Top,
				Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY,
				1.0f,
				-1.0f,
				1,
				0f,
				999f,
				Sub.UI.PlaceableScrollHolder.HoldingModeType.Select,
				Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown,
				null,
				null,
				onTapped,
				null,
				null
			);
		}
	}
}
