/*
 * Defines the row, its data and the scroll list for the update top page's chapter list. Elem
 * forwards reset and image visibility to an ElemBody component taken from a nested prefab.
 * firstInitialize must therefore run before the other two, since it is what assigns body_.
 * ElemInfo only passes chapter data, either a common chapter or a frontier entry, to its base.
 * ScrollHolder keeps rows ordered by sortPriority, and push is its only public way to add rows.
 */
namespace Pages.Frame.QuestTop.SubPages.UpdateTop.Holder
{
	using Common.PageLayout.BaseHolders;
	using Config;
	using System;
	using UnityEngine;

	/// <summary>
	/// 要素.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/UpdateTop/Holder/Elem")]
	public sealed class Elem
		: Elem<ElemInfo>
	{
		[SerializeField]
		private Core.PrefabNest.PrefabNest bodyPN_ = null;
		/// <summary>
		/// Null until firstInitialize assigns it.
		/// </summary>
		private SubPages.FestaChapList.Holder.ElemBody body_ = null;

		/// <summary>
		/// 再セットアップ.
		/// </summary>
		/// <param name="parent">親.</param>
		/// <param name="elemInfo">サンプルパラメータ.</param>
		public override void reset(
			Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent,
			ElemInfo elemInfo)
		{
			// The base reset runs first; then the body shows the new info.
			base.reset(parent, elemInfo);
			this.body_.reset(elemInfo);
		}

		/// <summary>
		/// ImEffect表示/非表示設定.
		/// </summary>
		/// <param name="visible">表示フラグ.</param>
		public override void setVisibleImage(bool visible)
		{
			base.setVisibleImage(visible);
			this.body_.setVisibleImage(visible);
		}

		/// <summary>
		/// 初回初期化処理.
		/// </summary>
		/// <param name="slidableDirection">スライド可能方向.</param>
		/// <param name="texClusterManager">TexClusterマネージャ.</param>
		public override void firstInitialize(
			Sub.UI.PlaceableScrollHolder.SlidableDirectionType slidableDirection,
			TexClusterForImage.ManagerRoot texClusterManager)
		{
			base.firstInitialize(
				slidableDirection,
				texClusterManager);

			// Takes the ElemBody from the nested prefab's body object.
			this.body_ = this.bodyPN_.Body.GetComponent<SubPages.FestaChapList.Holder.ElemBody>();
			this.body_.firstInitialize(texClusterManager);
		}
	}
}
namespace Pages.Frame.QuestTop.SubPages.UpdateTop.Holder
{
	using Common.PageLayout.BaseHolders;
	using System;
	using System.Linq;
	using Config;
	using UnityEngine;
	using WebApi.Decoder;
	using TexCls = TexClusterForImage.ManagerRoot;
	using TypeFst = WebApi.Decoder.CommonFrontierType;

	/// <summary>
	/// 要素情報.
	/// </summary>
	public sealed class ElemInfo : SubPages.FestaChapList.Holder.ElemInfoBase
	{
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="data">チャプター情報.</param>
		public ElemInfo(CommonQuestChapterType data)
			: base(data)
		{
		}
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		/// <param name="data">チャプター情報(フロンティア).</param>
		public ElemInfo(TypeFst data)
			: base(data)
		{
		}
	}
}
namespace Pages.Frame.QuestTop.SubPages.UpdateTop.Holder
{
	using Common.PageLayout.BaseHolders;
	using System;
	using System.Linq;
	using UnityEngine;
	using TexCls = TexClusterForImage.ManagerRoot;
	
	/// <summary>
	/// ScrollHolderクラス.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/UpdateTop/Holder/ScrollHolder")]
	public class ScrollHolder : ScrollHolderSingle<ElemInfo>
	{
		[SerializeField]
		private Elem elementPrefab_;

		/// <summary>
		/// 初期化処理.
		/// </summary>
		/// <param name="texManager">Texマネージャ.</param>
		/// <param name="onTapped">Tapped時のCB.</param>
		public void setup(
			TexCls texManager,
			Action<ElemInfo> onTapped
		)
		{
			// Only the tap callback is supplied; every other callback slot is passed as null.
			this.setupCore(
				texManager,
				this.elementPrefab_,
				Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical,
				Sub.UI.FastScrollHolder.HolderBase.PivotType.Top,
				Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY,
				1.0f,
				-1.0f,
				1,
				0.0f,
				999,
				Sub.UI.PlaceableScrollHolder.HoldingModeType.Select,
				Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown,
				null,
				null,
				onTapped,
				null,
				null);
		}

		/// <summary>
		/// 新規追加.
		/// </summary>
		/// <param name="info">要素情報.</param>
		public void push(ElemInfo info)
		{
			// Finds the first row with a strictly higher sortPriority and inserts before it by
			// inserting after its predecessor. Equal priorities are passed over, so ties keep
			// arrival order. Example: with 2 and 4 present, pushing 3 lands between them. Pushing
			// 6 reaches the end and goes to base.pushBack, which skips the throwing override.
			for (
				var elem = this.elemDatasFirst_;
				null != elem;
				elem = elem.NextElem)
			{
				if (info.sortPriority < elem.Info.sortPriority) {
					this.pushAfterCore(elem.PrevElem, info);
					return;
				} else
				if (elem.Info.sortPriority < info.sortPriority) {
					// 進む.
				}
			}
			// 最後まで見つからなかったら、最後尾に追加.
			base.pushBack(info);
		}

		/// <summary>
		/// 新規追加(パス)(例外).
		/// </summary>
		/// <param name="info">要素情報.</param>
		public override void pushFront(ElemInfo info)
		{
			// 例外.
			throw new System.InvalidOperationException();
		}

		/// <summary>
		/// 新規追加(パス)(例外).
		/// </summary>
		/// <param name="info">要素情報.</param>
		public override void pushBack(ElemInfo info)
		{
			// 例外.
			throw new System.InvalidOperationException();
		}
	}
}
