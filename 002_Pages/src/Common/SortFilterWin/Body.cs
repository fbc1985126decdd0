/*
 * Body of the sort/filter window. The static create opens a SimpleWindow and, once its body
 * exists, passes the filter and sort settings to setup. Setup destroys the chunk whose setting is
 * null, sizes the root to the remaining chunks plus the button row and title, and wires the close
 * and submit buttons. getCurrentFilter and getCurrentSort read settings back from the live chunks,
 * and return null for a chunk that was removed.
 */
using System;

namespace Common.SortFilterWin
{
	public sealed class Body : Sub.UI.SimpleWindow.SimpleWindow.BodyBase
	{
		/// <summary>
		/// Title height in layout units, added to the content height both at creation and in setup.
		/// </summary>
		private const int TITLE_HIGHT = 98;//ここタイトルのサイズをいい感じに入れて

		[UnityEngine.SerializeField]
		private global::UI.UIButtonEx closeBtn_;

		[UnityEngine.SerializeField]
		private global::UI.UIButtonEx submitBtn_;

		[UnityEngine.SerializeField]
		private UnityEngine.RectTransform btnRoot_;

		[UnityEngine.SerializeField]
		private global::Common.SortFilterWin.FilterChunk filterChunk_;

		[UnityEngine.SerializeField]
		private global::Common.SortFilterWin.SortChunk sortChunk_;

		[UnityEngine.SerializeField]
		private UnityEngine.RectTransform rootTrans_ = null;

		public FilterChunk.Setting getCurrentFilter()
		{
			if (null == this.filterChunk_)
			{
				return null;
			}
			return this.filterChunk_.getCurrentSetting();
		}

		public SortChunk.Setting getCurrentSort()
		{
			if (null == this.sortChunk_)
			{
				return null;
			}
			return this.sortChunk_.getCurrentSetting();
		}

		public static void create(
			UnityEngine.RectTransform transform,
			TexClusterForImage.ManagerRoot  texMngr,
			Action<Body> onSubmit,
			Action<Body> onBackBtn,
			FilterChunk.Setting filterSetting,
			SortChunk.Setting sortSetting
		) 
		{
			// With neither setting there is nothing to show, so a warning is logged and no window
			// is created.
			if ( filterSetting == null && sortSetting == null ) {
				Diagnostics.Error.warn(string.Empty);
				return;
			}
			Sub.UI.SimpleWindow.SimpleWindow.create(
				transform,
				"SortFilterWindow",
				// ここで画面サイズを作るというのは一端凌ぎとして機能する
				// 動的にサイズを変化させるのは画面の描画などといった影響をもらう
				// 下手をすると四角が余るようになる
				// size w=640, h=650
				new UnityEngine.Vector2( 640.0f, TITLE_HIGHT + 552.0f ),
				Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1,
				Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1,
				(Sub.UI.SimpleWindow.SimpleWindow a) =>
					{
						// The back action calls onBackBtn before closing, and closes with a sound
						// effect.
						if ( onBackBtn != null ) {
							onBackBtn((Body)a.Body);
						}
						a.close(playSE:true);
					},
				false,
				false,
				(Sub.UI.SimpleWindow.SimpleWindow.BodyBase ret) =>
				{
					((Body)ret).setup(
						texMngr,
						onSubmit,
						onBackBtn,
						filterSetting,
						sortSetting
					);
				}
			);
		}

		private void setup (
			TexClusterForImage.ManagerRoot		texClusterManager,
			Action<Body>				submitButtonCallback,
			Action<Body> 				backButtonCallback,
			FilterChunk.Setting	filterSetting,
			SortChunk.Setting	sortSetting
		) 
		{
			if (filterSetting == null) 
			{
				// DestroyImmediate removes the chunk before the height is measured, and nulling
				// the field makes getCurrentFilter return null.
				UnityEngine.Object.DestroyImmediate(
					this.filterChunk_.gameObject
				);
				this.filterChunk_ = null;
			}
			else 
			{
				// The last argument is true when the window has no sort chunk.
				this.filterChunk_.setup(
					filterSetting,this,texClusterManager,
					sortSetting == null
				);
			}
			if (sortSetting == null) 
			{
				UnityEngine.Object.DestroyImmediate(
					this.sortChunk_.gameObject
				);
				this.sortChunk_ = null;
			}
			else 
			{
				this.sortChunk_.setup(
					sortSetting,this
				);
			}

			float filterChankHight = 
				( this.filterChunk_ != null )
				? this.filterChunk_.rectTransform.sizeDelta.y
				: 0.0f;
			float sortchankHight =
				( this.sortChunk_ != null )
				? this.sortChunk_.rectTransform.sizeDelta.y
				: 0.0f;

			// For example, a 300-high filter chunk, a 200-high sort chunk and an 80-high button
			// row give 300 + 200 + 80 + 98 = 678.
			float height =  
				filterChankHight +
				sortchankHight +
				btnRoot_.sizeDelta.y +
				TITLE_HIGHT;

			// 実際のサイズを変える
			this.rootTrans_.sizeDelta = new UnityEngine.Vector2(
				this.rootTrans_.sizeDelta.x,
				height
			);

			// The close button closes without sound and without calling onBackBtn.
			this.closeBtn_.onClick.AddListener(
				() => this.close(
					playSE:false
				)
			);

			this.submitBtn_.onClick.AddListener(
				() => {
					// The submit callback runs before closing, so it can still read the chunks'
					// current settings.
					submitButtonCallback(this);
					this.close(
						playSE:false
					);
				}
			);
		}

	}
}
