/*
 * Tallies battle drops for display. addItem resolves the catalogue id, records an Info entry and
 * bumps the counter shown by items_[type]. Type 0 goes to noneMaskList_: Cube entries with the
 * same id are merged and counted by amount, while other categories get a fresh entry each time and
 * are not counted. Any other type adds a new Info to tresureList_ and counts one per drop,
 * whatever the amount. reset clears both lists and the on-screen counters; onRemove clears only
 * the lists.
 */
using System;
using System.Collections.Generic;
using UI;
using UnityEngine;

namespace BattleUI
{
    public class UIDropItems : MonoBehaviourEx
    {
        public class Info
        {
            public readonly uint catId;
            public readonly CatalogTableAccessor.Category category = CatalogTableAccessor.Category.Resource;
            public readonly int tresureType;
            public readonly bool isMask = true;
            public int amount;
            public Info(uint catId, int type, int amount)
            {
                this.catId = catId;
                tresureType = type;
                // Only type 0 is unmasked.
                isMask = type == 0 ? false : true;
                CatalogTableAccessor.Line info = Singleton<CatalogTableAccessor>.Instance.get(catId);
                // Taken from the catalogue line for catId, replacing the Resource default.
                this.category = info.category;
                this.amount = amount;
            }
        }

        [Serializable]
        private class Item
        {
            public GameObject obj;
            public Animator anim;
            public UITextEx text;
            [HideInInspector] public int count;

            public void add(int count)
            {
                obj.SetActive(true);
                this.count += count;
                // The count accumulates until clear, which hides the object and shows 0.
                text.text = this.count.ToString();
            }

            public void clear()
            {
                obj.SetActive(false);
                count = 0;
                text.text = count.ToString();
            }
        }
        [SerializeField]
        private Item[] items_;

        private List<Info> noneMaskList_ = new List<Info>();

        private List<Info> tresureList_ = new List<Info>();

        public List<Info> TresureList { get { return tresureList_; } }

        public List<Info> CubeList
        {
            get
            {
                // FindAll builds a new list on every access, so edits to it do not affect the
                // stored entries.
                return noneMaskList_.FindAll(i => i.category == CatalogTableAccessor.Category.Cube);
            }
        }

        public List<Info> NoneMaskList
        {
            get
            {
                return noneMaskList_.FindAll(i => i.category != CatalogTableAccessor.Category.Cube);
            }
        }

        public Info addItem(TreasureType type, string catalogId, int amount)
        {
            return addItem((int)type, catalogId, amount);
        }

        public Info addItem(int type, string catalogId, int amount)
        {
            // A type with no matching counter is rejected with null, and nothing is recorded.
            if (items_.Length <= type)
            {
                return null;
            }

            var catId = StrId.cnv(catalogId);

            var item = items_[type];
            Info dropItem = null;

            if (0 == type)
            {
                dropItem = noneMaskList_.Find(t => t.catId == catId);
                // Example: two drops of the same cube id with amounts 3 and 2 give one entry of 5
                // and a counter of 5. Two drops of the same non-cube id give two entries and no
                // count.
                if (dropItem != null && dropItem.category == CatalogTableAccessor.Category.Cube)
                {
                    dropItem.amount += amount;
                }
                else
                {
                    dropItem = new Info(catId, type, amount);
                    noneMaskList_.Add(dropItem);
                }

                if (dropItem.category == CatalogTableAccessor.Category.Cube)
                {
                    //Resourceアイテムの場合はカウントしない
                    item.add(amount);
                }
            }
            else
            {
                dropItem = new Info(catId, type, amount);
                tresureList_.Add(dropItem);
                // Counted as one per drop, so a treasure with amount 5 still adds 1.
                item.add(1);
            }
            return dropItem;
        }

        public void onRemove()
        {
            noneMaskList_.Clear();
            tresureList_.Clear();
        }

        //========================================
        public void reset()
        {
            // Unlike onRemove, reset also clears each counter object.
            if (tresureList_ != null)
            {
                tresureList_.Clear();
            }

            if (noneMaskList_ != null)
            {
                noneMaskList_.Clear();
            }
            foreach (Item item in items_)
            {
                item.clear();
            }
        }
    }
}
