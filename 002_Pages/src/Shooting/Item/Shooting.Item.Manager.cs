/*
 * Drives item particles each frame. Nodes come from the base pool and drift with a shared scroll
 * velocity plus their own decaying velocity. Nodes within an attraction radius are pulled toward
 * the player, and a node is released once it leaves a culling box.
 */
using UnityEngine;

namespace Shooting.Item
{
	public class Manager : ParticleBase.Manager<ModelInfo>
	{
		[SerializeField]
		private Vector2		culSize_ = new Vector2(6.0f, 10.0f);
		[SerializeField, UnityEngine.Serialization.FormerlySerializedAs("v_")]
		public Vector2		scrollV_ = new Vector2(0.0f, -1.0f);


		public void spawn(ModelInfo modelInfo, Vector2 pos, Vector2 v = new Vector2())
		{
			// spawnCore returns null when the pool is exhausted, so the spawn is silently dropped.
			var elem = (ElemNode)spawnCore(modelInfo);
			if(elem == null)
			{
				return;
			}

			elem.pos = pos;
			elem.v = v;
		}

		public void spawn(DropInfo dropInfo, Vector2 pos)
		{
			dropInfo.spawn(this, pos);
		}


		protected override ParticleBase.ElemNode<ModelInfo> newElemNode(ParticleBase.Manager<ModelInfo> parent)
		{
			return new ElemNode((Manager )parent);
		}


		protected override bool updateOne(float dt, ParticleBase.ElemNode<ModelInfo> elemBase)
		{
			var elem = (ElemNode)elemBase;

			var player = Shooting.Instance.GameManager.Player;

			if (player != null)
			{
				Vector2 d = player.Target.pos - elem.pos;
				var dl = d.sqrMagnitude;
				var r = elem.info.AttractR;
				var attractR2 = r * r;
				if (dl < attractR2)
				{
					// The pull grows as distance shrinks and falls to zero at the radius edge:
					// with r=3 and distance 1, dl=1 and a=AttractA*(1-1/3)*6=4*AttractA.
					var a = elem.info.AttractA * (1 / dl - 1 / Mathf.Sqrt(attractR2 * dl)) * 6.0f;
					elem.v += d * (a * dt);
				}

			}

			// Position advances by the combined velocity times the integrated decay over dt, then
			// the own velocity is scaled by the per-step decay; both come from VHalfLife.
			elem.pos += (scrollV_ + elem.v) * PMath.Statics.calcRateIntegralByHalfLife(elem.info.VHalfLife, dt);
			elem.v *= PMath.Statics.calcRateByHalfLife(elem.info.VHalfLife, dt);

			

			// Returning false makes the base update free the node; the box is ±culSize_ shifted by
			// the sprite quad's corner offsets.
			return	elem.pos.x > -culSize_.x + elem.renderImage.vertAry[1].x &&
					elem.pos.x <  culSize_.x + elem.renderImage.vertAry[0].x &&
					elem.pos.y > -culSize_.y + elem.renderImage.vertAry[2].y &&
					elem.pos.y <  culSize_.y + elem.renderImage.vertAry[0].y;

		}
	}
}
