/*
 * Every frame, including in edit mode, resizes the background image to the text's preferred size
 * so it follows the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sandbox
{
	[ExecuteInEditMode]
	public class CalcPreferredTextRectTest : MonoBehaviourEx
	{
		[SerializeField]
		private Image bg_;

		[SerializeField]
		private UI.UITextEx text_;



		private void Update()
		{
			var size = UI.UITextEx.calcPreferredSize(text_);
			UI.RectTransTransformer.setRectSize(bg_.rectTransform, size);
		}
	}
}
