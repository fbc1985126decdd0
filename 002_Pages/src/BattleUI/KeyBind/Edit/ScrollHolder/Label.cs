/*
 * Fills a row's label and optional detail text and grows the cell to fit them. The detail text is
 * moved directly below the label's preferred height. The cell height becomes the label height plus
 * the label's top offset counted twice plus the detail height. The cell only grows and never
 * shrinks below its current height.
 */
using UI;
using UnityEngine;

namespace BattleUI.KeyBind.Edit.ScrollHolder
{
	/// <summary>
	/// 設定項目部品
	/// </summary>
	public class Label : DetailCompenent
	{
		[SerializeField]
		private UITextEx lable_;								//!< ラベル
		[SerializeField]
		private UITextEx detail_;								//!< 説明

		/// <summary>
		/// 再設定
		/// </summary>
		/// <param name="elem">属するセル</param>
		/// <param name="elemInfo">情報</param>
		public override void reset(Elem elem, ElemInfo elemInfo)
		{
			// A component without a label text is left unchanged, including its size.
			if (null == lable_)
			{
				return;
			}

			this.lable_.text = elemInfo.label;
			if (null != this.detail_)
			{
				this.detail_.text = elemInfo.detail;
			}

			// 各種サイズを調整
			Vector2 labelPrfSize = this.lable_.calcPreferredSize();
			Vector2 detailPrfSize = Vector2.zero;

			// 下側に配置
			if (null != this.detail_ && !string.IsNullOrEmpty(this.detail_.text))
			{
				this.detail_.rectTransform.anchoredPosition = new Vector2(this.detail_.rectTransform.anchoredPosition.x, this.lable_.rectTransform.anchoredPosition.y - labelPrfSize.y);
				detailPrfSize = this.detail_.calcPreferredSize();
			}

			// ラベルをもとにセルサイズ調整
			float finalLabelHeight = labelPrfSize.y + -this.lable_.rectTransform.anchoredPosition.y + -this.lable_.rectTransform.anchoredPosition.y;

			// 説明文分の調整
			if (null != this.detail_)
			{
				finalLabelHeight += detailPrfSize.y;
			}

			// サイズ調整
			var currentSize = this.rectTransform.sizeDelta;
			if (currentSize.y < finalLabelHeight)
			{
				this.rectTransform.sizeDelta = new Vector2(this.rectTransform.sizeDelta.x, finalLabelHeight);
			}
		}

		/// <summary>
		/// セルサイズを取得
		/// </summary>
		/// <returns></returns>
		public override Vector2 elemSize()
		{
			return this.rectTransform.sizeDelta;
		}
	};
}
