using UnityEngine;
using Diagnostics;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Ground {
	/// <summary>
	/// How each GlidType looks: its cell, its label and its statue.
	/// </summary>
	public sealed class VisInfoSetList : ScriptableObject {
		[System.Serializable]
		public class VisInfoSet {
			public GlidType type;
			public Cell.VisInfo CellVis;
			public Material LabelMat;
			public StatueMdl.Elem Statue;
		}

		[SerializeField] VisInfoSet[] sets_ = new VisInfoSet[0];

		/// <summary>A type with no set is a data error.</summary>
		public VisInfoSet get (GlidType type) {
			foreach (var set in sets_) {
				if (set.type == type) { return set; }
			}
			Error.stop("no VisInfoSet:" + type);
			return null;
		}
	}
}
