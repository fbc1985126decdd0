/*
 * Places home gimmick prefabs on the stage using the table row for cbaseId if one exists,
 * otherwise the row for actressId. setup must run first to supply the stage and the shared model
 * dictionary. install creates each prefab whose period is active under its node from the stage's
 * node map and records it in models_. It then deactivates the stage objects listed for removal.
 */
using System.Collections.Generic;
using Common;
using PageCommon;
using PMath;
using Scenario.Character;
using UniRx;

namespace Scenario.Home
{
	/// <summary>
	/// ホームギミック：キャラクター（無ければアクトレス）の home_gimmick の行にある置き物を、期間内のものだけ
	/// ステージのノードに置き、代わりに消すステージの物を隠す.
	/// </summary>
	public class Gimmick
	{
		private TheaterStage stage_;
		private Dictionary<uint, AnyObject> models_;

		public void setup(TheaterStage stage, Dictionary<uint, AnyObject> models)
		{
			stage_ = stage;
			models_ = models;
		}

		public void install(NodeInfo node, uint actressId, uint cbaseId)
		{
			var tbl = Singleton<Home_GimmickTableAccessor>.Instance;
			var key = tbl.containsKeyHash(cbaseId) ? cbaseId : actressId;
			if (null == stage_ || !tbl.containsKeyHash(key)) return;

			var prefabs = tbl.getPrefabName(key);
			var nodes = tbl.getNodeId(key);
			var starts = tbl.getStartDate(key);
			var ends = tbl.getEndDate(key);
			for (int i = 0; i < prefabs.Count; ++i)
			{
				var end = i < ends.Count ? ends[i] : null;
				// A row is skipped unless StartChecker reports its start reached, and also when it
				// reports a non-empty end reached.
				if (!TimeG.StartChecker.isStart(i < starts.Count ? starts[i] : null)
				    || (!string.IsNullOrEmpty(end) && TimeG.StartChecker.isStart(end))) continue;

				// Without a node name the gimmick goes on the avatar's own node.
				var nodeId = i < nodes.Count && !string.IsNullOrEmpty(nodes[i]) ? CRC32.compute(nodes[i]) : node.nodeId;
				// The key hashes the prefab name together with the node id. The same prefab is
				// therefore placed once per node, even across repeated installs.
				var handle = CRC32.compute(prefabs[i] + nodeId);
				UnityEngine.GameObject parent;
				if (models_.ContainsKey(handle) || !stage_.NodeMap.TryGetValue(nodeId, out parent)) continue;
				var any = new AnyObject();
				models_.Add(handle, any);
				any.dispose = any.create(prefabs[i], nodeId, parent, AnyObject.ObjType.HomeGimmick).Subscribe();
			}
			foreach (var name in tbl.getRemovePrefabName(key))
			{
				UnityEngine.GameObject obj;
				if (stage_.NodeMap.TryGetValue(CRC32.compute(name), out obj)) obj.SetActive(false);
			}
		}
	}
}
