/*
 * Builds and caches lists of local offset nodes per id, each node a position plus an Euler
 * rotation, from a bullet axis extension table, and applies them to a base pose. A shot event
 * whose axis type is AxisExtension maps to a table key through getAxisExId. setupAxisEx loads that
 * key's rows once into an ExNode list stored in extList_. calcAxisEx later picks a node by index,
 * wrapping around the list, to place a result relative to the base position and rotation. Ids that
 * were never set up leave the base pose unchanged.
 */
namespace Btl {
	public class BulletAxisExtension {
		/// <summary>
		/// Keyed by the table id string. An entry is added once and never replaced, so later setup
		/// calls for the same id do nothing.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<BulletAxisExtension.ExNode>> extList_ = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<BulletAxisExtension.ExNode>>();

		public BulletAxisExtension() {
		}
		public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<BulletAxisExtension.ExNode>> ExtList {
			get {
				return extList_;
			}
		}
		/// <summary>
		/// Builds the key from the truncated start and end angles, padded to three and two digits:
		/// angle 5.7 and angleEnd 3 give "bax_005_03". Returns string.Empty for any other axis
		/// type, which setupAxisEx(evt) treats as nothing to load.
		/// </summary>
		public static string getAxisExId(ShotEvents.ShotEvent evt) {
			if (evt.axisType != ShotDefine.AxisType.AxisExtension) {
				return string.Empty;
			}
			return "bax_" + ((int)evt.angle).ToString("D3") + "_" + ((int)evt.angleEnd).ToString("D2");
		}
		/// <summary>
		/// Reads one node per row slot, up to the node count stored for the key. Unknown keys add
		/// no entry, so calcAxisEx falls back to the base pose for them.
		/// </summary>
		public void setupAxisEx(string id) {
			if (extList_.ContainsKey(id)) {
				return;
			}
			BulletaxisextensionTableAccessor table = Singleton<BulletaxisextensionTableAccessor>.Instance;
			if (!table.containsKey(id)) {
				return;
			}
			uint hash = table.getHashFromKey(id);
			int nodeCount = (int)table.getNodeCount(hash);
			System.Collections.Generic.List<BulletAxisExtension.ExNode> nodes = new System.Collections.Generic.List<BulletAxisExtension.ExNode>();
			for (int i = 0; i < nodeCount; i++) {
				BulletAxisExtension.ExNode node = new BulletAxisExtension.ExNode();
				// Node i reads table column pair i+1. The switch covers twelve pairs, so any node
				// past the twelfth reads the first pair through the default case.
				loadTableData(table, hash, nodeCount, i, out node.pos, out node.rot);
				nodes.Add(node);
			}
			extList_.Add(id, nodes);
		}
		public void setupAxisEx(ShotEvents.ShotEvent evt) {
			string id = getAxisExId(evt);
			if (string.Empty == id) {
				return;
			}
			setupAxisEx(id);
		}
		/// <summary>
		/// The result position is the node offset rotated into the base frame and then moved by
		/// basePos. The result rotation applies the node's Euler angles after the base rotation.
		/// The index wraps, so with 3 nodes index 5 uses node 2.
		/// </summary>
		public void calcAxisEx(string id, int index, UnityEngine.Vector3 basePos, UnityEngine.Quaternion baseRot, out UnityEngine.Vector3 resultPos, out UnityEngine.Quaternion resultRot) {
			System.Collections.Generic.List<BulletAxisExtension.ExNode> nodes;
			if (!extList_.TryGetValue(id, out nodes)) {
				resultPos = basePos;
				resultRot = baseRot;
				return;
			}
			BulletAxisExtension.ExNode node = nodes[index % nodes.Count];
			resultPos = baseRot * node.pos + basePos;
			resultRot = baseRot * UnityEngine.Quaternion.Euler(node.rot);
		}
		/// <summary>
		/// max is the node count and index stays below it, so index % max equals index.
		/// </summary>
		private void loadTableData(BulletaxisextensionTableAccessor acc, uint hash, int max, int index, out UnityEngine.Vector3 pos, out UnityEngine.Vector3 rot) {
			switch (index % max) {
			case 0:
			default:
				pos = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getPos01(hash)));
				rot = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getRot01(hash)));
				break;
			case 1:
				pos = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getPos02(hash)));
				rot = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getRot02(hash)));
				break;
			case 2:
				pos = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getPos03(hash)));
				rot = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getRot03(hash)));
				break;
			case 3:
				pos = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getPos04(hash)));
				rot = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getRot04(hash)));
				break;
			case 4:
				pos = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getPos05(hash)));
				rot = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getRot05(hash)));
				break;
			case 5:
				pos = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getPos06(hash)));
				rot = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getRot06(hash)));
				break;
			case 6:
				pos = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getPos07(hash)));
				rot = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getRot07(hash)));
				break;
			case 7:
				pos = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getPos08(hash)));
				rot = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getRot08(hash)));
				break;
			case 8:
				pos = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getPos09(hash)));
				rot = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getRot09(hash)));
				break;
			case 9:
				pos = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getPos10(hash)));
				rot = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getRot10(hash)));
				break;
			case 10:
				pos = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getPos11(hash)));
				rot = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getRot11(hash)));
				break;
			case 11:
				pos = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getPos12(hash)));
				rot = Util.arrayToVector3(System.Linq.Enumerable.ToArray<float>(acc.getRot12(hash)));
				break;
			}
		}
		/// <summary>
		/// One offset step: pos is a local position offset and rot holds Euler angles in degrees,
		/// as Quaternion.Euler reads them. Both start at zero.
		/// </summary>
		public class ExNode {
			public UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
			public UnityEngine.Vector3 rot = UnityEngine.Vector3.zero;
			public ExNode() {
			}
		}
	}
}
