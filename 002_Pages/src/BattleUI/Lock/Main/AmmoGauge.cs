/*
 * Drives a battle HUD ammo gauge from the energy state of a unit's shot reloader. reset hides the
 * gauge and computes the animator parameter hashes once. update hides the gauge when the unit, its
 * action control, shot control or reloader is missing, when the range mode is NONE, or when the
 * reload type is None. Otherwise it rotates the needle, tints images, plays a shot animation when
 * energy drops, then writes the number and animator flags.
 */
using UnityEngine;
using System;
using UI;
using BattleUI;

namespace BattleUI.Lock.Main
{
	public class AmmoGauge : MonoBehaviourEx
	{
		// Types.

		[Serializable]
		class ColChangeTgt
		{
			public UIImageEx img;
			public Color colNml = new Color(0.0f, 1.0f, 1.0f);
			public Color colWrn = new Color(1.0f, 1.0f, 0.0f);
			public Color colDgr = new Color(1.0f, 0.0f, 0.0f);
		}
		

		// Variable.
		
		[SerializeField]
		Animator anim_;
		[SerializeField]
		RectTransform gaugeRT_;
		[SerializeField]
		UI.NumericText.Root countLbl_;
		[SerializeField]
		ColChangeTgt[] colChangeTgt_;
		[SerializeField]
		float gaugeRotRange_ = 90.0f;
		[SerializeField]
		float colCngRateWrn_ = 0.5f;
		[SerializeField]
		float colCngRateDgr_ = 0.25f;

		/// <summary>
		/// -1 means not yet hashed; reset fills all four on its first call.
		/// </summary>
		int anhIsOverheat = -1;
		int anhIsReloading = -1;
		int anhIsNeedReload = -1;
		int anhShot = -1;



		public void reset()
		{
			anim_.SetBool(Common.AnimNHash.Visible, false);
			anim_.Play("Hide.Hidden");

			if (anhIsOverheat == -1) {
				anhIsOverheat = Animator.StringToHash("IsOverheat");
				anhIsReloading = Animator.StringToHash("IsReloading");
				anhIsNeedReload = Animator.StringToHash("IsNeedReload");
				anhShot = Animator.StringToHash("Show.Shot");
			}
		}


		public void update(UnitBase parentUnit)
		{
			PlayerActionCtrl playerActCtrl = (parentUnit != null) ? parentUnit.ActionCtrl : null;
			ShotCtrl shotCtrl = (playerActCtrl != null) ? playerActCtrl.getShotCtrl() : null;
			Btl.ShotReloader shotReloader = (shotCtrl != null) ? shotCtrl.Reloader : null;

			if (playerActCtrl == null || shotCtrl == null ||
				playerActCtrl.getUIRangeMode() == PlayerActionCtrl.UIRangeMode.NONE ||
				shotReloader == null ||
				shotReloader.getReloadType() == Btl.ShotReloader.ReloadType.None) {
				anim_.SetBool(Common.AnimNHash.Visible, false);
				return;
			}

			// Rotate.
			float energyRatio = shotReloader.getEnergyRatio();
			// Ratio 0 gives -gaugeRotRange_ degrees and ratio 1 gives 0; with the default 90, a
			// ratio of 0.5 gives -45.
			gaugeRT_.localRotation = Quaternion.Euler(
				0.0f, 0.0f, Mathf.Lerp(-gaugeRotRange_, 0.0f, energyRatio));

			// Change color.
			foreach (ColChangeTgt ccTgt in colChangeTgt_) {
				// Danger applies on overheat, on reload, or below colCngRateDgr_, and warning
				// below colCngRateWrn_. With the defaults, 0.3 is warning and 0.2 is danger.
				ccTgt.img.color = 
					(!shotReloader.IsOverHeat && !shotReloader.IsReload && !(energyRatio < colCngRateDgr_)) ?
					((energyRatio < colCngRateWrn_) ? ccTgt.colWrn : ccTgt.colNml) : ccTgt.colDgr;
			}

			// Shot animation.
			{
				// The label still holds last frame's energy, so this check must run before
				// setValue.
				double? lastEnergy = countLbl_.Value;
				if (lastEnergy.HasValue && shotReloader.Energy < lastEnergy.Value) {
					double? lEnergyDif = lastEnergy - shotReloader.Energy;
					if (lEnergyDif.HasValue && 0.0001f < lEnergyDif.Value) {
						anim_.Play(anhShot);
					}
				}
			}

			// Update number.
			if (0.0001f < shotReloader.EnergyMax) {
				// EnergyMax 30 gives log10 of about 1.48, so 2 digits; the small offset keeps
				// exact powers such as 100 at 3.
				countLbl_.setDigitNum((int)(Mathf.Log10(shotReloader.EnergyMax) + 0.0001f) + 1, 0);
			}
			if (shotReloader.IsOverHeat) {
				countLbl_.setValue(0.0, false);	// Don't show scrap of bullet number when overheat.
			} else {
				countLbl_.setValue(shotReloader.Energy, false);
			}

			// Animation.
			anim_.SetBool(Common.AnimNHash.Visible, true);
			anim_.SetBool(anhIsOverheat, shotReloader.IsOverHeat);
			anim_.SetBool(anhIsReloading, shotReloader.IsReload);
			anim_.SetBool(anhIsNeedReload, shotReloader.IsWaitReload);
		}
	}
}
