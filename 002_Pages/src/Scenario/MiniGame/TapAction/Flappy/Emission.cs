/*
 * Moves a pickup that drops while the stage scrolls and hides it once it leaves the visible area.
 * setPosition places and shows the pickup, and update does nothing while it is hidden.
 */
namespace Scenario.MiniGame.TapAction.Flappy
{
	/// <summary>
	/// 巨大化できるアイテムを時間経過で放出する
	/// パーティクルではないので注意
	/// </summary>
	public class Emission : MonoBehaviourEx
	{
		/// <summary>
		/// Falling speed in units per second; it is negative, so the pickup moves downward.
		/// </summary>
		private float fall_ = -5.0f;
		private UnityEngine.Rect rect_ = new UnityEngine.Rect(0, 0, 1, 1);

		/// <summary>
		/// セットアップ
		/// </summary>
		public void setup()
		{
			setActive(false);
		}

		/// <summary>
		/// リセット
		/// </summary>
		public void reset()
		{
			setActive(false);
		}

		/// <summary>
		/// 位置セット
		/// </summary>
		public void setPosition(UnityEngine.Vector3 pos)
		{
			transform.localPosition = pos;
			setActive(true);
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void update(float scroll)
		{
			if(!gameObject.activeSelf)
			{
				return;
			}

			// The horizontal scroll is applied per call exactly as given, while the fall is scaled
			// by frame time.
			transform.position += new UnityEngine.Vector3(scroll, fall_ * UnityEngine.Time.deltaTime, 0);

			var renderRect = Body.Instance.RenderRect;
			var pos = transform.localPosition;
			// Hidden once past the left edge, or once within 0.5 units of the bottom edge, because
			// yMax is the bottom of the rect.
			var isInvisible = pos.x <= renderRect.xMin || pos.y <= renderRect.yMax + 0.5f;
			if(isInvisible)
			{
				setActive(false);
			}
		}

		private void setActive(bool b)
		{
			gameObject.SetActive(b);
		}
	}
}
