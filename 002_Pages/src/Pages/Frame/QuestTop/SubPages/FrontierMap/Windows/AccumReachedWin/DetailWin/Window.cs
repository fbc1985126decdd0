/*
 * Opens the detail window that fits a catalog entry. create looks up the ID in the catalog table
 * and switches on the entry's category. Item-like categories go to the item detail window,
 * materials go to the material detail window, and weapons and equipment go to the armament detail
 * body, which takes no texture manager. Character IDs only raise a warning and open nothing, and
 * any other category stops with an error that names it.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

using WebApi.Decoder.Api.Frontier;
using Pages.Frame.PartyTop;
using Common.DetailWin.Armament;
using Common.ItemWin;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.AccumReachedWin.DetailWin
{
	public sealed class Window
	{
		public Window()
		{

		}

		public static void create(RectTransform parentRT, TexClusterForImage.ManagerRoot texManager, uint uid)
		{
			// Only the entry's category picks the window; the ID itself is passed on unchanged to
			// whichever window opens.
			var catTable = CatalogTableAccessor.Instance.get(uid);

			switch (catTable.category) {
			case CatalogTableAccessor.Category.Character:
				Diagnostics.Error.warn("キャラのIDが渡されたらダメ");
				break;
			case CatalogTableAccessor.Category.Resource:
			case CatalogTableAccessor.Category.ExResource:
			case CatalogTableAccessor.Category.UpgItem:
			case CatalogTableAccessor.Category.Costume:
			case CatalogTableAccessor.Category.Accessory:
			case CatalogTableAccessor.Category.Memoca:
			case CatalogTableAccessor.Category.Present:
			case CatalogTableAccessor.Category.ExpPresent:
			case CatalogTableAccessor.Category.RecycleOpt:
			case CatalogTableAccessor.Category.Cube:
			case CatalogTableAccessor.Category.Title:
			case CatalogTableAccessor.Category.Consume:
			case CatalogTableAccessor.Category.Event:
			case CatalogTableAccessor.Category.ExpTicket:
			case CatalogTableAccessor.Category.Ticket:
				ItemDetailWindow.create(parentRT, texManager, uid);
				break;
			case CatalogTableAccessor.Category.Material:
				MaterialDetailWindow.create(parentRT, texManager, uid);
				break;
			case CatalogTableAccessor.Category.WeaponS:
			case CatalogTableAccessor.Category.WeaponL:
				global::Common.DetailWin.Armament.Body.create(parentRT, uid);
				break;
			case CatalogTableAccessor.Category.EquipA:
			case CatalogTableAccessor.Category.EquipL:
				global::Common.DetailWin.Armament.Body.create(parentRT, uid);
				break;
			default:
				Diagnostics.Error.stop("invalid category:" + catTable.category);
				break;
			}
		}
	}
}
