/*
 * Saved set of feedback-blur tuning values: a power, max, min and speed values for scale and for
 * rotation, a color speed and a color gradient.
 */
using UnityEngine;

namespace Common.Fx.FeedbackBlur
{
	// ===========================================================================
	// ===========================================================================
	[CreateAssetMenu (menuName = "Common/Fx/Create FeedbackBlur.OverwriteParam")]
	public sealed class OverwriteParam : ScriptableObject
	{
		public float		power		= 0.74f;
		public float		scaleMax	= 1.02f;
		public float		scaleMin	= 0.98f;
		public float		scaleSpd	= 3.08f;
		public float		rotMax		= 0.03f;
		public float		rotMin		= -0.03f;
		public float		rotSpd		= 2.01f;
		public float		colorSpd	= 3.0f;
		public Gradient		colorGrad	= null;
	}
}
