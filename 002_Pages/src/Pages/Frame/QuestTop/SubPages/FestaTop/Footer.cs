/*
 * Slides and fades the festa footer: setting visible lets LateUpdate ease the panel's y position
 * toward 0 or -120 and its alpha toward 1 or 0 each frame, and setVisImmediate jumps straight
 * there.
 */
using UnityEngine;

namespace Pages.Frame.QuestTop.SubPages.FestaTop
{
	public class Footer : MonoBehaviourEx
	{
		[SerializeField]
		CanvasGroup mainCG_ = null;

		//============================================================

		private const float VIS_FADE_HL		=   0.1f;
		/// <summary>
		/// Y offset of the anchored position that the footer slides to when hidden.
		/// </summary>
		private const float VIS_FADE_POS	= -120.0f;

		/// <summary>
		/// Target state only; the position and alpha catch up over the next frames in LateUpdate.
		/// </summary>
		public bool visible = true;

		//============================================================

		public void setVisImmediate(bool vis)
		{
			visible = vis;
			rectTransform.anchoredPosition = new Vector2(0, (visible) ? 0.0f : VIS_FADE_POS);
			// Input is blocked as soon as the footer is hidden, even while it is still fading.
			mainCG_.blocksRaycasts = vis;
			mainCG_.alpha = (vis ? 1 : 0);
		}

		//============================================================

		private void LateUpdate()
		{
			float dt = Timer.Statics.fixedDeltaT();
			float rt = PMath.Statics.calcRateByHalfLife(VIS_FADE_HL, dt);

			Vector2 pos = rectTransform.anchoredPosition;
			// Keeps rt of the current value and moves the rest toward the target. With rt 0.5, a
			// hidden footer at y 0 goes to -60, then -90.
			pos.y = (rt * pos.y) + ((1.0f - rt) * ((visible) ? 0.0f : VIS_FADE_POS));
			rectTransform.anchoredPosition = pos;

			mainCG_.blocksRaycasts = visible;
			mainCG_.alpha = (rt * mainCG_.alpha) + ((1.0f - rt) * ((visible) ? 1 : 0));
		}
	}
}
