/*
 * Builds a vertical list of mission achievements. ScrollHolder.setup configures the list with one
 * column, selection holding mode and the tap callback, and must run before items are pushed. Each
 * ElemInfo pushed becomes an Elem instance from the prefab, whose reset stores the info through
 * the base class and then redraws it. Elem shows the description, a progress bar and count, the
 * reward amount and markers chosen by reward status.
 */
using UnityEngine;
using System;

using Common.PageLayout.BaseHolders;
using Common.CatalogIcon;
using UI;
using Sub.UI.FastScrollHolder;
using Sub.UI.PlaceableScrollHolder;

namespace Common.MissionWin.AchvHolder
{
	[AddComponentMenu("Common/MissionWin/AchvHolder/Elem")]
	public sealed class Elem : Common.PageLayout.BaseHolders.Elem<ElemInfo>
	{
		[SerializeField] UITextEx descLbl_ = null;
		[SerializeField] GameObject achieveBgDone_ = null;
		[SerializeField] UITextEx progressLbl_ = null;
		[SerializeField] UIImageEx progressBase_ = null;
		[SerializeField] UIImageEx progressBar_ = null;
		[SerializeField] Common.CatalogIcon.AutoHandler icon_ = null;
		[SerializeField] GameObject new_ = null;
		[SerializeField] GameObject clear_ = null;
		[SerializeField] UITextEx amount_ = null;
		[SerializeField] UITextEx remain_ = null;


		// 親から呼ばれる立ち上げ関数
		public override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo)
		{
			base.reset(parent, elemInfo);
			refresh();
		}
		private void refresh()
		{
			descLbl_.text = elemInfo_.desc;
			MessageTableAccessor ma = MessageTableAccessor.InstanceOrNull;
			// The bar fills in proportion to progress over goal, so progress 3 with goal 4 gives
			// 0.75.
			progressBar_.fillAmount = (1.0f * elemInfo_.progressValue) / (elemInfo_.goal);
			// The message table template receives the progress value and the goal as its two
			// format arguments.
			progressLbl_.text = string.Format(ma.getMessage("MSN_MSG_PROGRESS"), elemInfo_.progressValue, elemInfo_.goal);
			amount_.text = elemInfo_.amount.ToString();
			remain_.gameObject.SetActive(false);
			// In this status the progress bar is shown while the done background and clear mark
			// are hidden. A status matching none of the three branches leaves these objects as
			// they were.
			if(elemInfo_.RewardStatus == MissionTab.MissionRewardStatus.Re_ward)
			{
				achieveBgDone_.SetActive(false);
				icon_.gameObject.SetActive(true);
				progressBase_.gameObject.SetActive(true);
				clear_.SetActive(false);
			}
			// 報酬前で達成済み
			else if(elemInfo_.RewardStatus == MissionTab.MissionRewardStatus.Achive)
			{
				achieveBgDone_.SetActive(true);
				icon_.gameObject.SetActive(true);
				progressBase_.gameObject.SetActive(true);
				clear_.SetActive(true);
			}
			// 報酬受け取り後
			else if(elemInfo_.RewardStatus == MissionTab.MissionRewardStatus.Recieved)
			{
				achieveBgDone_.SetActive(false);
				icon_.gameObject.SetActive(true);
				progressBase_.gameObject.SetActive(false);
				clear_.SetActive(true);
			}
			// This reads clear_ after the status branches have set it, so the new badge never
			// shows on a cleared entry.
			new_.SetActive(elemInfo_.isNew && !clear_.activeSelf);
		}
	}
	

	[AddComponentMenu("Common/MissionWin/AchvHolder/ScrollHolder")]
	public class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
	{
		[SerializeField] Elem elementPrefab_ = null;
		[SerializeField] RectTransform root_ = null;
		[SerializeField] UITextEx nothing_ = null;


		public RectTransform RootRectTransform
		{
			get
			{
				return root_;
			}
		}
		
		public void setup(
			TexClusterForImage.ManagerRoot texManager,
			Action<ElemInfo> onTapped,
			bool isDone = false)
		{
			// This setup allows at most 999 elements in a single column, with 1.0 spacing between
			// rows.
			setupCore(
				texManager, // 統合テクスチャ管理
				elementPrefab_, // プレハブからのインスタンス
				ScrollDirectionType.Vertical, // Vertical<Horizontal
				PivotType.Top, // Top<Bottom,(Left>Right)
				BlanckElementAlignType.BottomXBottomY, // BottomY<TopYもあるみたいだ
				1.0f, // Y方向の要素間隔、これはPaddingというらしい
				-1.0f, // X方向の要素間隔
				1, // Verticalの場合はColumns、Horizontalの場合はRowsが利用される
				0.0f, // リストの端部マージンのイメージ
				999, // 読み込んでよいElementNumの最大値
				HoldingModeType.Select,
				SlidableDirectionType.BothUpDown,
				null,
				null,
				onTapped,
				null, // アニメーション終了時用（Y方向に関する実装）
				null); // アニメーション終了時用（X方向に関する実装）
		}

		public override void pushBack(ElemInfo info)
		{
			base.pushBack(info);
		}

		public override void pushFront(ElemInfo elemInfo)
		{
			base.pushFront(elemInfo);
		}

		/// <summary>
		/// The caller passes true to show the empty-list label and false to hide it.
		/// </summary>
		public void setNothingView(bool f)
		{
			nothing_.gameObject.SetActive(f);
		}
	}
}
