/*
 * Holds one frontier hex. The fixed fields are read once in the constructor from the hex table row
 * at idIndex, while status, guard, timer, buff and position can change through the setters. Pos
 * starts equal to rawPos and only becomes a grid index after setPosOfs.
 */
using System.Linq;
using PMath;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap
{
	/// <summary>
	/// One hex of a frontier map: its row of the map's hex table and its state from the web API.
	/// </summary>
	public sealed class HexData
	{
		public enum Status
		{
			Secret,
			Disable,
			Lock,
			UnLock,
			Clear,
		}

		public readonly QuestType questType;
		public readonly uint idIndex;
		public readonly uint mapId;
		public readonly Frontier_HexTableAccessor.HexType hexType;
		public readonly Frontier_HexTableAccessor.TermType termType;
		public readonly Int2 rawPos;
		public readonly byte[] needKeyList;
		public readonly byte[] hintKeyList;
		public readonly string scenaScript;
		public readonly uint tipsId;
		public readonly uint hitokoeId;
		public readonly bool showHitokoeAgain;
		public readonly BuffData clearBuff;

		public Status CurStatus { get; private set; }
		public bool IsGuarded { get; private set; }
		public bool IsTimed { get; private set; }
		public long? ReleaseAt { get; private set; }
		public BuffData CurBuff { get; private set; }
		public Int2 Pos { get; private set; }

		/// <summary>
		/// True for enemy, boss and rare hexes, which are the only types treated as battles here.
		/// </summary>
		public bool isBattle {
			get {
				return hexType == Frontier_HexTableAccessor.HexType.Enemy
					|| hexType == Frontier_HexTableAccessor.HexType.Boss
					|| hexType == Frontier_HexTableAccessor.HexType.Rare;
			}
		}

		public HexData(
			QuestType questType,
			Frontier_HexTableAccessor hexTbl,
			uint idIndex,
			uint mapId,
			Status status,
			bool isGuarded,
			long? releaseAt,
			uint[] curBuffs,
			Frontier_HexTableAccessor.TermType termType)
		{
			this.questType = questType;
			this.idIndex = idIndex;
			this.mapId = mapId;
			this.termType = termType;
			hexType = (Frontier_HexTableAccessor.HexType)hexTbl.getHexType(idIndex);
			rawPos = new Int2(hexTbl.getX(idIndex), hexTbl.getY(idIndex));
			Pos = rawPos;
			needKeyList = hexTbl.getRequireMapItems(idIndex).ToArray();
			var hints = hexTbl.getItemHintIndexes(idIndex).ToArray();
			// An empty hint list is stored as null rather than as an empty array, so readers must
			// check for null; needKeyList, by contrast, is always an array.
			hintKeyList = hints.Length != 0 ? hints : null;
			var scena = hexTbl.getScenario(idIndex);
			// An empty scenario is likewise kept as null.
			scenaScript = string.IsNullOrEmpty(scena) ? null : scena;
			tipsId = hexTbl.getTips(idIndex);
			hitokoeId = hexTbl.getHitokoeId(idIndex);
			showHitokoeAgain = hexTbl.getShowHitokoeAgain(idIndex);
			clearBuff = new BuffData(hexTbl.getClearBuffs(idIndex).ToArray());
			CurStatus = status;
			IsGuarded = isGuarded;
			// IsTimed is true exactly when a release time was given; setTimed can later change it
			// without touching ReleaseAt.
			IsTimed = releaseAt.HasValue;
			ReleaseAt = releaseAt;
			CurBuff = new BuffData(curBuffs);
		}

		/// <summary>Pos is rawPos less the map's lowest corner, an index into the map's grid.</summary>
		public void setPosOfs(Int2 ofs)
		{
			// For example, rawPos (5,7) with ofs (3,2) gives Pos (2,5). Each call recomputes from
			// rawPos, so repeated calls do not add up.
			Pos = rawPos - ofs;
		}

		public void setStatus(Status status)
		{
			CurStatus = status;
		}

		public void setGuarded(bool guarded)
		{
			IsGuarded = guarded;
		}

		public void setTimed(bool timed)
		{
			IsTimed = timed;
		}

		public void setCurBuff(uint[] buffs)
		{
			CurBuff = new BuffData(buffs);
		}
	}
}
