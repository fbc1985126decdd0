using UnityEngine;


namespace BattleSnapMode
{
	/// <summary>
	/// Operation help: shown on entry and on its button, fades out by itself after a while.
	/// </summary>
	public sealed class HelpView : MonoBehaviourEx
	{
		[SerializeField] private CanvasGroup		cg_;
		[SerializeField] private UI.UIButtonEx		helpBtn_;

		private const float SHOW_SEC = 4f;
		private const float FADE_SEC = 0.25f;

		private float	target_;
		private float	showTime_;


		public void setup()
		{
			helpBtn_.onClick.AddListener(() => show(false));
		}

		public void show(bool immediate)
		{
			target_ = 1;
			showTime_ = SHOW_SEC;
			if( immediate ) { cg_.alpha = 1; }
		}

		public void hide(bool immediate)
		{
			target_ = 0;
			showTime_ = 0;
			if( immediate ) { cg_.alpha = 0; }
		}

		public void update(float dt)
		{
			if( 0 < showTime_ ) {
				showTime_ -= dt;
				if( showTime_ <= 0 ) { hide(false); }
			}
			cg_.alpha = Mathf.MoveTowards(cg_.alpha, target_, dt / FADE_SEC);
		}
	}
}
