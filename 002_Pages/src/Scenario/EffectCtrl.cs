namespace Scenario {
using UnityEngine;

/// <summary>
/// Lets a script switch an effect object on or off and drive the parameters of its animators.
/// </summary>
public class EffectCtrl : MonoBehaviour {
	public class Param {
		public enum AnimType {
			Trigger,
			Bool,
			Int,
			Float,
		}

		public struct Anim {
			public readonly string key;
			public readonly AnimType type;
			public readonly bool boolValue;
			public readonly int intValue;
			public readonly float floatValue;

			public Anim(string key) : this(key, AnimType.Trigger, false, 0, 0f) {}
			public Anim(string key, bool value) : this(key, AnimType.Bool, value, 0, 0f) {}
			public Anim(string key, int value) : this(key, AnimType.Int, false, value, 0f) {}
			public Anim(string key, float value) : this(key, AnimType.Float, false, 0, value) {}

			private Anim(string key, AnimType type, bool b, int i, float f) {
				this.key = key;
				this.type = type;
				boolValue = b;
				intValue = i;
				floatValue = f;
			}
		}

		/// <summary>Null leaves the object's active state as it is.</summary>
		public bool? active;

		/// <summary>A default Anim (no key) sets no parameter.</summary>
		public Anim anim;
	}

	public void ctrl(Param param) {
		if(param.active.HasValue) {
			gameObject.SetActive(param.active.Value);
		}
		if(string.IsNullOrEmpty(param.anim.key)) {
			return;
		}
		foreach(var animator in GetComponentsInChildren<Animator>(true)) {
			switch(param.anim.type) {
			case Param.AnimType.Bool:
				animator.SetBool(param.anim.key, param.anim.boolValue);
				break;
			case Param.AnimType.Int:
				animator.SetInteger(param.anim.key, param.anim.intValue);
				break;
			case Param.AnimType.Float:
				animator.SetFloat(param.anim.key, param.anim.floatValue);
				break;
			default:
				animator.SetTrigger(param.anim.key);
				break;
			}
		}
	}
}

}
