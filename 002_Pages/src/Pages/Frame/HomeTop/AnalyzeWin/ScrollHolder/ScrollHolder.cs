/*
 * Catalog list for the analysis window that only expects cube items. Holding an element opens a
 * cube info window, and any other category stops with an error.
 */
using Common.CatalogHolder;
using static InputSystem.FingerInput;
using Sub.UI.FastScrollHolder;
using UnityEngine;
using UserData;

namespace Pages.Frame.HomeTop.AnalyzeWin.ScrollHolder
{
    public sealed class ScrollHolder : Common.CatalogHolder.ScrollHolder_Old
    {
        public override bool LinkSel2CatIcon { get { return false; } }

        public ScrollHolder()
            : base()
        { }

        /// <summary>
        /// Adds info through pushAfterCore with a null first argument.
        /// </summary>
        public void push(ElemInfo info)
        {
            this.pushAfterCore(null, info);
        }

        protected override void onHolding(DraggedParam param, Sub.UI.FastScrollHolder.HolderBaseT<Common.CatalogHolder.ElemInfo>.InnerElemData elemData)
        {
            // Only the first completed hold on an element counts; other holds go to the base.
            if (elemData != null && param.isCompHoldFirst)
            {
                this.haltControl();
                RectTransform windowRoot = null;
                // Walks up from FramePageController.WindowRoot to its topmost RectTransform
                // ancestor and uses that as the window parent. If WindowRoot is null, windowRoot
                // stays null.
                for (RectTransform root = FramePageController.WindowRoot; root != null; root = root.parent as RectTransform) { windowRoot = root; }

                var info = elemData.Info;

                var line = CatalogTableAccessor.Instance.get(info.id);
                var category = line.category;
                switch (category)
                {
                    case CatalogTableAccessor.Category.Cube:
                        CubeInfoWindow.create(windowRoot, info.CatId, "ITEM_WINDOW_MSG_DETAIL_TITLE", line.category);
                        break;
                    default:
                        Diagnostics.Error.stop("cube以外は存在しないはず");
                        break;
                }
            }
            else base.onHolding(param, elemData);
        }
    }
}
