namespace PhysBone.Collider
{
	/// <summary>
	/// The collision sphere a Node requires; the same component Body looks up as PhysBone.Collision.
	/// </summary>
	public class Collision : PhysBone.Collision
	{
	}
}
