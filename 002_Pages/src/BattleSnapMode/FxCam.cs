using UnityEngine;


namespace BattleSnapMode
{
	/// <summary>
	/// Flash that fades out when the snap mode opens.
	/// </summary>
	public sealed class FxCam : MonoBehaviourEx
	{
		[SerializeField] private CanvasGroup	flashCG_;

		private const float FADE_SEC = 0.5f;

		private float	time_;


		public void beginFadeIn()
		{
			time_ = FADE_SEC;
			flashCG_.alpha = 1;
		}

		public void update(float dt, bool isFirstFrame)
		{
			// The first frame keeps the flash full, so the fade starts from the shown frame.
			if( !isFirstFrame ) {
				time_ = Mathf.Max(0f, time_ - dt);
			}
			flashCG_.alpha = time_ / FADE_SEC;
		}
	}
}
