using UnityEngine;
using UI;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.AccumGauge
{
	/// <summary>
	/// The accumulated bonus gauge: cur of max, with a ball flying from the hex that raised it to the gauge.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FrontierMap/AccumGauge/Handler")]
	public sealed class Handler : MonoBehaviourEx
	{
		[SerializeField] GaugeBarBase gauge_;
		[SerializeField] UITextEx num_;
		[SerializeField] RectTransform nextMapBtnSpace_;
		[SerializeField] Ball ball_;
		[SerializeField] Transform ballTgt_;
		[SerializeField] float ballFlyTime_ = 0.5f;

		CamController.CamData camData_;
		float btnOfs_;
		Vector2 basePos_;
		Vector3 ballSrc_;
		float ballT_ = -1.0f;

		/// <summary>btnOfs is the shift of the gauge while the next map (or reset) button is beside it.</summary>
		public void setup(CamController.CamData camData, float btnOfs)
		{
			camData_ = camData;
			btnOfs_ = btnOfs;
			basePos_ = nextMapBtnSpace_.anchoredPosition;
			ball_.setup();
		}

		public void refresh(int cur, int max)
		{
			gauge_.setValue(max <= 0 ? 0.0f : Mathf.Clamp01((float)cur / max));
			num_.text = cur + "/" + max;
		}

		/// <summary>With no ground position the ball starts from the middle of the view.</summary>
		public void playRaising(int add, Vector3? gndPos)
		{
			ballSrc_ = gndPos ?? CamController.Calculator.sc2gnd(camData_, Vector2.zero);
			ballT_ = 0.0f;
			ball_.transform.position = ballSrc_;
			ball_.show(add < 0 ? 1 : 0);
		}

		public void setNextMapBtnOfs(bool withBtn)
		{
			nextMapBtnSpace_.anchoredPosition = basePos_ + new Vector2(withBtn ? btnOfs_ : 0.0f, 0.0f);
		}

		public void update(float dt)
		{
			if (0.0f <= ballT_) {
				ballT_ += dt;
				var rate = Mathf.Clamp01(ballT_ / ballFlyTime_);
				ball_.transform.position = Vector3.Lerp(ballSrc_, ballTgt_.position, rate);
				if (1.0f <= rate) {
					ballT_ = -1.0f;
					ball_.hide();
				}
			}
			ball_.update(dt);
		}
	}
}
