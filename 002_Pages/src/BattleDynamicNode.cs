using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戦闘中に現れるノード: 有効な間, その名前で DynamicNodeManager から引ける.
/// </summary>
public class BattleDynamicNode : MonoBehaviour
{
	[SerializeField] private string nodeName_;

	public string NodeName { get { return nodeName_; } }

	private void OnEnable()
	{
		ServiceLocator<DynamicNodeManager>.Instance.register(this);
	}

	private void OnDisable()
	{
		var mgr = ServiceLocator<DynamicNodeManager>.InstanceOrNull;
		if (mgr != null) {
			mgr.unregister(this);
		}
	}

	public sealed class DynamicNodeManager
	{
		private readonly List<BattleDynamicNode> nodes_ = new List<BattleDynamicNode>();

		public void register(BattleDynamicNode node)
		{
			if (!nodes_.Contains(node)) {
				nodes_.Add(node);
			}
		}

		public void unregister(BattleDynamicNode node)
		{
			nodes_.Remove(node);
		}

		/// <summary>
		/// The node named nodeName, or null. The unit does not narrow the search.
		/// </summary>
		public Transform getNode(UnitBase unit, string nodeName)
		{
			foreach (var node in nodes_) {
				if (node != null && node.NodeName == nodeName) {
					return node.transform;
				}
			}
			return null;
		}
	}
}
