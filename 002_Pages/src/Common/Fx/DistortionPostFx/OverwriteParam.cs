/*
 * A saved set of distortion settings; PostFx.setOverwriteParam copies each value onto a live
 * effect, including every field of both DistParam layers.
 */
using UnityEngine;

namespace Common.Fx.DistortionPostFx
{
	// ===========================================================================
	// ===========================================================================
	[CreateAssetMenu (menuName = "Common/Fx/Create DistortionPostFx.OverwriteParam")]
	public sealed class OverwriteParam : ScriptableObject
	{
		public PostFx.DistParam distParam0;
		public PostFx.DistParam distParam1;
		public float power	= 0.005f;
		public float speed	= 0.1f;
	}
}
