/*
 * Plays, stops and checks every ParticleSystem under this object, inactive children included, as
 * one group; each is called with withChildren false so that no system is driven twice.
 */
using UnityEngine;

namespace Fx
{
	/// <summary>
	/// 子を含む ParticleSystem をまとめて再生・停止する。
	/// </summary>
	public class ParticleSystemEx : MonoBehaviour
	{
		private ParticleSystem[] systems_;

		private ParticleSystem[] Systems
		{
			get
			{
				// Found once on first use and cached; systems added later are not picked up.
				if (systems_ == null) systems_ = GetComponentsInChildren<ParticleSystem>(true);
				return systems_;
			}
		}

		public void play()
		{
			foreach (var p in Systems) p.Play(false);
		}

		public void stop()
		{
			foreach (var p in Systems) p.Stop(false);
		}

		/// <summary>どれかがまだ再生中か</summary>
		public bool isAlive()
		{
			foreach (var p in Systems)
			{
				if (p.IsAlive(false)) return true;
			}
			return false;
		}
	}
}
