using UnityEngine;
using Shooting.Unit.Character;

namespace Shooting.Unit
{
	/// <summary>
	/// An enemy's gun: fires its bullet model every interval from the owner's position.
	/// </summary>
	public class WeaponCtrl
	{
		private ControllerEnemy			owner_;
		private ModelInfoEnemy.Weapon	weapon_;
		private float					t_;

		public ModelInfoEnemy.Weapon	Weapon	{ get { return weapon_; } }

		public void setup(ControllerEnemy owner, ModelInfoEnemy.Weapon weapon)
		{
			owner_ = owner;
			weapon_ = weapon;
			t_ = -weapon.delay;
		}

		public void update(float dt)
		{
			t_ += dt;
			if (t_ < weapon_.interval || weapon_.bullet == null)
			{
				return;
			}
			t_ -= weapon_.interval;
			Shooting.Instance.GameManager.fireEnemy(weapon_.bullet, owner_.Target.pos, weapon_.velocity);
		}
	}

}
