/*
 * Keeps one city's intact and broken looks in step: any collision calls Dead, Reborn undoes it,
 * and setBreak switches both objects and the collider together.
 */
using UnityEngine;

namespace Defense
{
	/// <summary>
	/// 守る都市. 何かが当たると壊れる.
	/// </summary>
	public class City : MonoBehaviour
	{
		[SerializeField]
		private GameObject	alive_;

		[SerializeField]
		private GameObject	broken_;

		[SerializeField]
		private Collider	collider_;

		public bool			isBreak;


		private void OnCollisionEnter(Collision collision)
		{
			Dead();
		}


		public void Reborn()
		{
			setBreak(false);
		}


		public void Dead()
		{
			setBreak(true);
		}


		private void setBreak(bool isBreak)
		{
			// Each part is optional; a null one is skipped rather than failing.
			this.isBreak = isBreak;
			if (null != alive_) alive_.SetActive(!isBreak);
			if (null != broken_) broken_.SetActive(isBreak);
			if (null != collider_) collider_.enabled = !isBreak;
		}
	}
}
