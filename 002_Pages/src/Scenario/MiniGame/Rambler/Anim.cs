/*
 * Pairs an Animator with a parameter key string.
 */
using UnityEngine;

namespace Scenario.MiniGame.Rambler
{
	[System.Serializable]
	public class Anim
	{
		public Animator	anim;
		public string	key = string.Empty;
	}
}
