/*
 * Wires the hangar's camera controller and character avatar. Each update moves the camera first,
 * then feeds its move glitch into the avatar before the avatar updates.
 */
using System;
using UnityEngine;

namespace Pages.Frame.Hanger
{
	/// <summary>
	/// 格納庫の3D部分: 台座の上のキャラ (Avatar) とそれを見るカメラ (CamCtrl).
	/// </summary>
	[AddComponentMenu("Pages/Frame/Hanger/Stage")]
	public sealed class Stage : MonoBehaviourEx
	{
		[SerializeField]
		private CamCtrl camCtrl_ = null;
		[SerializeField]
		private Avatar avatar_ = null;
		[SerializeField]
		private GameObject plate_ = null;

		private Action onCamMoveGlitch_;

		public bool plateVis { set { plate_.SetActive(value); } }

		/// <summary>カメラが腰より下から見上げているか.</summary>
		public bool IsPantsVis { get { return avatar_.isLoaded && camCtrl_.WPos.y < avatar_.HipWPos.y; } }

		public Vector3 CamLRot { get { return camCtrl_.LRot; } }

		public void setup(Func<bool> fingerIsInArea, UserData.Chara chara, Action onLoaded, Action onCamMoveGlitch)
		{
			onCamMoveGlitch_ = onCamMoveGlitch;
			camCtrl_.setup(fingerIsInArea);
			avatar_.load(chara, onLoaded);
		}

		public void changeChara(UserData.Chara chara, Action onLoaded)
		{
			avatar_.load(chara, onLoaded);
		}

		public void setAvtMotBind(Avatar.MotBindMode mode)
		{
			avatar_.setMotBindMode(mode);
		}

		public void toggleArmSkAnim()
		{
			avatar_.toggleArmSkAnim();
		}

		public void toggleLegSkAnim()
		{
			avatar_.toggleLegSkAnim();
		}

		public void playAvtOneShotGlitch()
		{
			avatar_.playOneShotGlitch();
		}

		public void update(float dt, bool shiftY)
		{
			// The camera moves first, so the avatar and the callback see this frame's
			// MoveGlitchPow.
			camCtrl_.update(dt, shiftY);
			// カメラを動かした揺れはキャラのグリッチにも乗せる.
			avatar_.forceGlitchRate = camCtrl_.MoveGlitchPow;
			avatar_.update(dt);
			// The callback fires on every frame while the camera glitch is above zero, not once
			// per move.
			if (0f < camCtrl_.MoveGlitchPow && onCamMoveGlitch_ != null)
			{
				onCamMoveGlitch_();
			}
		}
	}
}
