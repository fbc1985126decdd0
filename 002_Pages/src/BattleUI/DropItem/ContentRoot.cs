/*
 * Lays out the drop-item list from three sections (cube, treasure, others) that share one texture
 * manager. They are cleared together and stacked top to bottom, with each visible section placed
 * directly under the previous one. Holder.push only resizes its own section, so ContentRoot.resize
 * must run again afterwards to restack.
 */
using UnityEngine;

namespace BattleUI.DropItem
{
	/// <summary>
	/// ドロップアイテム一覧：キューブ・宝箱・その他を上から詰めて並べる（空の区分は隠す）
	/// </summary>
	public class ContentRoot : MonoBehaviourEx
	{
		[SerializeField]
		CubeHolder cubeHolder_ = null;

		[SerializeField]
		TreasureHolder treasureHolder_ = null;

		[SerializeField]
		OthersHolder othersHolder_ = null;

		public CubeHolder CubeHolder { get { return cubeHolder_; } }
		public TreasureHolder TreasureHolder { get { return treasureHolder_; } }
		public OthersHolder OthersHolder { get { return othersHolder_; } }

		/// <summary>
		/// Builds a new array on every access, in the fixed order cube, treasure, others; that
		/// order is the stacking order, and every loop skips a null entry.
		/// </summary>
		Holder[] Holders { get { return new Holder[] { cubeHolder_, treasureHolder_, othersHolder_ }; } }

		public void setup( TexClusterForImage.ManagerRoot texMngr )
		{
			foreach ( var holder in Holders ) {
				holder?.setup( texMngr );
			}
		}

		/// <summary>
		/// リトライ：一覧を空にする
		/// </summary>
		public void onRetry()
		{
			clear();
		}

		/// <summary>
		/// 閉じる：アイコンを解放する
		/// </summary>
		public void onEnd()
		{
			clear();
		}

		void clear()
		{
			foreach ( var holder in Holders ) {
				holder?.removeAll();
			}
			// All sections are empty at this point, so resize hides every one and shrinks the root
			// height to 0.
			resize();
		}

		public void resize()
		{
			float y = 0f;
			foreach ( var holder in Holders ) {
				if ( holder == null ) {
					continue;
				}
				// An empty section is deactivated and takes no space, so the next visible one
				// moves up. Example: heights 180, empty, 320 place the sections at y 0 and -180
				// and give a total height of 500.
				var isVisible = 0 < holder.Count;
				holder.gameObject.SetActive( isVisible );
				if ( !isVisible ) {
					continue;
				}
				holder.rectTransform.anchoredPosition = new Vector2( holder.rectTransform.anchoredPosition.x, -y );
				y += holder.rectTransform.sizeDelta.y;
			}
			rectTransform.sizeDelta = new Vector2( rectTransform.sizeDelta.x, y );
		}
	}
}
