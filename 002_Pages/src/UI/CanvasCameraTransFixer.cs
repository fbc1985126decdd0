/*
 * Empty marker component requiring a `Canvas`; it has no fields or behavior.
 */
namespace UI
{
	using UnityEngine;

	[ExecuteInEditMode]
	[RequireComponent(typeof(Canvas))]
	public sealed class CanvasCameraTransFixer : MonoBehaviour
	{
	}
}
