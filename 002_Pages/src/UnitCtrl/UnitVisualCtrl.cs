using System.Collections.Generic;
using UnityEngine;
using UnitCtrl.Skill;

namespace UnitCtrl
{
	/// <summary>
	/// The visual effects of a player unit: the rows of the visual effect tables named after its
	/// character and its skills, started at their check timing when their trigger holds, and ended
	/// by their time limit, their end trigger or their cancel timing.
	/// </summary>
	public class UnitVisualCtrl
	{
		private sealed class Effect
		{
			public int checkTiming;
			public int cancelTiming;
			public float limitTime;
			public float restTime;
			public bool isActive;
			public EffectTrigger activeTrigger = new EffectTrigger();
			public EffectTrigger deactiveTrigger = new EffectTrigger();
			public List<SkillNodeEffect> nodes = new List<SkillNodeEffect>();
		}

		private UnitBase unit_ = null;
		private List<string> requestIds_ = new List<string>();
		private List<Effect> effects_ = new List<Effect>();

		public void setup(UnitBase unit)
		{
			abort();
			unit_ = unit;
			requestIds_.Clear();
			effects_.Clear();
		}

		/// <summary>Asks for the visual effects named after the player's character.</summary>
		public void requestEffectPlayerData(UserData.Unit playerSetting)
		{
			if (null == playerSetting || null == playerSetting.Character) { return; }
			request(Singleton<Chara_BaseTableAccessor>.Instance.getKeyFromHash(playerSetting.Character.Id));
		}

		/// <summary>Asks for the visual effects named after the unit's skills.</summary>
		public void requestEffectSkill(UnitSkillCtrl skillCtrl)
		{
			if (null == skillCtrl || null == skillCtrl.ActiveSkills) { return; }
			foreach (var skill in skillCtrl.ActiveSkills) { request(skill.SheetId); }
		}

		private void request(string id)
		{
			if (string.IsNullOrEmpty(id) || requestIds_.Contains(id)) { return; }
			if (!Singleton<Visual_EffectTableAccessor>.Instance.containsKey(id)) { return; }
			requestIds_.Add(id);
		}

		/// <summary>Builds the requested effects; their prefabs are requested now.</summary>
		public void fixLoadEffect()
		{
			var tbl = Singleton<Visual_EffectTableAccessor>.Instance;
			var dtl = Singleton<Visual_Effect_DetailTableAccessor>.Instance;
			foreach (string id in requestIds_) {
				var details = tbl.getDetailList(id);
				if (null == details) { continue; }
				foreach (string detailId in details) {
					if (string.IsNullOrEmpty(detailId) || !dtl.containsKey(detailId)) { continue; }
					effects_.Add(createEffect(dtl, dtl.getHashFromKey(detailId)));
				}
			}
			requestIds_.Clear();
		}

		private Effect createEffect(Visual_Effect_DetailTableAccessor dtl, uint hash)
		{
			var eff = new Effect();
			eff.checkTiming = dtl.getCheckTiming(hash);
			eff.cancelTiming = dtl.getCancelTiming(hash);
			eff.limitTime = dtl.getLimitTime(hash);
			// An unnamed trigger has no conditions: the effect always starts, and ends only by time or cancel.
			eff.activeTrigger.setup(unit_, dtl.getActiveTrigger(hash) ?? string.Empty);
			eff.deactiveTrigger.setup(unit_, dtl.getDeactiveTrigger(hash) ?? string.Empty, false);
			var nodes = dtl.getNodes(hash);
			if (null == nodes) { return eff; }
			var rots = dtl.getNodeBaseRotations(hash);
			var scales = dtl.getEffectScales(hash);
			var ins = dtl.getEffectIn(hash);
			var loops = dtl.getEffectLoop(hash);
			var outs = dtl.getEffectOut(hash);
			var pools = dtl.getPool(hash);
			for (int i = 0; i < nodes.Count; ++i) {
				eff.nodes.Add(ActiveSkill.createNodeEffect(unit_, nodes[i], ActiveSkill.at(rots, i, false), ActiveSkill.at(scales, i, 1.0f),
					ActiveSkill.at(ins, i, null), ActiveSkill.at(loops, i, null), ActiveSkill.at(outs, i, null), ActiveSkill.at(pools, i, 8)));
			}
			return eff;
		}

		/// <summary>Starts the effects of this timing whose trigger holds.</summary>
		public void activateTry(UnitVisualEffectBase.CheckTiming timing)
		{
			foreach (var eff in effects_) {
				if (eff.isActive || (int)timing != eff.checkTiming) { continue; }
				if (!eff.activeTrigger.check()) { continue; }
				eff.isActive = true;
				eff.restTime = eff.limitTime;
				foreach (var node in eff.nodes) { node.play(); }
			}
		}

		/// <summary>Ends the running effects that this timing cancels.</summary>
		public void abortTry(UnitVisualEffectBase.CancelTiming timing)
		{
			foreach (var eff in effects_) {
				if (eff.isActive && (int)timing == eff.cancelTiming) { stop(eff); }
			}
		}

		public void abort()
		{
			foreach (var eff in effects_) {
				if (eff.isActive) { stop(eff); }
			}
		}

		/// <summary>After an area change: everything ends and the battle-timing effects start again.</summary>
		public void refresh()
		{
			abort();
			activateTry(UnitVisualEffectBase.CheckTiming.Battle);
		}

		public void update()
		{
			foreach (var eff in effects_) {
				if (!eff.isActive) { continue; }
				// A limit of 0 keeps the effect until a trigger or a cancel ends it.
				if (0.0f < eff.limitTime) {
					eff.restTime -= Time.deltaTime;
					if (0.0f >= eff.restTime) { stop(eff); continue; }
				}
				if (0 < eff.deactiveTrigger.triggerCount() && eff.deactiveTrigger.check()) { stop(eff); continue; }
				foreach (var node in eff.nodes) { node.update(); }
			}
		}

		private static void stop(Effect eff)
		{
			eff.isActive = false;
			foreach (var node in eff.nodes) { node.stopWithPlayOutEffect(); }
		}
	}
}
