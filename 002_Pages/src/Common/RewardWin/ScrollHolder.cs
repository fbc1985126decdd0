/*
 * Vertical scroll list of the mission reward elements. setup must run before push, which appends
 * an ElemInfo at the end. A short tap on an element plays a sound, then halts scrolling and opens
 * a detail window. A completed first hold does the same without the sound. All other input goes to
 * the base holder.
 */
namespace Common.RewardWin
{
	[UnityEngine.AddComponentMenu("Common/RewardWin/ScrollHolder")]
	public class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<ElemInfo>
	{
		[UnityEngine.SerializeField] Elem elementPrefab_ = null;

		//--------------------------------------------------------------------
		public void setup(TexClusterForImage.ManagerRoot texManager)
		{
			setupCore(
				texManager,
				elementPrefab_,
				Sub.UI.FastScrollHolder.HolderBase.ScrollDirectionType.Vertical,
				Sub.UI.FastScrollHolder.HolderBase.PivotType.Top,
				Sub.UI.FastScrollHolder.HolderBase.BlanckElementAlignType.BottomXBottomY,
				1.0f,
				190.0f,
				3, 3.0f, 3.0f,
				Sub.UI.PlaceableScrollHolder.HoldingModeType.Select,
				Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown);
		}

		public void push(ElemInfo info)
		{
			pushBack(info);
		}

		protected override void onTapped(
			InputSystem.FingerInput.TappedParam										param,
			Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData				elemData)
		{
			// Taps on empty space or taps that aren't short fall through to the base behaviour.
			if ((null != elemData) && param.isShortTap)
			{
				Sound.Player.playSE("button_positive");
				openDetailWin(elemData);
			}
			else
			{
				base.onTapped(param, elemData);
			}
		}

		protected override void onHolding(
			InputSystem.FingerInput.DraggedParam									param,
			Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData				elemData)
		{
			// Only the first completed hold opens the window. Later hold events and holds off an
			// element go to the base.
			if ((null != elemData) && param.isCompHoldFirst)
			{
				openDetailWin(elemData);
			}
			else
			{
				base.onHolding(param, elemData);
			}
		}

		protected void showElemDetailWin(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData elemData)
		{
			//ひとつ上のレイヤーにだす為取得
			UnityEngine.RectTransform topRect = null;
			var parent = Pages.FramePageController.WindowRoot;
			while (null != parent)
			{
				topRect = parent;
				parent  = parent.parent as UnityEngine.RectTransform;
			}

			var info = elemData.Info;
			
			var line = CatalogTableAccessor.Instance.get(info.CatId);
			
			switch (line.category)
			{
			case CatalogTableAccessor.Category.WeaponS:
			case CatalogTableAccessor.Category.WeaponL:
			{
				// When the element carries owned weapon or equipment data for its icon, the
				// armament detail is built from that data. Otherwise it is built from the catalog
				// id alone.
				if (null == info.WepData4IconOV)
				{
					DetailWin.Armament.Body.create(topRect, info.CatId);
				}
				else
				{
					DetailWin.Armament.Body.create(topRect, (UserData.Arma)info.WepData4IconOV);
				}
			}
			break;

			case CatalogTableAccessor.Category.EquipA:
			case CatalogTableAccessor.Category.EquipL:
			{
				if (null == info.EquipData4IconOV)
				{
					DetailWin.Armament.Body.create(topRect, info.CatId);
				}
				else
				{
					DetailWin.Armament.Body.create(topRect, (UserData.Arma)info.EquipData4IconOV);
				}
			}
			break;

			default:
				Common.ItemWin.RewardItemDetailWindow.create(topRect, info.CatId, "ITEM_WINDOW_MSG_DETAIL_TITLE", (int)info.Amount);
				break;
			}
		}

		void openDetailWin(Sub.UI.FastScrollHolder.HolderBaseT<ElemInfo>.InnerElemData elemData)
		{
			// Scroll control is halted before the window opens, so the gesture that opened it
			// doesn't keep scrolling the list underneath.
			haltControl();
			showElemDetailWin(elemData);
		}
	}
}
