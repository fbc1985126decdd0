/*
 * Keeps one name plate per building slot. setup makes slotNum plates, refresh maps each plate to
 * the facility at the same index, and update moves each plate to its anchor's screen position
 * every frame.
 */
namespace Pages.Frame.QuestTop.SubPages.FestaTop.Bodies.Street.NamePlate {
using System.Collections.Generic;
using UnityEngine;
using WebApi.Decoder;

/// <summary>
/// One name plate a building slot, kept over its slot's anchor as the town camera moves.
/// </summary>
public sealed class Manager : MonoBehaviourEx {
	[SerializeField] private Plate platePrefab_ = null;
	[SerializeField] private Camera camera_ = null;
	[SerializeField] private Transform[] anchors_ = null;

	private readonly List<Plate> plates_ = new List<Plate>();

	public void setup(int slotNum) {
		for (var i = 0; i < slotNum; ++i) {
			var p = Instantiate(platePrefab_, transform, false);
			p.setup();
			plates_.Add(p);
		}
	}

	public void refresh(IList<CommonFestaFacilityType> facilities) {
		for (var i = 0; i < plates_.Count; ++i) {
			var f = i < facilities.Count ? facilities[i] : null;
			// A slot beyond the facility list gets facility id 0 and status -1. That status
			// matches none of the invest states, so all three flags are false.
			var status = f?.InvestStatus ?? -1;
			plates_[i].refresh(f == null ? 0u : StrId.cnv(f.FacilityId),
				status == (long)Root.InvestStatus.ALREADY_MAX,
				status == (long)Root.InvestStatus.NOT_START,
				status == (long)Root.InvestStatus.INVESTABLE,
				false);
		}
	}

	public void update(float dt) {
		for (var i = 0; i < plates_.Count && i < anchors_.Length; ++i) {
			var sp = camera_.WorldToScreenPoint(anchors_[i].position);
			plates_[i].update(dt, transform.InverseTransformPoint(new Vector3(sp.x, sp.y, 0f)));
		}
	}
}
}
