namespace Shooting.Unit.Character
{
	/// <summary>
	/// Pooled characters and shots; each node moves by its controller and is freed when that returns false.
	/// </summary>
	public class Manager : ParticleBase.Manager<ModelInfo>
	{
		public ElemNode spawn(ModelInfo info, ControllerBase ctrl, UnityEngine.Vector2 pos, int life = 1)
		{
			var elem = (ElemNode)spawnCore(info);
			if (elem == null)
			{
				return null;
			}
			elem.pos = pos;
			elem.renderImage = info.sprite;
			elem.life = life;
			elem.ctrl = ctrl;
			ctrl.setup(elem);
			return elem;
		}

		protected override ParticleBase.ElemNode<ModelInfo> newElemNode(ParticleBase.Manager<ModelInfo> parent)
		{
			return new ElemNode((Manager)parent);
		}

		protected override bool updateOne(float dt, ParticleBase.ElemNode<ModelInfo> elem)
		{
			var node = (ElemNode)elem;
			return node.life > 0 && node.ctrl.update(dt);
		}
	}
}
