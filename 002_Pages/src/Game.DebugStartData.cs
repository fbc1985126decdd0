/*
 * Debug launch options nested in Game. They are edited in the Unity Inspector and read through
 * Game.DStartData. When the party index is left negative, it falls back to the party that the
 * party edit screen is currently showing.
 */
using UnityEngine;
using Pages.Frame.QuestTop;

#pragma warning disable 1591

public sealed partial class Game :
MonoBehaviourEx
{
	// デバック起動用データ
	[System.Serializable]
	public sealed class DebugStartData
	{
		// バトル前に設定画面を表示するか
		[Tooltip("バトル前に設定画面を表示するか")]
		public bool levelSelectEnabled;
		[Range(-1, 4)]
		public int partyIndex = -1;
		// プレイヤーを死なないようにするか
		[Tooltip("プレイヤーを死なないようにするか")]
		public bool playerNoDeadEnabled;
		[Space( 8 )]
		public bool gotoBattle;	// バトル自動生成
		public QuestType.IdxT questType = QuestType.IdxT.SingleQuest;
		public string stageCode = "stage_story_02_01_0_1";
		public int    areaNo = 1;
		public int    zakoLevel = -1;
		public int    bossLevel = -1;
		public int    zakoRound = -1;
		public int    bossRound = -1;
		// サポーターとしても登場させるユニット番号(-1, 0, 1, 2)
		[Tooltip("サポーターとしても登場させるユニット番号(-1, 0, 1, 2)")]
		[Range(-1, 2)]
		public int    supporterIndex;

		public int PartyIndex
		{
			get
			{
				// The default of -1, or any other negative value, defers to PartyEditManager's
				// showing normal party index; the range attribute limits the field to 0 through 4
				// otherwise, and those values are returned as they are.
				return 0 > this.partyIndex
					? Pages.Frame.PartyTop.PartyEditManager.Instance.showingNormalPartyIdx
					: this.partyIndex;
			}
		}

	} // class: DebugStartData
} // class: Game
