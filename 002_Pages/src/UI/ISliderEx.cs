/*
 * Slider contract that mirrors UnityEngine.UI.Slider's interactable flag, value range, change
 * event and handle rect, plus a read-only dragging flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	public interface ISliderEx
	{
		bool interactable { get; set; }

		float value { get; set; }

		float minValue { get; set; }

		float maxValue { get; set; }

		Slider.SliderEvent onValueChanged { get; set; }

		RectTransform handleRect { get; set; }

		bool IsDragging { get; }
	}
}
