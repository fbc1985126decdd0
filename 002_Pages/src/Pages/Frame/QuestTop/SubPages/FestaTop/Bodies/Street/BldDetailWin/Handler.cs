/*
 * Creates the facility detail window body under winParent_ and forwards show and hide to it. setup
 * must run before either call, because body_ is null until then.
 */
namespace Pages.Frame.QuestTop.SubPages.FestaTop.Bodies.Street.BldDetailWin {
using System;
using System.Collections.Generic;
using UnityEngine;
using WebApi.Decoder;

/// <summary>
/// Puts the facility detail window under winParent_ and passes show/hide on to it.
/// </summary>
[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FestaTop/Bodies/Street/BldDetailWin/Handler")]
public sealed class Handler : MonoBehaviourEx {
	[SerializeField] private RectTransform winParent_ = null;
	[SerializeField] private Body bodyPrefab_ = null;

	private Body body_;

	public void setup(Action<bool> changeFooterVis) {
		body_ = Instantiate(bodyPrefab_, winParent_, false);
		// Only changeFooterVis is passed on; the other setup arguments are null or 0.
		body_.setup(null, 0, null, changeFooterVis, null, null);
	}

	public void show(string fesId, uint facilityId, IList<CommonFestaFacilityType> facilities, Action onSubmit, Action onClose) {
		body_.show(fesId, facilityId, facilities, onSubmit, onClose);
	}

	public void hide() {
		body_.hide();
	}
}
}
