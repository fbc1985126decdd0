namespace PageCommon {
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A node that scripts move: a chain of child objects Position > Rotate > Scale > Shake > Leaf, so that
/// each motion has its own transform and attached objects hang under Leaf.
/// </summary>
public class ScenarioNode : MonoBehaviour {
	public enum NodeType {
		None,
		Cam,
		BgCam,
	}

	[SerializeField]
	private NodeType type_ = NodeType.None;

	private Action<GameObject> onDestroy_;

	public NodeType Type { get { return type_; } }
	public GameObject Position { get; private set; }
	public GameObject Rotate { get; private set; }
	public GameObject Scale { get; private set; }
	public GameObject Shake { get; private set; }
	public GameObject Leaf { get; private set; }

	/// <summary>Cameras under Leaf; empty for a node that has none of its own.</summary>
	public List<Camera> CameraList { get; private set; }

	void Awake() {
		refresh();
	}

	/// <summary>Finds the chain under this object, creating the links that are missing.</summary>
	public void refresh() {
		Position = link(gameObject, "Position");
		Rotate = link(Position, "Rotate");
		Scale = link(Rotate, "Scale");
		Shake = link(Scale, "Shake");
		Leaf = link(Shake, "Leaf");
		CameraList = new List<Camera>(Leaf.GetComponentsInChildren<Camera>(true));
	}

	public void setDestroyCallback(Action<GameObject> callback) {
		onDestroy_ = callback;
	}

	void OnDestroy() {
		if(null != onDestroy_) {
			onDestroy_(gameObject);
		}
	}

	private static GameObject link(GameObject parent, string name) {
		Transform t = parent.transform.Find(name);
		if(null != t) {
			return t.gameObject;
		}
		GameObject obj = new GameObject(name);
		obj.transform.SetParent(parent.transform, false);
		return obj;
	}
}

}
