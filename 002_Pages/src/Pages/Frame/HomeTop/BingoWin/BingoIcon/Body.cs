/*
 * Sets one bingo cell's image from icons_ using the sprite id the mission table returns for the
 * position. An out-of-range id logs a warning and falls back to index 0, and the color is reset to
 * white.
 */
namespace Pages.Frame.HomeTop.BingoWin.BingoIcon
{
	using UI;
	using UnityEngine;
	using UnityEngine.UI;

	public class Body : MonoBehaviourEx
	{
		[SerializeField]
		private UIImageEx img_;

		[SerializeField]
		private Sprite[] icons_;

		public void setPosIcon(Bingo_Card_MissionTableAccessor bcmt, int pos)
		{
			var spriteId = bcmt.getSpriteId(pos.ToString());
			if (spriteId < 0 || this.icons_.Length <= spriteId)
			{
				Diagnostics.Error.warn("invalid attr idx:" + spriteId, null);
				spriteId = 0;
			}
			this.img_.sprite = this.icons_[spriteId];
			this.img_.color = Color.white;
		}
	}
}
