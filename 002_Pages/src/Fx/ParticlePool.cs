/*
 * Keeps pools of inactive ParticleSystemEx copies, keyed by the CRC32 of the prefab name, and
 * plays one copy at a screen position. Call setup first to give the camera that converts screen to
 * world coordinates; without it, the screen x and y are used directly as world coordinates.
 * Calling register again for the same name grows that pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fx
{
	/// <summary>
	/// 名前のハッシュごとに ParticleSystemEx を複製して持ち、スクリーン座標の位置で再生する。
	/// 空きがなければいちばん古く再生した物を使い直す。
	/// </summary>
	public sealed class ParticlePool : MonoBehaviour
	{
		private const float DISTANCE_FROM_CAMERA = 10f;

		private Camera camera_;
		private readonly Dictionary<uint, List<ParticleSystemEx>> pools_ = new Dictionary<uint, List<ParticleSystemEx>>();

		public void setup(Camera showCamera)
		{
			camera_ = showCamera;
		}

		/// <summary>プレハブを count 個複製して登録する（名前の CRC32 で引く）</summary>
		public void register(ParticleSystemEx prefab, int count)
		{
			// play must be given this same hash; two prefabs with the same name share one pool.
			var hash = PMath.CRC32.compute(prefab.name, uint.MaxValue);
			List<ParticleSystemEx> list;
			if (!pools_.TryGetValue(hash, out list))
			{
				list = new List<ParticleSystemEx>();
				pools_.Add(hash, list);
			}
			for (var i = 0; i < count; ++i)
			{
				var p = Instantiate(prefab, transform, false);
				p.gameObject.SetActive(false);
				list.Add(p);
			}
		}

		public void play(uint nameHash, Vector2 scPos)
		{
			List<ParticleSystemEx> list;
			if (!pools_.TryGetValue(nameHash, out list) || list.Count == 0) return;

			// Takes an inactive or finished copy if there is one; otherwise reuses list[0], the
			// copy played longest ago.
			var p = list.Find(i => !i.gameObject.activeSelf || !i.isAlive()) ?? list[0];
			// The chosen one goes to the back, so the front is always the oldest played.
			list.Remove(p);
			list.Add(p);

			// The copy is switched off before it is moved and then on again, so a reused copy is
			// repositioned while inactive.
			p.gameObject.SetActive(false);
			// A z of 10 places the effect 10 units in front of the camera.
			p.transform.position = (camera_ != null)
				? camera_.ScreenToWorldPoint(new Vector3(scPos.x, scPos.y, DISTANCE_FROM_CAMERA))
				: new Vector3(scPos.x, scPos.y, 0f);
			p.gameObject.SetActive(true);
			p.play();
		}
	}
}
