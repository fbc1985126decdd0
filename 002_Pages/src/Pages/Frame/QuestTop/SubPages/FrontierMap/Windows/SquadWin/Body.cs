/*
 * Battle-member selection window built over the march stocks. refreshUI lists every stock, padded
 * with empty rows, and copies the current battle unit ids into battleMember_. It then drops
 * members with zero hp and writes the result back to the march data. Tapping a row first passes
 * enableChangeBattleMember, which gives a message key on failure. changeBattleMember then toggles
 * that id in or out and packs the members to the front. Each accepted change is pushed to both the
 * march data and the list.
 */
using System;
using System.Linq;
using Common;
using Toast = Common.Toast;
using Pages.Frame.QuestTop.SubPages.FrontierMap.March;
using Sub.UI;
using TexClusterForImage;
using UI;
using UnityEngine;
using UnityEngine.UI;
using static Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.SquadWin.UnitHolder.ScrollHolder;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.SquadWin {
	public sealed class Body : Base {
		/// <summary>
		/// Battle unit ids by party position, where 0 means an empty slot. refreshUI replaces it
		/// with the march data's array, so its length comes from there.
		/// </summary>
		private uint[] battleMember_ = new uint[3];

		public override void setup(TexClusterForImage.ManagerRoot texManager, Func<FrontierMap.March.Data> getMarchData)
		{
			base.setup(texManager, getMarchData);
		}

		public override void updateParam(FrontierMap.March.Stock[] preStocks)
		{
			// The list is refreshed with the new stocks before the heal effect plays on its
			// elements. base.updateParam then clears the request.
			unitHolder_.updateStocks(MarchData().Stocks);
			if(this.IsPlayEffect)
			{
				unitHolder_.playEffect();
			}
			base.updateParam(preStocks);
		}
		protected override Mode UnitHolerMode { get { return Mode.Select; } }

		protected override void onUnitTap(UnitHolder.ElemInfo info)
		{
			string em = null;
			// The error message is filled only when the change is refused. On refusal it is shown
			// as a toast and nothing changes.
			var valid = enableChangeBattleMember(info.id, out em);

			if(valid)
			{
				changeBattleMember( info.id );
				// The march data and the list's selection labels are both updated from the same
				// packed member array.
				MarchData().setBattleUnits(battleMember_);
				unitHolder_.updateMember(battleMember_);
			}
			else
			{
				Toast.Root.show(Toast.Mode.Normal, em);
			}
		}
		protected override bool onUnitTapCheck(uint id) { return enableChangeBattleMember(id); }
		protected override void refreshUI()
		{
			unitHolder_.removeAll();

			if(MarchData()?.Stocks == null) return;

			battleMember_ = MarchData().BattleUnitIds;
			// The loop runs to the larger of minUnitCount_ and the stock count. With 5 and 3
			// stocks, rows 3 and 4 get a null stock, and so id 0 and an empty slot.
			for (int i = 0; i < Mathf.Max(minUnitCount_, MarchData().Stocks.Length); i++)
			{
				FrontierMap.March.Stock stock = null;
				if (i < MarchData().Stocks.Length)
				{
					stock = MarchData().Stocks [i];
				}
				// Missing stocks or characters fall back to id 0. 0 is also the empty marker in
				// battleMember_.
				var cid = stock?.chara?.Id ?? 0;
				unitHolder_.push(new UnitHolder.ElemInfo(i, stock, MarchData().getBattleUnitIdx (cid), enableChangeBattleMember(cid)));
			}

			// check hp
			for(int i=0; i<battleMember_.Length; ++i)
			{
				uint id = battleMember_[i];
				var stock = MarchData().Stocks.FirstOrDefault(a => a.continuousParam.id == id);
				if (stock == null) continue;

				// A member whose stock has 0 hp is cleared to 0. Ids with no matching stock are
				// left as they are.
				battleMember_[i] = stock.continuousParam.hp == 0 ? 0 : id;
			}

			MarchData().setBattleUnits(battleMember_);
			unitHolder_.updateMember(battleMember_);
		}

		private bool enableChangeBattleMember(uint id)
		{
			string em = null;
			return enableChangeBattleMember(id, out em);
		}
		/// <summary>
		/// Checks, in order: empty slot, dead unit, full party, and removing the only member.
		/// getBattleUnitIdx returns a negative index when the id is not in the party.
		/// </summary>
		private bool enableChangeBattleMember(uint id, out string errorMsg)
		{
			if(id == 0)
			{
				errorMsg = Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_PARTY_ERROR_EMPTY_SLOT");
				return false;
			}

			var s = MarchData().Stocks.FirstOrDefault(a => id == a.continuousParam.id);
			if (s.continuousParam.hp == 0)
			{
				errorMsg = Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_PARTY_ERROR_DEAD_SLOT");
				return false;
			}

			// Example: with 3 slots all non-zero, limit is true. Any id not yet in the party is
			// then refused.
			bool limit = battleMember_.Length <= battleMember_.Count(a => !(0 == a));
			bool required = 1 == battleMember_.Count(a => !(0 == a));
			int invindx = MarchData().getBattleUnitIdx(id);
			if (limit && invindx < 0)
			{
				errorMsg = Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_PARTY_ERROR_OVER_CAPACITY");
				return false;
			}
			// When only one member remains, it sits at index 0 after packing. Tapping it would
			// empty the party, so the tap is refused.
			if (required && invindx == 0)
			{
				errorMsg = Configs.getMessageStr("P_QUESTTOP_MSG_MARCH_PARTY_ERROR_REQUIRED_SLOT");
				return false;
			}

			errorMsg = null;
			return true;
		}
		private bool changeBattleMember(uint id)
		{
			bool changed = false;
			// existing is used so that a new id only fills a free slot when it is not already
			// present somewhere in the array.
			int existing = Array.IndexOf(battleMember_, id);
			for(int i=0; i<battleMember_.Length; ++i)
			{
				if(id == battleMember_[i])
				{
					battleMember_[i] = 0;
					changed = true;
					break;
				}
				else if(existing < 0 && battleMember_[i] == 0)
				{
					battleMember_[i] = id;
					changed = true;
					break;
				}
			}
			if (changed)
			{
				// Packs the non-zero ids to the front. Example: after [5, 9, 7] loses 9 it becomes
				// [5, 0, 7], which is rewritten as [5, 7, 0].
				var validMembers = battleMember_.Where(a => !(0 == a)).ToArray();
				for(int i=0; i<battleMember_.Length; ++i)
				{
					battleMember_[i] = i >= validMembers.Length ? 0 : validMembers[i];
				}
			}
			return changed;
		}
	}
}
