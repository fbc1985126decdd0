/*
 * Turns horizontal finger drags and taps into a scroll position across a row of building slots,
 * and moves this object to match that position. setup must run before update, because it creates
 * the range object and stores the slot count and the callbacks that update uses. On each update
 * one of three things happens: a drag is applied, a tap releases the drag speed and is resolved to
 * a slot, or the position eases toward a pending snap target.
 */
namespace Pages.Frame.QuestTop.SubPages.FestaTop.Bodies {
using System;
using UnityEngine;
using PMath;
using InputSystem;

[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FestaTop/Bodies/Street/BgCamera")]
public sealed class BgCamera : MonoBehaviourEx {
	[SerializeField]
	private float dragShiftSpd_ = 1f;
	[SerializeField]
	private float posShiftSpdHL_ = 0.1f;
	[SerializeField]
	private float posOverLimitMgn_ = 1f;
	[SerializeField]
	private float posCSETL_ = 0.1f;
	[SerializeField]
	private float snapSlotHL_ = 0.2f;
	[SerializeField]
	private Camera camera_;
	[SerializeField]
	private UI.UIGraphicPointerInsideChecker piChecker_;
	private FingerInput fInput_ = new FingerInput(false);
	private SmoothLimitedRangeMovableScalar<float> range_;
	private SmoothLinedSamplerFloat vSmplr_ = new SmoothLinedSamplerFloat(5);
	private float slotNum_;
	private Func<Vector3> getBldRootPos_;
	private Action<int> onTapped_;
	private float? snapTgt_;

	public float ViewSlotIdx {
		get { return range_.pos; }
	}

	public void snapTo(float tgtSlotIndex) {
		snapTgt_ = tgtSlotIndex;
	}

	public void setup(int slotNum, Func<Vector3> getBldRootPos, Action<int> onTapped) {
		this.slotNum_ = slotNum;
		this.getBldRootPos_ = getBldRootPos;
		this.onTapped_ = onTapped;
		vSmplr_.fill(0);
		this.range_ = new SmoothLimitedRangeMovableScalar<float>(0, slotNum - 1, posOverLimitMgn_, posOverLimitMgn_, posShiftSpdHL_, posCSETL_);
	}

	public void update(float dt) {
		fInput_.update(piChecker_.IsPointerInsideLast);
		if(fInput_.IsLastDragged) {
			var lastParam = fInput_.LastDraggedParam;
			float rawDist = (lastParam.dstPos.x - lastParam.srcPos.x) / Screen.width;
			float dist = dragShiftSpd_ * rawDist * camera_.aspect;
			// Each drag step records its velocity in units per second. The average of these
			// samples becomes the range speed when the finger is released as a tap.
			vSmplr_.addSample(dist / dt);
			range_.update(dt, dist, false);
			// Any drag or tap cancels a pending snapTo target.
			snapTgt_ = null;
		} else if(fInput_.IsLastTapped) {
			range_.Speed = vSmplr_.Average;
			vSmplr_.fill(0);
			range_.update(dt, 0, true);
			snapTgt_ = null;
			var param = fInput_.LastTappedParam;
			if(param.isShortTap) {
				int tgt = -1;
				var bldRootPos = getBldRootPos_();
				var posRay = camera_.ScreenPointToRay(new Vector3(param.beginPos.x, param.beginPos.y, 1));
				// Intersects the tap ray with the plane z = bldRootPos.z and gives the hit point
				// relative to the building root.
				var tgtPos = posRay.origin - bldRootPos + posRay.direction * ((bldRootPos.z - posRay.origin.z) / posRay.direction.z);
				if(-0.1f < tgtPos.y) {
					// Slots lie one unit apart along negative x. For example, a hit at x = -2.3
					// gives floor(2.3 + 0.5) = 2. A hit below y = -0.1 leaves tgt at -1.
					tgt = Mathf.FloorToInt(-tgtPos.x + 0.5f);
				}
				// An index outside 0..slotNum-1 is reported as -1.
				onTapped_(0 <= tgt && tgt < slotNum_ ? tgt : -1);
			}
		} else {
			if(snapTgt_.HasValue) {
				// Each step moves by the remaining distance times one minus the half-life rate, so
				// the step shrinks as the target nears. With target 3, position 1 and a rate of
				// 0.75, the shift is 0.5.
				float shift = (snapTgt_.Value - range_.pos) * (1 - PMath.Statics.calcRateByHalfLife(snapSlotHL_, dt));
				range_.update(dt, shift, false);
			} else {
				range_.update(dt, 0, true);
			}
		}
		transform.localPosition = new Vector3(-range_.pos, 0, 0);
	}
}
}
