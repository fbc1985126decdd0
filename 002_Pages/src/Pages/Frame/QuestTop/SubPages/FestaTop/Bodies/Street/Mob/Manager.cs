namespace Pages.Frame.QuestTop.SubPages.FestaTop.Bodies.Street.Mob {
using UnityEngine;

/// <summary>
/// Townspeople: as many walk the street as the town level's mob count; each walks along the
/// street and turns at its ends.
/// </summary>
public sealed class Manager : MonoBehaviourEx {
	[SerializeField] private Transform[] mobs_ = null;
	[SerializeField] private float slotWidth_ = 10f;
	[SerializeField] private float speed_ = 1f;

	private float halfLength_;
	private float[] dirs_;

	public void setup(int slotNum) {
		halfLength_ = slotNum * slotWidth_ * 0.5f;
		dirs_ = new float[mobs_.Length];
		for (var i = 0; i < mobs_.Length; ++i) {
			dirs_[i] = i % 2 == 0 ? 1f : -1f;
			mobs_[i].gameObject.SetActive(false);
		}
	}

	public void play(int count) {
		for (var i = 0; i < mobs_.Length; ++i) {
			mobs_[i].gameObject.SetActive(i < count);
		}
	}

	public void update(float dt) {
		for (var i = 0; i < mobs_.Length; ++i) {
			var m = mobs_[i];
			if (!m.gameObject.activeSelf) continue;
			var p = m.localPosition;
			p.x += dirs_[i] * speed_ * dt;
			if (halfLength_ < Mathf.Abs(p.x)) {
				p.x = Mathf.Sign(p.x) * halfLength_;
				dirs_[i] = -dirs_[i];
			}
			m.localPosition = p;
		}
	}
}
}
