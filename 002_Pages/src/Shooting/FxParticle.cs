/*
 * Short-lived sprite effects. spawn takes an element from spawnCore and sets its position, sprite
 * and lifetime. updateOne counts that lifetime down each frame.
 */
using System;
using UnityEngine;

namespace Shooting
{
	/// <summary>
	/// One-shot sprite effects (pickups, explosions), drawn as pooled particles.
	/// </summary>
	public class FxParticle : ParticleBase.Manager<Unit.Character.ModelInfo>
	{
		[Serializable]
		public class SpawnInfo
		{
			public Unit.Character.ModelInfo	model;
			public float						life = 0.5f;
		}

		private class Node : ParticleBase.ElemNode<Unit.Character.ModelInfo>
		{
			public Node(ParticleBase.Manager<Unit.Character.ModelInfo> parent) : base(parent) { }
			public float life;
		}

		public void spawn(SpawnInfo info, Vector2 pos)
		{
			// Missing info, or info without a model, spawns nothing.
			if (info == null || info.model == null)
			{
				return;
			}
			var elem = (Node)spawnCore(info.model);
			if (elem == null)
			{
				return;
			}
			elem.pos = pos;
			elem.renderImage = info.model.sprite;
			elem.life = info.life;
		}

		protected override ParticleBase.ElemNode<Unit.Character.ModelInfo> newElemNode(ParticleBase.Manager<Unit.Character.ModelInfo> parent)
		{
			return new Node(parent);
		}

		protected override bool updateOne(float dt, ParticleBase.ElemNode<Unit.Character.ModelInfo> elem)
		{
			var node = (Node)elem;
			node.life -= dt;
			// This returns true while life stays above zero. With life 0.5 and dt 0.2, life goes
			// 0.3, 0.1, then -0.1, so the third update returns false.
			return node.life > 0.0f;
		}
	}
}
