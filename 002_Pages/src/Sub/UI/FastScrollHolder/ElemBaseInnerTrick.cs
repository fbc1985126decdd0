/*
 * Abstract base for items shown in a scroll holder, which receive hold, drag, tap and release
 * events plus a free callback and a position rate through protected hooks that each subclass
 * implements. The hooks cannot be called from outside, so the nested holder base is the route by
 * which holder code passes touches to an item. A holder subclass calls the static helpers, and
 * each helper forwards to the matching hook on the given item.
 */
using System;
using UniRx;

namespace Sub.UI.FastScrollHolder
{
    /**
     * @brief スクロールホルダーに表示されるオブジェクトの「タッチ」を取得し、渡します
     * @details 子クラスで実装
     */
    public abstract class ElemBaseInnerTrick : MonoBehaviourEx
    {
        protected abstract void onHoldingBegin();
        protected abstract void onHolding(InputSystem.FingerInput.DraggedParam param);
        protected abstract void onHoldingEnd();
        protected abstract void onTapped(InputSystem.FingerInput.TappedParam param);
        protected abstract void onFreed();

        /// <summary>
        /// These two setters take values from the holder rather than touch input: a callback the
        /// item keeps, and a float rate tied to its position.
        /// </summary>
        protected abstract void setFreeAction(Action action);
        protected abstract void setPotisionVisRate(float positionVisRate);


        /// <summary>
        /// Being nested, this class may call the enclosing type's protected members on any item
        /// instance. Its protected static helpers pass that access on to its subclasses, while code
        /// outside both types still cannot call the hooks.
        /// </summary>
        public class HolderBaseInnerTrick : MonoBehaviourEx
        {
            protected static void callElemHoldingBegin(ElemBaseInnerTrick elem)
            {
                elem.onHoldingBegin();
            }

            protected static void callElemHolding(InputSystem.FingerInput.DraggedParam param, ElemBaseInnerTrick elem)
            {
                elem.onHolding(param);
            }

            protected static void callElemHoldingEnd(ElemBaseInnerTrick elem)
            {
                elem.onHoldingEnd();
            }

            protected static void callElemTapped(InputSystem.FingerInput.TappedParam param, ElemBaseInnerTrick elem)
            {
                elem.onTapped(param);
            }

            protected static void callElemFreed(ElemBaseInnerTrick elem)
            {
                elem.onFreed();
            }

            protected static void callElemSetFreeAction(ElemBaseInnerTrick elem, Action action)
            {
                elem.setFreeAction(action);
            }

            protected static void callElemSetPotisionVisRate(ElemBaseInnerTrick elem, float positionVisRate)
            {
                elem.setPotisionVisRate(positionVisRate);
            }
        }
    }
}
