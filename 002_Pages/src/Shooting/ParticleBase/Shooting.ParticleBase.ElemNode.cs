/*
 * Generic pooled particle slot carrying its model info, position, render quad and visibility.
 * begin makes it visible and triggers the info's one-time setup before storing it.
 */
using UnityEngine;


namespace Shooting.ParticleBase
{
	public abstract class ElemNode <Info> : Manager<Info>.ElemNodeCoreBase
		where Info : ModelInfo
	{
		public			ElemNode(Manager<Info> parent) : base(parent)
		{
		}

		public virtual void begin(Info info)
		{
			visible = true;
			info.trySetup();
			this.info = info;
		}

		public Info info;

		public Vector2 pos;

		public ModelInfo.SpriteData renderImage;

		public bool visible = true;
	}	
}
