namespace PageCommon {
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the nodes a scenario player can find by name hash: the listed objects and every ScenarioNode
/// below this object. ScenarioPlayer.addNode(NodeManager) copies NodeMap into the player.
/// </summary>
public class NodeManager : MonoBehaviourEx {
	[SerializeField]
	protected GameObject[] nodeList_ = null;

	private Dictionary<uint, GameObject> nodeMap_ = new Dictionary<uint, GameObject>();

	public Dictionary<uint, GameObject> NodeMap { get { return nodeMap_; } }

	protected virtual void Start() {
		setupCore();
	}

	/// <summary>Registers the listed nodes and every ScenarioNode below (again: a name already known is replaced).</summary>
	protected void setupCore() {
		if(null != nodeList_) {
			foreach(var node in nodeList_) {
				addNode(node);
			}
		}
		foreach(var sn in GetComponentsInChildren<ScenarioNode>(true)) {
			addNode(sn.gameObject);
		}
	}

	public void addNode(GameObject node) {
		if(null == node) {
			return;
		}
		nodeMap_[PMath.CRC32.compute(node.name, uint.MaxValue)] = node;
	}

	public void remNode(GameObject node) {
		if(null == node) {
			return;
		}
		nodeMap_.Remove(PMath.CRC32.compute(node.name, uint.MaxValue));
	}
}

}
