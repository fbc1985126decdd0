/*
 * Keeps one animated row for each combo that the given characters form. checkRefreshComboIds
 * solves the combo list from the non-zero character ids, hides the row of every combo that dropped
 * out, shows a row for every new combo and stores the new list. update then ticks every active
 * row, moves rows that are no longer living back to a pool and passes the combo count to the
 * counter. Rows are pooled in two linked lists: a hidden row stays active until it stops living,
 * and a shown row is taken from the pool before a new one is instantiated.
 */
using System.Collections.Generic;
using System.Linq;
using UI;
using UnityEngine;

namespace Common.Arbeit.Window.SubPages.TaskList.TaskHolder.ComboView
{
    [AddComponentMenu("Common/Arbeit/Window/SubPages/TaskList/TaskHolder/ComboView/Root")]
    public sealed class Root : MonoBehaviourEx
    {
        /// <summary>
        /// Scratch list that update reuses to collect dead nodes, so no new list is built each
        /// frame.
        /// </summary>
        List<LinkedListNode<Elem>> tmpAry_ = new List<LinkedListNode<Elem>>();
        /// <summary>
        /// Rows currently shown or still animating out, in the order they were shown.
        /// </summary>
        LinkedList<Elem> activeList_ = new LinkedList<Elem>();
        /// <summary>
        /// Pool of rows that stopped living; showElem takes from its tail.
        /// </summary>
        LinkedList<Elem> freeList_ = new LinkedList<Elem>();
        [SerializeField]
        Elem elemPrefab_;
        /// <summary>
        /// Starts empty, so the first refresh shows a row for every solved combo.
        /// </summary>
        uint[] comboIds_ = new uint[0];
        [SerializeField]
        Counter comboCount_;

        uint[] lastAssignedCharaIds_;

        //========================================

        public void reset(
            ElemInfo parent,
            uint[] charaIds)
        { 
            // A zero-time update runs only when the set of combos changed.
            var changed = checkRefreshComboIds(charaIds);

            if (changed) {
                update (0f, charaIds);
            }
        }

        public void update(
            float dt,
            uint[] charaIds)
        {
            var changed = checkRefreshComboIds(charaIds);

            tmpAry_.Clear();
            var order = 0;
            // order counts only rows with a non-zero ComboId, so each row gets the number of such
            // rows before it; e.g. rows with ids 4, 0, 9 get orders 0, 1, 1.
            for (var itr = activeList_.First; itr != null; itr = itr.Next)
            {
                itr.Value.update(dt, order);
                if (itr.Value.ComboId != 0) {
                    ++order;
                }
                if (!itr.Value.IsLiving)
                {
                    tmpAry_.Add(itr);
                }
            }
        
            // Dead nodes are moved after the walk because removing a LinkedList node clears its
            // Next, which would end the loop early.
            foreach (var elem in tmpAry_)
            {
                activeList_.Remove(elem);
                freeList_.AddLast(elem);
            }

            comboCount_.update(comboIds_.Length);
        }

        bool checkRefreshComboIds(uint[] charaIds)
        {
            if (lastAssignedCharaIds_ != null &&
                lastAssignedCharaIds_.Length != charaIds.Length)
            {
                var notMatch = false;
                for (var i=0; i<lastAssignedCharaIds_.Length; ++i)
                {
                    if (lastAssignedCharaIds_[i] != charaIds[i])
                    {
                        notMatch = true;
                        break;
                    }
                }
                if (!notMatch)
                {
                    return false;
                }
            }

            var charaTbl = Singleton<Chara_BaseTableAccessor>.Instance;
            var comboTbl = Singleton<Arbeit_ComboTableAccessor>.Instance;
            var newIds = comboTbl.solveMatchComboList (
                charaIds.Where (x => x != 0).Select (x => charaTbl.getActressId (x)).ToArray());

            var updated = false;

            // Each old combo that is absent from newIds has its row hidden; notMatch here becomes
            // true when the id is still present.
            foreach (var old in comboIds_) {
                bool notMatch = false;
                foreach (var x in newIds)
                {
                    if (x != old) continue;

                    notMatch = true;
                    break;
                }

                if (!notMatch) {
                    hideElem (old);
                    updated = true;
                }
            }

            // Each combo in newIds that was absent from the previous list gets a row shown.
            foreach (var x in newIds)
            {
                var found = false;
                foreach (var old in comboIds_)
                {
                    if (old != x) continue;

                    found = true;
                    break;
                }
                if (!found) {
                    showElem(x);
                    updated = true;
                }
            }

            comboIds_ = newIds;

            return updated;
        }

        /// <summary>
        /// Hides the first active row with this combo id; the row stays in activeList_ until update
        /// sees it is no longer living.
        /// </summary>
        void hideElem(uint comboId) {
            foreach (var elem in activeList_) {
                if (elem.ComboId != comboId) continue;

                elem.hide(false);
                return;
            }

            // Reached when no active row carries the id.
            Diagnostics.Error.warn (string.Empty);
        }

        void showElem(uint comboId)
        {
            // When the pool is empty, a new row is instantiated under this transform so there is
            // always a tail node to take.
            if (freeList_.Count == 0)
            {
                freeList_.AddLast(Instantiate(elemPrefab_, this.rectTransform, false));
            }
            var itr = freeList_.Last;
            freeList_.Remove(itr);
            activeList_.AddLast(itr);
            itr.Value.show(comboId);
            // Making it the last sibling draws the newly shown row above the others.
            itr.Value.rectTransform.SetAsLastSibling();
        }
    }
}
