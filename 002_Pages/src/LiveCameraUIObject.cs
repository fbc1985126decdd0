using UnityEngine;

/// <summary>
/// An object of an SP attack prefab that the live camera carries while it runs (laid over its view), and gives
/// back to its own parent afterwards.
/// </summary>
public class LiveCameraUIObject : MonoBehaviour
{
	Transform home_;

	public void setup(Transform home)
	{
		home_ = home;
	}

	public void attach(Transform camera)
	{
		transform.SetParent(camera, false);
	}

	public void detach()
	{
		transform.SetParent(home_, false);
	}
}
