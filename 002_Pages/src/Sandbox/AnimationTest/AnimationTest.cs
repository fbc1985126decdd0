/*
 * Adds an AnimationOperator to animationModel_ at start and advances it, the one-shot animator
 * player and the particle player by hand each frame using the frame delta. GUI buttons play
 * operator clips 0 to 2, the one-shot animator, or the particle effect. aaaa_ is hidden on Awake
 * and shown when the fourth button starts the one-shot animator.
 */
using UnityEngine;

using Anim;

namespace Sandbox.AnimationTest
{
	public class AnimationTest : MonoBehaviour
	{
		[SerializeField] GameObject animationModel_;
		[SerializeField] GameObject aaaa_;

		[SerializeField] OneShotPlayer particleModel_;

		Anim.AnimationOperator animOp_;

		[SerializeField] OneShotPlayer oneShotAnimatorPlayer_;

        [SerializeField]
        AnimationOperator nodes_;

        void Awake()
		{
			// Hidden in Awake, before any Start runs, so it stays invisible until the fourth
			// button is pressed.
			aaaa_.SetActive(false);
		}

		/// <summary>
		/// 初期化
		/// </summary>
		void Start()
		{
			// Without a model, the method returns early and animOp_ stays unassigned.
			if(null == animationModel_) return;

			animOp_ = animationModel_.AddComponent<AnimationOperator>();
			

		}
		/// <summary>
		/// 更新
		/// </summary>
		void Update()
		{
            // The players advance only through these calls, so they move only while this component
            // updates.
            animOp_.update(Time.deltaTime);
			oneShotAnimatorPlayer_.update(Time.deltaTime);
			particleModel_.update(Time.deltaTime);
		}

		void OnGUI()
		{
            if(GUI.Button(new Rect(64, 64,128,64), "Animation 1"))
            {
                // The argument picks the clip by index; the completion callback is left empty.
                animOp_.play(0, () => {
                   
                });
            }

            if(GUI.Button(new Rect(64, 128,128,64), "Animation 2"))
            {
            	animOp_.play(1, () => {
            	
            	});
            }
            
            if(GUI.Button(new Rect(64, 192,128,64), "Animation 3"))
            {
            	animOp_.play(2, () => {
            	
            	});
            }
            
            if(GUI.Button(new Rect(64, 256,128,64), "Animation 4"))
            {
				oneShotAnimatorPlayer_.play(null);
				aaaa_.SetActive(true);
            }

			if(GUI.Button(new Rect(64, 320,128,64), "Animation 5"))
			{
				particleModel_.play(null);
			}
		}
	}
}
