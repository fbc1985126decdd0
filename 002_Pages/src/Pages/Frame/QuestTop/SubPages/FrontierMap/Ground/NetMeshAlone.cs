/*
 * At Awake, also in edit mode, builds a standalone net grid with triangle width triW_; the
 * context-menu entry rebuilds it after edits.
 */
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground
{
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/Ground/NetMeshAlone")]
	[RequireComponent(typeof(NetMesh))]
	[ExecuteInEditMode]
	public sealed class NetMeshAlone: MonoBehaviourEx
	{
		private NetMesh body_;
		[SerializeField]
		private float triW_ = 1;

		void Awake()
		{
			body_ = GetComponent<NetMesh>();
			body_.setup();
			rebuild();
		}

		[ContextMenu("rebuild")]
		private void rebuild()
		{
			body_.rebuild(triW_);
		}
	}
}
