/*
 * Catalog holder that configures itself from serialized fields and switches between a simple look
 * and a detail look based on how many lines are shown. setup fixes a vertical, top-pivoted layout.
 * Each Update picks the mode from LineCount, rebuilds the movable range and shown elements when
 * the mode changes, and passes the mode to every visible element. Elements are inserted in
 * ascending sortPriority through push, and a completed hold opens a detail window chosen by
 * catalog category, then clears the element's new mark.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UserData;
using Sub.UI;
using UI;
using Sub.UI.FastScrollHolder;
using Common.ItemWin;
using Common.PageLayout.BaseHolders;
using InputSystem;


namespace Common.CatalogHolder
{

	/// <summary>
	/// カタログ用Holder
	/// </summary>
	[AddComponentMenu("Common/CatalogHolder/ScrollHolder_Old")]
	[Obsolete]
	public class ScrollHolder_Old : OrderAllocScrollHolder<ElemInfo>
	{
	// ================================================================================ //
	// nested types

		public enum ShowMode
		{
			Simple	,
			Detail	,
			Normal	,
		}

	// ================================================================================ //
	// field

		// シンプルモードの時のElementサイズ
		const float SPL_MODE_ELEM_W	= 132f;
		// 詳細モードの時のElementサイズ
		const float DTL_MODE_ELEM_W	= 68f;

		/// <summary>
		/// Read through ShowNewMark, which decides whether the new mark is cleared after a detail
		/// window opens.
		/// </summary>
		[SerializeField]	bool				showNewMark_				= true;

		/// <summary>
		/// デフォルトのスケール
		/// </summary>
		[SerializeField]	float				defaultScale_				= 1f	;
		/// <summary>
		/// デフォルトの表示行数
		/// </summary>
		[SerializeField]	int					defaultLC_					=  5	;
		/// <summary>
		/// 最大の行数
		/// </summary>
		[SerializeField]	int					maxLC_						=  7	;
		/// <summary>
		/// 詳細モードに切り替わる時の行数
		/// </summary>
		[SerializeField]	int					detailModeMaxLC_			=  2	;

		/// <summary>
		/// Prefab handed to setupCore; visible elements are cast to Elem for refreshParam and
		/// refreshShowMode.
		/// </summary>
		[SerializeField]	Elem				elementPrefab_				;
		[SerializeField]	ElemAttachment		elemAtc_					;

		[SerializeField]	bool				fadeEdge_					;
		
		[SerializeField]	protected ScrollbarBase scrollbar_				;
		[SerializeField]	bool			isToggleVisScrollbarHandleOnly_	= true;


		// ----------------------------------------------- //

		[SerializeField]	string				saveName_		;

		// ================================================================================ //
		// property

		public ShowMode CurShowMode { get; private set; }

		// ----------------------------------------------- //

		public bool ShowNewMark				{ get { return showNewMark_				; } }

		public bool FadeEdge				{ get { return fadeEdge_				; } }
		public ElemAttachment ElemAttachment{ get { return elemAtc_					; } }
		
		public override ScrollbarBase Scrollbar { get { return scrollbar_; } } 
		public override bool IsToggleVisScrollbarHandleOnly { get { return isToggleVisScrollbarHandleOnly_; } }

		// ================================================================================ //
		// method

		/// <summary>
		/// 更新
		/// </summary>
		public void refreshParam()
		{
			for (InnerElemData currentElem=currentShowElem_ ; currentElem!=null ; currentElem=currentElem.NextElem)
			{
				// 表示域以外になったら打ち切り
				if (!currentElem.IsVisible)
					break;
				
				((Elem)currentElem.GameObject).refreshParam();
			}

		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void setup(TexClusterForImage.ManagerRoot texMngr , Action<ElemInfo>	onTapped)
		{
			// Starts in Simple, so DefaultElementWidth returns 132 until Update re-evaluates the
			// line count.
			CurShowMode = ShowMode.Simple;

			// detailModeMaxLC_ is passed as the minimum line count, and neither a pointer checker
			// nor a chained holder is given.
			setupCore
			(
				texMngr		,
				elementPrefab_		,
				ScrollDirectionType.Vertical,
				
				PivotType.Top,
				BlanckElementAlignType.BottomXBottomY	,

				defaultScale_		,
				0f					,
				defaultLC_			,
				maxLC_				,
				detailModeMaxLC_	,
				
				IsEnableToPush ?	HoldingModeType.DragAndOrder	:	HoldingModeType.Drag,	

				SlidableDirectionType.BothUpDown,


				null	,
				null	,

				onTapped,

				null	,
				null
			);
		}

		/// <summary>
		/// Elementを追加する
		/// </summary>
		public virtual void push(ElemInfo info)
		{
			// Keeps ascending sortPriority. The info goes just before the first element with a
			// higher priority, after any equal ones. With 1,3,5 and a new 4, it lands before 5,
			// giving 1,3,4,5.
			for (InnerElemData elemData=elemDatasFirst_ ; elemData!=null ; elemData=elemData.NextElem)
			{
				// 挿入位置を探すのは、キャラの所持数だけなので、キーは決めうちでOK.

				if (info.sortPriority < elemData.Info.sortPriority)
				{
					pushAfterCore(elemData.PrevElem, info);
					return;
				}
			}

			base.pushBack(info);
		}

		/// <summary>
		/// Elementを追加する
		/// </summary>
		public override void pushFront(ElemInfo info)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Elementを追加する
		/// </summary>
		public override void pushBack(ElemInfo info)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Elementを追加する
		/// </summary>
		public void push(ElemInfo info, bool asc, Func<ElemInfo, ElemInfo, bool, int> sort)

		{
			// A null sort skips the search and appends; otherwise the info goes before the first
			// element for which sort returns a positive value.
			if (sort!=null)
			{
				// 挿入位置を探す
				for (InnerElemData elemData=elemDatasFirst_ ; elemData!=null ; elemData=elemData.NextElem)
				{
					int comp = sort(info, elemData.Info, asc);
					if (0 < comp)
					{
						pushAfterCore(elemData.PrevElem, info);
						return;
					}
				}
			}

			base.pushBack(info);
		}
	// ================================================================================ //
	// protected

		protected override string SaveName { get { return saveName_; } } 

		protected virtual bool IsEnableToPush { get { return true; } }

		/// <summary>
		/// Elementのサイズを取得。
		/// 横スクロールの場合をInteractiveSpriteではheightとしているので逆転してます。
		/// </summary>
		protected override float DefaultElementWidth
		{
			// 132 in Simple mode and 68 otherwise; getElemWidth returns the same value for every
			// info, so all elements share one width.
			get { return (CurShowMode==ShowMode.Simple) ? SPL_MODE_ELEM_W : DTL_MODE_ELEM_W; }
		}

		/// <summary>
		/// InteractiveSpriteと互換性を持たせるため豪快に逆転させます。
		/// </summary>
		protected override float getElemWidth(ElemInfo info)
		{
			return (CurShowMode==ShowMode.Simple) ? SPL_MODE_ELEM_W : DTL_MODE_ELEM_W;
		}
	
		/// <summary>
		/// 毎フレーム呼ばれる.
		/// </summary>
		protected override void Update()
		{
			base.Update();

			// With detailModeMaxLC_ at 2, a LineCount below 3 selects Detail and 3 or more selects
			// Simple.
			var showMode = (LineCount < detailModeMaxLC_+1) ? ShowMode.Detail : ShowMode.Simple;
			if (CurShowMode != showMode)
			{
				CurShowMode = showMode;
				// The element width depends on the mode, so the movable range and the shown
				// elements are rebuilt before the elements learn the new mode.
				recalcRangeMovableRange(true);
				refreshShowElem();
			}

			// Runs every frame over the visible elements and stops at the first hidden one.
			for (InnerElemData currentElem=currentShowElem_ ; currentElem!=null ; currentElem=currentElem.NextElem)
			{
				// 表示域以外になったら打ち切り
				if (!currentElem.IsVisible)
					break;
				
				((Elem)currentElem.GameObject).refreshShowMode(false, CurShowMode);
			}
		}

		/// <summary>
		/// 押下された.
		/// </summary>
		protected override void onHolding(InputSystem.FingerInput.DraggedParam param, InnerElemData elemData)
		{
			// Only the first completed hold over an element halts scrolling and opens a detail
			// window; anything else goes to the base handler.
			if (elemData!=null && param.isCompHoldFirst)
			{
				haltControl();
				showElemDetailWin(elemData);
			}
			else
			{
				base.onHolding(param, elemData);
			}
		}

	/// <summary>
	/// 詳細ウィンドウを表示。
	/// </summary>
	protected void showElemDetailWin(InnerElemData elemData)
	{
		ElemInfo info = elemData.Info;
		// The new mark is cleared only after a window actually opens. setOld returning true means
		// the mark changed, so the element redraws.
		if (!openElemDetailWin(texMngr_, info))
			return;

		if (ShowNewMark && UserStatus.Instance.newMarkData.setOld(info.CatId))
		{
			var elem = (Elem)elemData.GameObject;
			elem?.refreshParam();
		}
	}

	// The detail window by category; false where none opens. ScrollHoldersRoot.showElemDetailWin shares it.
	internal static bool openElemDetailWin(TexClusterForImage.ManagerRoot texMngr, ElemInfo info)
	{
		// ルートをさかのぼって親をさがす
		var	root = Common.FullscreenWindow.RootFrame.AllRoots.FirstOrDefault();
		// The window parent is the parent transform of the first RootFrame, or
		// FramePageController.WindowRoot when there is no root or it has no parent.
		var	rt = (RectTransform)root?.rectTransform?.parent;
		
		var window = rt ?? Pages.FramePageController.WindowRoot;
		
		// An id of 0 opens nothing and returns false before the catalog lookup.
		if (info.id==0)
			return false;		

		var line = Singleton<CatalogTableAccessor>.Instance.get(info.id);

		// The catalog line's category chooses the window: item-like categories open by CatId,
		// while materials, costumes and accessories open by id.
		switch (line.category)
		{
		case CatalogTableAccessor.Category.Character:		// キャラクター
			// A character entry without charaData returns false, so showElemDetailWin leaves its
			// new mark set.
			if (info.charaData == null)
				return false;

			Common.DetailWin.Chara.Body.create(window, info.charaData);
			break;
		case CatalogTableAccessor.Category.Resource:		// リソース
		case CatalogTableAccessor.Category.ExResource:		// 経験値付きリソース
		case CatalogTableAccessor.Category.UpgItem:			// 成長素材
		case CatalogTableAccessor.Category.Memoca:			// カケラ
		case CatalogTableAccessor.Category.Present:			// プレゼント
		case CatalogTableAccessor.Category.ExpPresent:		// キャラクター経験値
		case CatalogTableAccessor.Category.RecycleOpt:		// 再来時マメ
		case CatalogTableAccessor.Category.Cube:				// キューブ(b/v)
		case CatalogTableAccessor.Category.Title:				// 称号(b/v)
		case CatalogTableAccessor.Category.Consume:			// 消耗品
		case CatalogTableAccessor.Category.Event:				// イベントで使用するリソース
		case CatalogTableAccessor.Category.ExpTicket:				// 経験値チケット
		case CatalogTableAccessor.Category.Ticket:					// チケット
		case CatalogTableAccessor.Category.FestaPt:					// フェストポイント
			ItemDetailWindow.create(window, texMngr, info.CatId);
			break;
		case CatalogTableAccessor.Category.Material:      // 兵種で使用可能なマテリアル
			MaterialDetailWindow.create(window, texMngr, info.id);
			break;
		case CatalogTableAccessor.Category.Costume:
		case CatalogTableAccessor.Category.Accessory:
			// 装備 : 共通情報
			DetailWin.AcsCos.Body.create(window, texMngr, info.id);
			break;
		case CatalogTableAccessor.Category.WeaponS:        // 兵装(小)
		case CatalogTableAccessor.Category.WeaponL:        // 兵装(大)
			// Weapons and equipment open from their data cast to Arma when it is present,
			// otherwise by id alone.
			if (info.wepData == null)
				Common.DetailWin.Armament.Body.create(window, info.id, null);
			else
				Common.DetailWin.Armament.Body.create(window, (Arma)info.wepData);
			break;
		case CatalogTableAccessor.Category.EquipA:
		case CatalogTableAccessor.Category.EquipL:
			if (info.equipData == null)
				Common.DetailWin.Armament.Body.create(window, info.id, null);
			else
				Common.DetailWin.Armament.Body.create(window, (Arma)info.equipData);
			break;
		default:                          // バグ
			// An unlisted category is reported through Diagnostics.Error.stop.
			Diagnostics.Error.stop("invalid category:" + line.category, null);
			break;
		}
		return true;
	}

	}
}
