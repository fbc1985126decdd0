/*
 * ControllerBase holds the target node. ControllerEnemy's setup builds one weapon controller per
 * model weapon, sorted by name, and creates the logic the model names. Each update passes the
 * invert flags to the logic and steps it, then steps every weapon only while the logic reports
 * true; false tells the caller the unit has left.
 */
using System.Collections;
using System.Collections.Generic;
using Shooting.Unit.Character;
using UnityEngine;

namespace Shooting {
namespace Unit {
	public abstract class ControllerBase
	{
		protected ElemNode target_;
		abstract public bool update(float dt);
		public ElemNode Target
		{
			get{ return target_; }
		}
		public virtual void setup(ElemNode target)
		{
			target_ = target;
		}
	}

	public class ControllerEnemy : ControllerBase
	{
		float t_;
		EnemyLogicBase logic_;

		Vector2 beginPos_;

		public bool xinvert;
		public bool yinvert;

		public ControllerEnemy()
		{

		}
		public override void setup(ElemNode target)
		{
			base.setup(target);
			// target.info must be a ModelInfoEnemy, or the cast throws.
			ModelInfoEnemy	model = (ModelInfoEnemy)target.info;
			
			beginPos_				= target.pos;
			target.renderImage		= model.sprite;

			weapons_ = new SortedList<string, WeaponCtrl>();
			for (int i = 0; i < model.Weapons.Length; ++i) {
				ModelInfoEnemy.Weapon weapon = model.Weapons[i];
				WeaponCtrl wc = new WeaponCtrl();
				// 武器設定
				wc.setup(this, weapon);

				// 武器カウント追加
				weapons_.Add(weapon.Name, wc);
			}

			// ロジック生成
			logic_ = EnemyLogicTypeHelper.create(model.logicName);
			logic_.setup(this);
		}

		public override bool update(float dt)
		{
			logic_.xinvert = xinvert;
			logic_.yinvert = yinvert;
			t_ += dt;
			ModelInfoEnemy	model = (ModelInfoEnemy)target_.info;

			// 領域を離れた
			if (!logic_.update(dt))
			{ return false; }
			
			for(int i = 0; i < weapons_.Values.Count; ++i)
			{
				WeaponCtrl	ctrl = weapons_.Values[i];
				ctrl.update(dt);
			}
			return true;
		}

		bool remoteMove_;
		public void setPosition(Vector2 pos)
		{
			target_.pos = pos;
			// Records that the position was set from outside this controller.
			remoteMove_ = true;
		}

		public Vector2 BeginPos { get { return beginPos_; } }
		public bool RemoteMove { get { return remoteMove_; } }
		private SortedList<string, WeaponCtrl> weapons_;
		
		public IList<WeaponCtrl> Weapons { get { return weapons_.Values; } }
		public WeaponCtrl findWeapon(string name)
		{
			WeaponCtrl	ret;
			// An unknown name returns null instead of throwing.
			if (!weapons_.TryGetValue(name, out ret)) { return null; }
			return ret;
		}
	}
}
}
