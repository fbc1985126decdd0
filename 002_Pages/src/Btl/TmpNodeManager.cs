/*
 * Keeps detached transforms looked up by unit and then by name. Each one is created lazily at the
 * unit's current pose and has no parent, so it stays where it was fixed while the unit moves. One
 * lazily made instance holds the two-level dictionary. setPositionAndRotation reuses or creates
 * the node and then overwrites its pose.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Btl {
/// <summary>
/// 一時ノード管理: 魔導兵ごとに名前で引く, 階層に付かない (動きについていかない) ノード.
/// FixTmpNode イベントが位置と回転を固定し, 以後の弾やエフェクトはその名前のノードを使う.
/// </summary>
public sealed class TmpNodeManager
{
	/// <summary>この接頭辞 (大文字小文字を問わない) で始まるノード名は一時ノード.</summary>
	public const string Prefix = "tmp";

	private static TmpNodeManager instance_;
	public static TmpNodeManager Instance {
		get {
			if (instance_ == null) {
				instance_ = new TmpNodeManager();
			}
			return instance_;
		}
	}

	private readonly Dictionary<UnitBase, Dictionary<string, Transform>> nodes_ = new Dictionary<UnitBase, Dictionary<string, Transform>>();

	public static bool isTmpNode(string nodeName)
	{
		// The match ignores case, so both "TmpA" and "TMPX" count as temporary nodes. Null and
		// empty names never match.
		return !string.IsNullOrEmpty(nodeName) && nodeName.StartsWith(Prefix, System.StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// unit の一時ノード (無ければ unit の位置と回転で作る).
	/// </summary>
	public Transform createTmpNode(UnitBase unit, string nodeName)
	{
		Dictionary<string, Transform> unitNodes;
		if (!nodes_.TryGetValue(unit, out unitNodes)) {
			unitNodes = new Dictionary<string, Transform>();
			nodes_.Add(unit, unitNodes);
		}
		Transform node;
		// A stored node whose GameObject has been destroyed compares equal to null under Unity's
		// rules. In that case it is created again and the entry is replaced.
		if (unitNodes.TryGetValue(nodeName, out node) && node != null) {
			return node;
		}
		node = new GameObject(nodeName).transform;
		node.position = unit.transform.position;
		node.rotation = unit.transform.rotation;
		unitNodes[nodeName] = node;
		return node;
	}

	public void setPositionAndRotation(UnitBase unit, string nodeName, Vector3 position, Quaternion rotation)
	{
		Transform node = createTmpNode(unit, nodeName);
		node.position = position;
		node.rotation = rotation;
	}
}
}
