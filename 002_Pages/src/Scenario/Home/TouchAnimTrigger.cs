/*
 * play fires trigger_ on the serialized animator or, if that is null, on the nearest Animator on
 * this object or its parents. An empty trigger does nothing.
 */
using UnityEngine;

namespace Scenario.Home
{
	/// <summary>
	/// タッチしたら置き物のアニメーションのトリガーを引く.
	/// </summary>
	[RequireComponent(typeof(Collider))]
	public class TouchAnimTrigger : MonoBehaviourEx
	{
		[SerializeField]
		private Animator animator_ = null;

		[SerializeField]
		private string trigger_ = null;

		public void play()
		{
			var animator = animator_ ?? GetComponentInParent<Animator>();
			if (null != animator && !string.IsNullOrEmpty(trigger_))
			{
				animator.SetTrigger(trigger_);
			}
		}
	}
}
