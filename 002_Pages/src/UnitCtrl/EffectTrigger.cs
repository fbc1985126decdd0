/*
 * Builds a skill trigger from a key by looking the key up in the visual effect trigger table and
 * turning each listed name into a condition, then checks it against the unit passed to setup.
 * Before setup runs, check returns false and triggerCount returns 0.
 */
using UnityEngine;
using UnitCtrl.Skill;

namespace UnitCtrl
{
	public class EffectTrigger
	{

		private SkillTrigger			trigger_		= null;
		private UnitBase				parent_			= null;

		public EffectTrigger()
		{
		}

		/// <summary>
		/// trigger 条件登録
		/// </summary>
		/// <param name="emptyConditionDefault">条件未記入時に強制発動ならtrue、強制非発動ならfalse</param>
		public void setup(UnitBase unit, string trigger, bool emptyConditionDefault = true)
		{
			this.trigger_ = new SkillTrigger((PassiveSkill)null, emptyConditionDefault);
			parent_ = unit;

			var tblfirst = Singleton<Visual_Effect_TriggerTableAccessor>.Instance;
			var tblsec = Singleton<SkilltriggerTableAccessor>.Instance;

			var key = tblfirst.getHashFromKey(trigger);
			// An unknown key returns with no conditions added; unresolved names below are skipped
			// the same way.
			if (key == 0)
			{
				return;
			}
			var firsttriggerList = tblfirst.getTrigger(key);

			foreach (var kv in firsttriggerList)
			{
				var triggerId = tblsec.getHashFromKey(kv);
				if (triggerId == 0)
				{
					continue;
				}
				this.trigger_.addCondition(triggerId, unit);
			}
		}

		public bool check()
		{
			if ( this.trigger_ == null ) { return false; }
			bool isSuccess = this.trigger_.check(parent_);
			return isSuccess;
		}

		public int triggerCount()
		{
			if ( trigger_ == null ) { return 0; }
			return trigger_.Count;
		}
	}
}
