/*
 * Scroll list of prize entries that keeps at most one selected entry and orders entries as they
 * are pushed. The base-typed setup and push overloads throw, so only the ElemInfo overloads can be
 * used.
 */
using System;
using UnityEngine;

namespace Pages
{
	namespace Frame
	{
		namespace GachaTop.SubPages.GachaView.CategoryRoot.CostumeHolder
		{
			//==============================
			// scroll holder本体
			//==============================
			[AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/CategoryRoot/CostumeHolder")]
			public class ScrollHolder : Common.CatalogHolder.ScrollHolder_Old
			{
				#region メンバー

				public ElemInfo SelInfo { get; private set; }

				#endregion

				public void setup(TexClusterForImage.ManagerRoot texMngr, Action<ElemInfo, bool> onTapped)
				{
					base.setup(texMngr, (Common.CatalogHolder.ElemInfo e) =>
					{
						if (!e.IsValidIcon)
						{ return; }

						// The change flag is taken before the old entry is deselected; taps on
						// invalid icons are ignored.
						bool isSelChanged = SelInfo != e;

						if (SelInfo != null)
						{ SelInfo.isSelected = false; }
						SelInfo = (ElemInfo)e;
						e.isSelected = true;
						onTapped(SelInfo, isSelChanged);
					});
				}

				public new void setup(TexClusterForImage.ManagerRoot texMngr, Action<Common.CatalogHolder.ElemInfo> onTapped)
				{
					throw new System.SystemException();
				}

				public void push(ElemInfo info)
				{
					// Inserts ahead of the first element that ranks lower: unowned before owned,
					// and lower sortPriority first within each group. E.g. unowned priority 3
					// pushed into [unowned 1, owned 5] lands before owned 5; with no match it
					// appends.
					for(var elem = elemDatasFirst_; elem != null; elem = elem.NextElem)
					{
						if(!info.isAlreadyGot && info.sortPriority < elem.Info.sortPriority)
						{ pushAfterCore(elem.PrevElem, info); return; }

						if(!info.isAlreadyGot && ((ElemInfo)elem.Info).isAlreadyGot)
						{ pushAfterCore(elem.PrevElem, info); return; }

						if(((ElemInfo)elem.Info).isAlreadyGot && info.sortPriority < elem.Info.sortPriority)
						{ pushAfterCore(elem.PrevElem, info); return; }
					}
					pushAfterCore(elemDatasLast_, info);
				}

				public override void push(Common.CatalogHolder.ElemInfo info) { throw new System.SystemException(); }

				public override void remove(Common.CatalogHolder.ElemInfo info)
				{
					// Removing or clearing the selected entry drops the selection.
					if(info == SelInfo)
					{ SelInfo = null; }
					base.remove(info);
				}

				public override void removeAll() { SelInfo = null; base.removeAll(); }

				/// <summary> 何も選択されていない場合に、一つアクティブなオブジェを選択する </summary>
				public void autoSelectOne()
				{
					if (SelInfo != null)
					{ return; }
					// Picks the first entry with a valid icon.
					for (var elem = elemDatasFirst_; elem != null; elem = elem.NextElem)
					{
						if (!elem.Info.IsValidIcon)
						{ continue; }
						elem.Info.isSelected = true;
						SelInfo = (ElemInfo)elem.Info;
						break;
					}
				}
			}
		}
	}  // Frame
}  // Pages
