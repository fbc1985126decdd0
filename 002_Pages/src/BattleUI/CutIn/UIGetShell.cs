/*
 * Plays through the last instance that ran setup, kept in a static field that OnDestroy clears.
 * play does nothing when no instance exists.
 */
namespace BattleUI.CutIn
{
	/// <summary>
	/// キューブ（シェル）入手のカットイン
	/// </summary>
	public class UIGetShell : UICutInBase
	{
		static UIGetShell instance_g = null;

		public static void play()
		{
			if (instance_g == null) {
				return;
			}
			instance_g.playCutIn();
		}

		public override void setup()
		{
			instance_g = this;
			base.setup();
		}

		void OnDestroy()
		{
			if (instance_g == this) {
				instance_g = null;
			}
		}
	}
}
