using UnityEngine;

namespace PhysBone{
/// <summary>
/// Collision.
/// </summary>
public class Collision : MonoBehaviourEx{
	/// <summary>
	/// Radius of the collision sphere, copied into the raw data once at setup.
	/// </summary>
	[SerializeField]
	private float r_;
	/// <summary>
	/// Gets or sets the r.
	/// </summary>
	/// <value>The r.</value>
	public float R{
		get{
			return r_;
		}
		set{
			r_=value;
		}
	}
}
}
