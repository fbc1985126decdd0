/*
 * Rolls a list of drop entries into item spawns around a point. Each entry passes a probability
 * check and picks a whole-number count. Every resulting item is placed at a uniformly random point
 * in a disc of radius r_, with a starting velocity along its offset scaled by v0Rate_, and is
 * handed to the item Manager.
 */
using System;
using UnityEngine;


namespace Shooting.Item
{
	[System.Serializable]
	public class DropInfo
	{
		[System.Serializable]
		private class Element
		{
			public ModelInfo item;
			public int minAmount;
			public float dropRate = 1.0f;
			public int maxAmount = 1;
		}


		[SerializeField]
		private Element[] elemList_;
		[SerializeField]
		private float r_;
		[SerializeField]
		private float v0Rate_;


		public void spawn(Manager manager, Vector2 pos)
		{
			if (elemList_ == null || elemList_.Length == 0)
			{
				return;
			}
			

			foreach (var elem in elemList_)
			{
				// An entry survives when a uniform roll in [0,1] is at most dropRate, so 1.0
				// always passes and 0.25 passes about a quarter of the time.
				if (elem.dropRate < UnityEngine.Random.Range(0.0f, 1.0f))
				{
					continue;
				}

				// Integer Range excludes its max, hence the +1: minAmount 1 and maxAmount 3 yield
				// 1, 2 or 3.
				var amount = UnityEngine.Random.Range(elem.minAmount, elem.maxAmount+1);
				if (amount <= 0)
				{
					continue;
				}

				for (int i = 0; i < amount; i++)
				{
					// Taking the square root of the uniform value spreads points evenly over the
					// disc area instead of crowding the centre.
					var r1 = Mathf.Sqrt(UnityEngine.Random.Range(0.0f, 1.0f)) * r_;
					var t = UnityEngine.Random.Range(0.0f, 2*Mathf.PI);
					Vector2 offset = new Vector2(Mathf.Cos(t), Mathf.Sin(t)) * r1;
					Vector2 v0 = offset * v0Rate_;

					manager.spawn(elem.item, pos + offset, v0);
				}
			}

		}
	}
}
