using UnityEngine;

namespace Shooting.Unit
{
	/// <summary>
	/// A shot flying straight until it leaves the play area.
	/// </summary>
	public class ControllerShot : ControllerBase
	{
		private Vector2 v_;

		public ControllerShot(Vector2 v)
		{
			v_ = v;
		}

		public override bool update(float dt)
		{
			target_.pos += v_ * dt;
			return GameManager.isInArea(target_.pos);
		}
	}

	/// <summary>
	/// The player's ship; GameManager moves it from the drag input, and it stays while the game runs.
	/// </summary>
	public class ControllerPlayer : ControllerBase
	{
		public override bool update(float dt)
		{
			return true;
		}
	}
}
