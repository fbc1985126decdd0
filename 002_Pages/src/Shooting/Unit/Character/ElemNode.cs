/*
 * A character node that adds the controller driving it and its remaining life.
 */
namespace Shooting.Unit.Character
{
	public class ElemNode : ParticleBase.ElemNode<ModelInfo>
	{
		public ElemNode(Manager parent) : base(parent) { }

		public ControllerBase	ctrl;
		public int				life;
	}
}
