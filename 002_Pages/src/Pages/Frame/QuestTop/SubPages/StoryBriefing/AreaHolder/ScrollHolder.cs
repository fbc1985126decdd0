/*
 * Shows a scrolling list of area elements. Its prefab, direction, pivot, blank alignment and
 * scrollbar come from serialized fields through the base holder's overrides. setup should run
 * before elements are first created, because elementFirstInitializerBody passes each new Elem the
 * stored texture manager. Both onSelected and firstSelect walk the linked element data from
 * elemDatasFirst_ and clear every info and bound element to -2. They then mark one element and
 * pass a weak attribute to the callback given to setup.
 */
using System;
using UnityEngine;
using Sub.UI.FastScrollHolder;

namespace Pages
{
	namespace Frame
	{
		namespace QuestTop
		{
			namespace SubPages.StoryBriefing.AreaHolder
			{
				public sealed class ScrollHolder : HolderBaseT<ElemInfo>
				{
					[SerializeField] private Elem elementPrefab_ = default;
					[SerializeField] private ScrollDirectionType scrollDirection_ = default;
					[SerializeField] private BlanckElementAlignType blankElementAlign_ = default;
					[SerializeField] private ScrollbarBase scrollbar_ = default;

					[SerializeField] private PivotType pivot_ = PivotType.Bottom;
					[SerializeField] private bool isToggleVisScrollbarHandleOnly_ = true;

					private TexClusterForImage.ManagerRoot texMngr_ = default;
					private Action<EnemyparameterTableAccessor.WeakAttr> onSelected_ = default;

					public override ScrollDirectionType ScrollDirection => scrollDirection_;
					public override PivotType Pivot => pivot_;
					public override BlanckElementAlignType BlankElementAlign => blankElementAlign_;
					public override ScrollbarBase Scrollbar => scrollbar_;
					public override bool IsToggleVisScrollbarHandleOnly => isToggleVisScrollbarHandleOnly_;
					protected override ElementBase<ElemInfo> ElemObjPrefab => elementPrefab_;

					public void setup(TexClusterForImage.ManagerRoot texMngr, Action<EnemyparameterTableAccessor.WeakAttr> onSelected)
					{
						texMngr_ = texMngr;
						onSelected_ = onSelected;
					}

					/// <summary>
					/// Only the element equal to src receives selIdx, and its info stays cleared at
					/// -2. The callback still receives selWeakAttr as passed, even when src is not
					/// in the list.
					/// </summary>
					public void onSelected(Elem src, int selIdx, EnemyparameterTableAccessor.WeakAttr selWeakAttr)
					{
						for (var data = elemDatasFirst_; data != null; data = data.NextElem)
						{
							var elem = (Elem)data.GameObject;
							// Info is cleared even when no GameObject is bound, so entries without
							// a shown element also lose an old selection.
							data.Info.selected(-2);
							if (elem == null)
							{
								continue;
							}
							elem.select(-2);
							if (elem == src)
							{
								if (src == null)
								{
									continue;
								}
								src.select(selIdx);
							}
						}
						// Without a callback from setup, selection still changes but nothing is
						// reported.
						if (onSelected_ == null)
						{
							return;
						}
						onSelected_(selWeakAttr);
					}

					/// <summary>
					/// Selects the first visible bound entry with area number 0, marking it -1
					/// rather than an index. If there is none, the callback receives the empty weak
					/// attribute from createAsEmpty.
					/// </summary>
					public void firstSelect()
					{
						EnemyparameterTableAccessor.WeakAttr selWeakAttr = EnemyparameterTableAccessor.WeakAttr.createAsEmpty();
						for (var data = elemDatasFirst_; data != null; data = data.NextElem)
						{
							var elem = (Elem)data.GameObject;
							data.Info.selected(-2);
							if (elem == null)
							{
								continue;
							}
							elem.select(-2);
						}
						
						// This pass runs only after everything is cleared, and the break leaves at
						// most one entry selected.
						for (var data = elemDatasFirst_; data != null; data = data.NextElem)
						{
							//表示されていない場合は選択しない 
							if (!data.IsVisible)
							{
								continue;
							}
							//エリア番号０番目は、Allなので選択対象 
							var elem = (Elem)data.GameObject;
							if (elem == null)
							{
								continue;
							}
							if (elem.Info.areaNo == 0)
							{
								elem.select(-1);
								// The area number is read from the element's Info, but the weak
								// attribute comes from the entry's own info.
								selWeakAttr = data.Info.mapWeakAttr;
								break;
							}
						}
						
						if (onSelected_ == null)
						{
							return;
						}
						onSelected_(selWeakAttr);
					}

					/// <summary>
					/// Runs once for each created element object. texMngr_ is still null if setup
					/// has not been called yet.
					/// </summary>
					protected override void elementFirstInitializerBody(ElementBase<ElemInfo> elem)
					{
						base.elementFirstInitializerBody(elem);
						((Elem)elem).firstInitialize(texMngr_);
					}
				}
			}
		}
	}
}
