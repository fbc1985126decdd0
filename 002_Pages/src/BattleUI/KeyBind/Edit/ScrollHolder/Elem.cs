/*
 * A scroll cell that hosts one detail component, chosen by the row's ElemType. firstInitialize
 * keeps the texture manager. Each reset destroys the previous component, instantiates a fresh copy
 * of the matching prefab, lays it out at the cell origin, lets it fill itself from the ElemInfo
 * and then takes its size as the cell size. Update calls and hold events go to the component after
 * the base class handles them. Freeing or destroying the cell destroys the component too.
 */
using System.Collections.Generic;
using UI;
using UnityEngine;

namespace BattleUI.KeyBind.Edit.ScrollHolder
{
	/// <summary>
	/// 要素
	/// </summary>
	public class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
	{
		/// <summary>
		/// コンポーネント
		/// </summary>
		[SerializeField]
		private CommonSetting commonSetting_;
		[SerializeField]
		private PadAndKeySetting padAndKeySetting_;
		[SerializeField]
		private MoveSetting moveSetting_;
		[SerializeField]
		private Blank blank_;

		private TexClusterForImage.ManagerRoot texClusterManager_;			//!< テクスチャマネージャ

		[SerializeField]
		private float indent_ = 20.0f;

		/// <summary>
		/// コンポーネント
		/// </summary>
		private DetailCompenent component_;									//!< コンポーネント

		/// <summary>
		/// 再設定
		/// </summary>
		/// <param name="elemInfo"></param>
		public override void reset(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			this.reset(elemInfo);
			base.reset(parent, elemInfo);
		}

		/// <summary>
		/// 事前初期化
		/// </summary>
		public override void firstInitialize(Sub.UI.PlaceableScrollHolder.SlidableDirectionType slidableDirection, TexClusterForImage.ManagerRoot texClusterManager)
		{
			// This is kept for every later component setup, so it has to be set before the first
			// reset.
			this.texClusterManager_ = texClusterManager;
		}

		/// <summary>
		/// 再設定
		/// </summary>
		/// <param name="elemInfo"></param>
		private void reset(ElemInfo elemInfo)
		{
			// 適切なコンポーネントを選択
			Dictionary<ElemInfo.ElemType, DetailCompenent> dicComponent = new Dictionary<ElemInfo.ElemType, DetailCompenent>()
			{
				{ ElemInfo.ElemType.CommonSetting, commonSetting_ },
				{ ElemInfo.ElemType.PadAndKeySetting, padAndKeySetting_ },
				{ ElemInfo.ElemType.MoveSetting, moveSetting_ },
				{ ElemInfo.ElemType.Blank, blank_ },
			};

			// 生成されているコンポーネントがあれば破棄
			if (null != this.component_)
			{
				// Cells are reused for different rows, so the previous component is destroyed
				// before a new one is made. Without this, each reset would add another component
				// under the cell.
				GameObject.Destroy(this.component_.gameObject);
				this.component_ = null;
			}

			// 生成
			this.component_ = GameObject.Instantiate<DetailCompenent>(dicComponent[elemInfo.elemType]);
			// The copy comes from dicComponent, which has a prefab for each of the four ElemType
			// values. It receives the stored texture manager and indent_ before anything else.
			this.component_.setup(this.texClusterManager_, indent_);
			// SetParent with false keeps local values, so scale and positions are then forced to
			// one and zero to put the component at the cell origin.
			this.component_.rectTransform.SetParent(this.rectTransform, false);
			this.component_.rectTransform.localScale = Vector3.one;
			this.component_.rectTransform.localPosition = Vector3.zero;
			this.component_.rectTransform.anchoredPosition = Vector3.zero;

			// 再設定
			this.component_.reset(this, elemInfo);
			// Size is read after the component's reset, because Label.reset can grow the
			// component's height to fit its text. For example, a label computed at 70 tall makes
			// this cell 70 tall.
			this.rectTransform.sizeDelta = this.component_.elemSize();
		}

		/// <summary>
		/// 破棄
		/// </summary>
		private void OnDestroy()
		{
			if (null != this.component_)
			{
				GameObject.Destroy(this.component_.gameObject);
				this.component_ = null;
			}
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="dt"></param>
		public override void update(float dt)
		{
			// 基底処理
			base.update(dt);

			// コンポーネントの項目も併せて更新
			this.component_?.update(dt);
		}

		/// <summary>
		/// 解放
		/// </summary>
		protected override void onFreed()
		{
			base.onFreed();

			// コンポーネントも解放する
			if (null != this.component_)
			{
				// A freed cell drops its component, and the next reset builds a new one.
				GameObject.Destroy(this.component_.gameObject);
				this.component_ = null;
			}
		}

		/// <summary>
		/// タップしたイベント
		/// </summary>
		protected override void onHoldingBegin()
		{
			base.onHoldingBegin();

			// The null-conditional calls cover cells that were freed or not yet reset.
			this.component_?.onHoldingBegin();
		}

		/// <summary>
		/// ドラッグしているイベント
		/// </summary>
		/// <param name="param"></param>
		protected override void onHolding(InputSystem.FingerInput.DraggedParam param)
		{
			base.onHolding(param);

			this.component_?.onHolding(param);
		}

		/// <summary>
		/// タップを離したイベント
		/// </summary>
		protected override void onHoldingEnd()
		{
			base.onHoldingEnd();

			this.component_?.onHoldingEnd();
		}
	}
}
