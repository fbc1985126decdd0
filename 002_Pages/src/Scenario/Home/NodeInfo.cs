/*
 * Plain data for one home node. The constructor sets the list index, camera index, type, node id
 * and the avatar and collider handles. The avatar, collider and party caches and camLookatHash
 * start unset and are filled in afterwards.
 */
namespace Scenario.Home
{
	/// <summary>
	/// ホーム画面のノード一つ（スクリプトの addNodeInfo）：置くアバターとコライダーのハンドル、カメラ、
	/// 作ったアバター・コライダーの控え（ドレス編集から戻ったときに作り直すため）、元のパーティ枠.
	/// </summary>
	public class NodeInfo
	{
		public enum Type
		{
			Home,
			Dresser,
		}

		/// <summary>ノードに置いたキャラクター（パーティの枠）</summary>
		public class Party
		{
			public UserData.PlayerParty.Mode mode;
			public int partyIdx;
			public int partySlot;
		}

		/// <summary>作ったアバターの控え</summary>
		public class AvatarCache
		{
			public uint cbaseId;
			public uint costumeId;
			public string[] stateList;
			public uint[] attachmentList;
			public uint currentNodeId;
			public uint nodeId;
			public uint actressId;
			public uint exActressId;

			public AvatarCache(uint cbaseId, uint costumeId, string[] stateList, uint[] attachmentList, uint currentNodeId, uint nodeId)
			{
				this.cbaseId = cbaseId;
				this.costumeId = costumeId;
				this.stateList = stateList;
				this.attachmentList = attachmentList;
				this.currentNodeId = currentNodeId;
				this.nodeId = nodeId;
				// actressId and exActressId are read from the character base table for cbaseId at
				// construction, so they always follow the cbaseId given.
				actressId = Chara_BaseTableAccessor.Instance.getActressId(cbaseId);
				exActressId = Chara_BaseTableAccessor.Instance.getExActressId(cbaseId);
			}

			/// <summary>
			/// The copy constructor repeats those table lookups and shares the stateList and
			/// attachmentList arrays with src rather than copying them.
			/// </summary>
			public AvatarCache(AvatarCache src)
				: this(src.cbaseId, src.costumeId, src.stateList, src.attachmentList, src.currentNodeId, src.nodeId)
			{
			}
		}

		/// <summary>作ったコライダーの控え</summary>
		public class ColliderCache
		{
			public string prefabName;
			public uint currentNodeId;
			public uint nodeId;
			public int homeInfoIdx;

			public ColliderCache(string prefabName, uint currentNodeId, uint nodeId, int homeInfoIdx)
			{
				this.prefabName = prefabName;
				this.currentNodeId = currentNodeId;
				this.nodeId = nodeId;
				this.homeInfoIdx = homeInfoIdx;
			}
		}

		/// <summary>一覧の中の位置</summary>
		public int idx;
		public int cameraIdx;
		public Type type;
		public uint nodeId;
		public uint avatarHandle;
		public uint colliderHandle;
		public AvatarCache avatar;
		public ColliderCache collider;
		public Party party;
		/// <summary>ノードのカメラの注視する物の名前の CRC</summary>
		public uint camLookatHash;

		public NodeInfo(int idx, uint avatarHandle, uint colliderHandle, int cameraIdx, Type type, uint nodeId)
		{
			this.idx = idx;
			this.avatarHandle = avatarHandle;
			this.colliderHandle = colliderHandle;
			this.cameraIdx = cameraIdx;
			this.type = type;
			this.nodeId = nodeId;
		}

		/// <summary>
		/// Replaces any earlier party info with a new object.
		/// </summary>
		public void setPartyInfo(UserData.PlayerParty.Mode mode, int partyIdx, int partySlot)
		{
			party = new Party { mode = mode, partyIdx = partyIdx, partySlot = partySlot };
		}
	}
}
