/*
 * Fills a fixed row of images by index with sprites, hiding any image whose sprite is null.
 */
using UI;

namespace BattleUI.Sprites
{
	/// <summary>
	/// 並んだイメージへスプライトを差し込む（null なら消す）
	/// </summary>
	public class Root : MonoBehaviourEx
	{
		[UnityEngine.SerializeField]
		UIImageEx[] images_ = new UIImageEx[0];

		public int Max { get { return images_.Length; } }

		public void setSprite( UnityEngine.Sprite sprite, int index )
		{
			// The index must lie in 0 to Max-1, or the array access throws.
			var image = images_[index];
			image.sprite = sprite;
			image.enabled = sprite != null;
		}
	}
}
