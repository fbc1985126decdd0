/*
 * Drives a quiz answer button's Animator "Status" integer: 0 normal, 1 correct, 2 incorrect, 3
 * disabled. Every method first calls init, which caches the Animator and the hash.
 */
using UI;
using UnityEngine;

namespace Scenario.MiniGame.Quiz
{
	public class QuizButton : UIButtonEx
	{
		Animator anim_;

		static int animSelectBtnStatus_g = 0;

		/// <summary>
		/// With a valid correct index, the correct button shows 1, a wrongly chosen one 2, and the
		/// rest 3. On timeout (select -1), only the correct button stays highlighted.
		/// </summary>
		public void setAnim(int myIdx, int selectIdx, int correctIdx)
		{
			init();

			if(!gameObject.activeSelf)
			{
				return;
			}

			int status = /*normal*/0;

			if(0 <= selectIdx || 0 <= correctIdx)
			{
				if(myIdx == correctIdx)
				{
					status = /*correct*/1;
				}
				else if(myIdx == selectIdx && selectIdx != correctIdx)
				{
					status = /*incorrect*/2;
				}
				else if(myIdx != selectIdx)
				{
					status = /*disable*/3;
				}
			}
			else
			{
				status = /*disable*/3;
			}

			anim_.SetInteger(animSelectBtnStatus_g, status);
		}

		public void setShow(bool show)
		{
			init();

			if(!gameObject.activeSelf)
			{
				return;
			}

			int status = /*normal*/0;
			if(!show)
			{
				status = /*disable*/3;
			}

			anim_.SetInteger(animSelectBtnStatus_g, status);
		}

		public void setupQuizBtn(string label)
		{
			init();

			setLabel(label);
			// An empty label deactivates the button, after which setAnim and setShow return early.
			gameObject.SetActive(!string.IsNullOrEmpty(label));
		}


		void init()
		{
			if(null == anim_)
			{
				anim_ = GetComponent<Animator>();
			}

			if(animSelectBtnStatus_g == 0)
			{
				animSelectBtnStatus_g = Animator.StringToHash("Status");
			}
		}

	}
}
