/*
 * Holds the object's world scale at its Start value by rescaling local scale every frame.
 */
using UnityEngine;

public class Scale : MonoBehaviour {

	public Vector3 defaultScale = Vector3.zero;

	void Start () {
		defaultScale = transform.lossyScale;
	}

	void Update () {
		Vector3 s;
		s = transform.lossyScale;
		// For example, local 1, world 2 and recorded 1 give local 0.5.
		transform.localScale = new Vector3((transform.localScale.x / s.x) *defaultScale.x,(transform.localScale.y / s.y) *defaultScale.y,(transform.localScale.z / s.z) *defaultScale.z);

	}
}
