/*
 * Forwards setup and per-frame update to each configured background Layer. update also scales the
 * root by the ratio of source to expanded vertical resolution.
 */
using UnityEngine;

namespace Shooting.Background
{
	public class Root : MonoBehaviourEx
	{
		[SerializeField] private Layer[] layers_ = null;

		public void setup()
		{
			foreach(var i in layers_) {
				i.setup();
			}
		}

		public void update(float dt)
		{
			var mgr = Shooting.Instance.DisplayManager;
			// For example, a source height of 240 and an expanded height of 480 give a scale of
			// 0.5.
			transform.localScale =
				new Vector3(1f, 1f, 1f) * ((float)mgr.TvResoSrc.y / (float)mgr.TvResoExpanded.y);

			foreach(var i in layers_) {
				i.update(dt);
			}
		}
	} // class Root
} // namespace Shooting.Background
