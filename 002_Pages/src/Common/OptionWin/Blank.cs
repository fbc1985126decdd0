/*
 * Empty scroll element: reset does nothing, and its size is its RectTransform's sizeDelta.
 */
namespace Common.OptionWin
{
    using UnityEngine;

    public class Blank : DetailCompenent
    {
        public override void reset(ScrollHolder.Elem elem, ScrollHolder.ElemInfo elemInfo)
        {

        }
        public override Vector2 elemSize()
        {
            return rectTransform.sizeDelta;
        }
    }
}
