/*
 * shot raises the rate to at least pow, and Update then lowers it linearly. At 2 per second, a
 * rate of 1 fades out in 0.5 s.
 */
using UnityEngine;

namespace Common.Fx.GlitchMonitor.OneShot
{
	/// <summary>
	/// 一発ごとのグリッチ：shot で強さを上げ、時間で減衰する
	/// </summary>
	public class Handler : HandlerBase
	{
		[SerializeField]
		float decayPerSec_ = 2.0f;

		public void shot(float pow)
		{
			setRate(Mathf.Max(Rate, pow));
		}

		void Awake()
		{
			setRate(0f);
		}

		void Update()
		{
			if (0f < Rate) {
				setRate(Rate - decayPerSec_ * Time.deltaTime);
			}
		}
	}
}
