/*
 * Item particle node that adds its own velocity and takes its render quad from the item's sprite
 * data when begun.
 */
using UnityEngine;


namespace Shooting.Item
{
	public class ElemNode : ParticleBase.ElemNode<ModelInfo>
	{
		public ElemNode(Manager parent) : base(parent) { }


		public Vector2 v;


		public override void begin(ModelInfo info)
		{
			base.begin(info);

			renderImage = info.sprite;
		}
	}
}
