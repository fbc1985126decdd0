/*
 * Keeps isPlaying_g true from playPremonition until the cut-in ends, is set up again or is
 * destroyed, so other code can poll it. The flag only turns on when an instance exists.
 */
namespace BattleUI.CutIn
{
	/// <summary>
	/// 敵出現の予兆演出。再生中は敵の生成が待たされる（isPlaying_g）
	/// </summary>
	public class UIPremonition : UICutInBase
	{
		public static bool isPlaying_g = false;

		static UIPremonition instance_g = null;

		public static void playPremonition()
		{
			if (instance_g == null) {
				return;
			}
			isPlaying_g = true;
			instance_g.playCutIn();
		}

		public override void setup()
		{
			instance_g = this;
			base.setup();
			isPlaying_g = false;
		}

		public override void cutOut()
		{
			base.cutOut();
			isPlaying_g = false;
		}

		void OnDestroy()
		{
			if (instance_g == this) {
				instance_g = null;
				isPlaying_g = false;
			}
		}
	}
}
