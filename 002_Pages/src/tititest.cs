/*
 * Drives an Animator from two UI sliders, playing nobi and charge at the slider's normalized time,
 * and toggles purupuru on pointer up and down.
 */
using UnityEngine;
using UnityEngine.UI;

public class tititest : MonoBehaviour {
	public Animator anim;
	public Slider slider;
	public Slider slider2;

    public void slide()
    {
        // Slider value is the normalized start time on layer 1.
        anim.Play("nobi", 1, slider.value);
		anim.SetFloat("value", slider.value);
	}

	public void slideCharge()
	{
		anim.Play("charge", 2, slider2.value);
		anim.SetFloat("chargeValue", slider2.value);
	}

	public void pointerUp()
	{
		slider.value = 0;
		anim.SetBool ("purupuru", true);
	}


	public void pointerDown ()
	{
		anim.SetBool ("purupuru", false);
	}

}
