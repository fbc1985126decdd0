/*
 * Describes one page by the sprite name its image shows and the asset bundle name to load it from.
 */
namespace Sub.UI.PagingScrollHolder
{
	/// <summary>ページ一枚分の情報。ページに出す画像の名前を持つ</summary>
	public abstract class ElementInfoBase
	{
		public abstract string SpriteName { get; }
		/// <summary>アセットバンドル名。既定では画像名と同じ</summary>
		public virtual string SpriteABName { get { return SpriteName; } }
	}
}
