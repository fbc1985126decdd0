using UnityEngine;
using Shooting.Unit.Character;

namespace Shooting.Unit
{
	/// <summary>
	/// Moves an enemy from its begin position; update returns false once it has left the play area.
	/// The default logic falls straight down.
	/// </summary>
	public class EnemyLogicBase
	{
		public bool		xinvert;
		public bool		yinvert;

		protected ControllerEnemy	ctrl_;
		protected float				t_;

		public virtual void setup(ControllerEnemy ctrl)
		{
			ctrl_ = ctrl;
			t_ = 0.0f;
		}

		public bool update(float dt)
		{
			t_ += dt;
			// A position set from outside (a formation) is kept.
			if (!ctrl_.RemoteMove)
			{
				var o = offset(t_, ((ModelInfoEnemy)ctrl_.Target.info).speed);
				ctrl_.Target.pos = ctrl_.BeginPos + new Vector2(xinvert ? -o.x : o.x, yinvert ? -o.y : o.y);
			}
			return GameManager.isInArea(ctrl_.Target.pos);
		}

		protected virtual Vector2 offset(float t, float speed)
		{
			return new Vector2(0.0f, -speed * t);
		}
	}

	/// <summary>
	/// Falls while weaving side to side.
	/// </summary>
	public class EnemyLogicAI001 : EnemyLogicBase
	{
		protected override Vector2 offset(float t, float speed)
		{
			return new Vector2(Mathf.Sin(t * 2.0f), -speed * t);
		}
	}

	/// <summary>
	/// Comes in, halts for a while to shoot, then leaves to the side.
	/// </summary>
	public class EnemyLogicAI002 : EnemyLogicBase
	{
		const float STOP_T = 1.0f, WAIT_T = 2.0f;

		protected override Vector2 offset(float t, float speed)
		{
			return new Vector2(speed * Mathf.Max(t - STOP_T - WAIT_T, 0.0f), -speed * Mathf.Min(t, STOP_T));
		}
	}
}
