/*
 * Owns at most one mark under its own transform: setup destroys any previous mark before making a
 * new one, and update forwards to the mark when there is one.
 */
using UnityEngine;

namespace Common.MiniAlertMark
{
	/// <summary>プレハブに置いて使う MiniAlertMark。setup で印 (Body) を作る</summary>
	[AddComponentMenu("Common/MiniAlertMark/Handler")]
	public class Handler : MonoBehaviourEx
	{
		public Body Body { get; private set; }

		/// <summary>作り直すと件数は 0 に戻る</summary>
		public void setup(Body.Mode mode)
		{
			if (Body != null) Destroy(Body.gameObject);
			Body = Body.create(rectTransform, mode);
		}

		public void update(float dt)
		{
			if (Body != null) Body.update(dt);
		}
	}
}
