namespace Scenario {
using UnityEngine;

/// <summary>
/// Script attribute of a node; with NoSkip, motions played on the node run to their end even when
/// the text is skipped.
/// </summary>
public class NodeAttribute : MonoBehaviour {
	public enum Type {
		None,
		NoSkip,
	}

	public Type type = Type.None;

	/// <summary>Enabling sets the type; disabling clears it only when it is the one given.</summary>
	public void setType(Type t, bool enabled) {
		if(enabled) {
			type = t;
		} else if(type == t) {
			type = Type.None;
		}
	}
}

}
