/*
 * Loose quadtree for broad-phase 2D box queries. LooseQuadTree.setup pre-builds a grid of QCell
 * nodes in one array ordered by depth, and each insert walks down from cell 0. An item settles in
 * the deepest cell whose tight rect holds its center and whose loose rect, twice the cell size,
 * holds the whole item. Each cell keeps its items in a doubly linked list behind a sentinel QItem,
 * plus one bit per child marking non-empty subtrees, which query uses to skip empty branches. An
 * item records its cell, so removal goes straight there without a search.
 */
namespace Sandbox
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Axis-aligned rectangle stored as corners (sx, sy) to (ex, ey) with derived size and center;
    /// only init keeps the derived fields in step with the corners.
    /// </summary>
    public class QRect
    {
        public float sx;
        public float sy;
        public float ex;
        public float ey;
        public float w;
        public float h;
        public float x;
        public float y;

        public QRect()
        {
        }

        public void init(float sx, float sy, float ex, float ey)
        {
            this.sx = sx;
            this.sy = sy;
            this.ex = ex;
            this.ey = ey;
            // For example init(0, 0, 1, 1) gives w = h = 1 and center (0.5, 0.5).
            w = ex - sx;
            h = ey - sy;
            x = sx + w * 0.5f;
            y = sy + h * 0.5f;
        }

        /// <summary>
        /// Edges are inclusive, so a rect contains itself.
        /// </summary>
        public bool contains(QRect rect)
        {
            return sx <= rect.sx && ex >= rect.ex && sy <= rect.sy && ey >= rect.ey;
        }

        public bool collides(QRect rect)
        {
            // Strict comparisons: rects that only touch do not collide, e.g. (0, 0, 1, 1) and (1,
            // 0, 2, 1) fail on 1 < 1.
            return sx < rect.ex && sy < rect.ey && rect.sx < ex && rect.sy < ey;
        }

        public bool contains(float x, float y)
        {
            return (sx <= x && ex >= x && sy <= y && ey >= y);
        }
    }

    /// <summary>
    /// Node of a cell's doubly linked item list; the same object carries the stored item and its
    /// bounding rect.
    /// </summary>
    public class QItem<T> where T : class
    {
        /// <summary>
        /// Owning cell, or null while the item is not in a tree; set by QCell.insert and cleared by
        /// QCell.remove.
        /// </summary>
        private QCell<T> cell_;
        public QItem<T> next_;
        private QItem<T> prev_;
        public T item_; //<! object
        private QRect rect_; //<! bounding rect

        public QItem(T item)
        {
            item_ = item;
            rect_ = new QRect();
        }

        public QItem(T item, float sx, float sy, float ex, float ey)
        {
            item_ = item;
            rect_ = new QRect();
            rect_.init(sx, sy, ex, ey);
        }

        public QRect getRect()
        {
            return rect_;
        }

        public QItem<T> getNext()
        {
            return next_;
        }

        public T getItem()
        {
            return item_;
        }

        public void setCell(QCell<T> cell)
        {
            cell_ = cell;
        }

        public QCell<T> getCell()
        {
            return cell_;
        }

        /// <summary>
        /// Appends item after the last node of the chain starting at this; getLast returns null for
        /// a lone node, so this becomes the tail. The item's own next_ is not touched, so any nodes
        /// already after it stay attached behind it.
        /// </summary>
        public void link(QItem<T> item)
        {
            var last = getLast();
            if (last == null)
            {
                last = this;
            }
            last.next_ = item;
            if (item != null)
            {
                item.prev_ = last;
            }
        }

        /// <summary>
        /// Detaches this node by joining its neighbours, returns its former next and clears both
        /// links so it can be linked again.
        /// </summary>
        public QItem<T> unlink()
        {
            if (prev_ != null)
            {
                prev_.next_ = next_;
            }
            if (next_ != null)
            {
                next_.prev_ = prev_;
            }
            QItem<T> next = next_;
            next_ = prev_ = null;
            return next;
        }

        /// <summary>
        /// Walks the whole chain, so each link costs time in proportion to the list length.
        /// </summary>
        public QItem<T> getLast()
        {
            if (next_ == null)
            {
                return null;
            }
            var item = next_;
            while (item.next_ != null)
            {
                item = item.next_;
            }
            return item;
        }
    }

    /// <summary>
    /// One tree node with a tight rect, a loose rect and its own item list; children are wired once
    /// by LooseQuadTree.setup.
    /// </summary>
    public class QCell<T> where T : class
    {
        private QCell<T>[] children_;

        private QCell<T> parent_;
        private int childIndex_;
        /// <summary>
        /// Bit i is set while child i's subtree holds an item; hasChild_ is true when any bit is
        /// set or this cell's own list is non-empty.
        /// </summary>
        private int hasChildFlag_;
        private bool hasChild_;
        private uint index_;
        private QRect rect_;
        private QRect looseRect_;

        /// <summary>
        /// Sentinel with a null item; the cell's real items start at head_.next_.
        /// </summary>
        private QItem<T> head_;

        public QCell(uint index, float left, float top, float right, float bottom)
        {
            children_ = new QCell<T>[4];
            rect_ = new QRect();
            rect_.init(left, top, right, bottom);
            // Margins of half the size on each side double the cell: (0, 0, 100, 100) gets the
            // loose rect (-50, -50, 150, 150).
            const float looseRatio = 0.5f;
            var marginX = rect_.w * looseRatio;
            var marginY = rect_.h * looseRatio;
            looseRect_ = new QRect();
            looseRect_.init(left - marginX, top - marginY, right + marginX, bottom + marginY);
            head_ = new QItem<T>(null);
            head_.setCell(this);
        }

        /// <summary>
        /// Sets or clears the bit for one child, recomputes hasChild_, and passes the change up
        /// only when hasChild_ actually flips, so the climb stops at the first ancestor whose state
        /// stays the same.
        /// </summary>
        public void setChildFlag(int childIndex, bool b)
        {
            if (b)
            {
                hasChildFlag_ |= (1 << childIndex);
            }
            else
            {
                hasChildFlag_ &= ~(1 << childIndex);
            }
            var hadChild = hasChild_;
            hasChild_ = hasChildFlag_ != 0 || (null != head_.getNext());

            if (hadChild != hasChild_ && parent_ != null)
            {
                parent_.setChildFlag(childIndex_, hasChild_);
            }
        }

        public bool hasChild()
        {
            return hasChild_;
        }

        public QRect getRect()
        {
            return rect_;
        }

        public QRect getLooseRect()
        {
            return looseRect_;
        }

        public bool contains(QRect r)
        {
            return rect_.contains(r);
        }

        public bool contains(float x, float y)
        {
            return rect_.contains(x, y);
        }

        public bool collides(QRect r)
        {
            return rect_.collides(r);
        }

        public bool looseContains(QRect r)
        {
            return looseRect_.contains(r);
        }

        public bool looseCollides(QRect r)
        {
            return looseRect_.collides(r);
        }

        public void setChild(int childIndex, QCell<T> cell)
        {
            children_[childIndex] = cell;
            // The child learns its parent and slot here; setChildFlag relies on both to report
            // upward.
            cell.setParent(this, childIndex);
        }

        public QCell<T>[] getChildren()
        {
            return children_;
        }

        void setParent(QCell<T> parent, int childIndex)
        {
            parent_ = parent;
            childIndex_ = childIndex;
        }

        /// <summary>
        /// Returns false without changing anything when the item's center is outside the tight rect
        /// or the item pokes out of the loose rect; otherwise the item ends up in this cell or
        /// below it.
        /// </summary>
        public bool insert(QItem<T> item)
        {
            var r = item.getRect();
            // Inclusive test: a center on an edge shared by two siblings passes for both, and the
            // lower child index wins in the parent's loop.
            if (!contains(r.x, r.y))
            {
                return false;
            }
            if (!looseContains(r))
            {
                return false;
            }

            // Before descending, an empty cell flags itself in its parent, so the path from the
            // root stays flagged wherever the item lands.
            if (!hasChild())
            {
                if (parent_ != null)
                {
                    parent_.setChildFlag(childIndex_, true);
                }
            }

            // Children are tried in order 0 to 3 and the first that accepts keeps the item; null
            // slots are the deepest level.
            for (int i = 0; i < 4; ++i)
            {
                if (children_[i] == null)
                {
                    continue;
                }
                if (children_[i].insert(item))
                {
                    return true;
                }
            }

            // No child took the item, so it is stored here; the parent was already flagged above,
            // so hasChild_ is set directly.
            head_.link(item);
            item.setCell(this);
            hasChild_ = true;

            return true;
        }

        /// <summary>
        /// Succeeds only on the item's own cell, returning false otherwise; when the cell empties
        /// it clears its bit in the parent, which may clear further ancestors.
        /// </summary>
        public bool remove(QItem<T> item)
        {
            if (this != item.getCell())
            {
                return false;
            }
            item.setCell(null);
            item.unlink();
            hasChild_ = hasChildFlag_ != 0 || (null != head_.getNext());
            if (!hasChild_)
            {
                if (parent_ != null)
                {
                    parent_.setChildFlag(childIndex_, false);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the number of callback calls. Every item stored in a visited cell is passed to
        /// the callback without testing its rect against the query rect, so the callback receives
        /// candidates, with item as the first argument.
        /// </summary>
        public int query(QRect rect, QItem<T> item, Action<QItem<T>, QItem<T>> callback)
        {
            if (!hasChild_)
            {
                return 0;
            }

            // Cells are pruned by their loose rect, because items stored here may reach up to half
            // a cell beyond the tight rect.
            if (!looseRect_.collides(rect))
            {
                return 0;
            }

            int hitCount = 0;
            QItem<T> node = head_.next_;
            while (node != null)
            {
                callback(item, node);
                ++hitCount;
                node = node.next_;
            }

            if (hasChildFlag_ == 0)
            {
                return hitCount;
            }

            for (int i = 0; i < 4; ++i)
            {
                int bit = (1 << i);
                if ((hasChildFlag_ & bit) != 0)
                {
                    // A set bit means setChildFlag was called by that child, so children_[i] is
                    // non-null here.
                    hitCount += children_[i].query(rect, item, callback);
                }
            }
            return hitCount;
        }
    }

    /// <summary>
    /// Fixed-depth loose quadtree over one rectangle; setup must run before insert, remove or
    /// query.
    /// </summary>
    public class LooseQuadTree<T> where T : class
    {
        public const int MAX_LEVEL = 9;
        private List<QCell<T>> cellArray_;
        private uint maxCell_;
        private int maxLevel_;
        private int maxLeaves_;
        private uint[] iPow_;
        private QRect rect_;

        private QRect tempRect_;

        public LooseQuadTree()
        {
            // Holds powers of four, 4^0 to 4^10, enough for MAX_LEVEL 9 plus one.
            iPow_ = new uint[11];
            iPow_[0] = 1;
            for (int i = 1; i < 11; ++i)
            {
                iPow_[i] = iPow_[i - 1] * 4;
            }
            //level
            maxCell_ = 0;
            maxLevel_ = 0;
            cellArray_ = null;
            rect_ = new QRect();
            tempRect_ = new QRect();
        }

        /// <summary>
        /// Allocates maxCell_ slots, creates the root covering the whole area, then creates and
        /// links the cells of each depth below it. Depth d occupies indices (4^d - 1) / 3 onward in
        /// a 2^d by 2^d grid.
        /// </summary>
        public void setup(int maxLeaves, int level, float left, float top, float right, float bottom)
        {
            maxLeaves_ = maxLeaves;

            var w = right - left;
            var h = bottom - top;

            rect_.init(left, top, right, bottom);
            // Cell count for depths 0 through level: level 5 gives (4^6 - 1) / 3 = 1365.
            maxCell_ = (iPow_[level + 1] - 1) / 3;
            cellArray_ = new List<QCell<T>>((int)maxCell_);
            for (int i = 0; i < maxCell_; ++i)
            {
                cellArray_.Add(null);
            }
            cellArray_[0] = new QCell<T>(0, left, top, right, bottom);

            //build tree
            int index = 0;

            // For level 5 this runs i = 0..3 and creates depths 1 to 4, grids 2 by 2 up to 16 by
            // 16.
            for (int i = 0; i < (level - 1); ++i)
            {
                var gridN = (1 << i); //N
                // First index of the child depth i + 1: 1 for i = 0 and 5 for i = 1.
                var parentBaseIndex = (int)((iPow_[i + 1] - 1) / 3);
                var gridM = (1 << (i + 1)); //M
                for (int x = 0; x < gridN; ++x)
                {
                    for (int y = 0; y < gridN; ++y)
                    {
                        for (int mx = 0; mx < 2; ++mx)
                        {
                            for (int my = 0; my < 2; ++my)
                            {
                                var childX = x * 2 + mx;
                                var childY = y * 2 + my;
                                // Row-major within the depth with childX as the row: for i = 0, mx
                                // = 1 and my = 0 gives index 1 + 1 * 2 + 0 = 3.
                                var baseIndex = parentBaseIndex + childX * gridM + childY;
                                var cell = cellArray_[baseIndex];
                                if (cell == null)
                                {
                                    var cellW = w / gridM;
                                    var cellH = h / gridM;
                                    // childY steps horizontally and childX vertically, so child
                                    // slot 1 (my = 1) is the right-hand quarter and slot 2 (mx =
                                    // 1) is the lower one.
                                    var childLeft = left + childY * cellW;
                                    var childRight = childLeft + cellW;
                                    var childTop = top + childX * cellH;
                                    var childBottom = childTop + cellH;
                                    cellArray_[baseIndex] = new QCell<T>((uint)baseIndex, childLeft, childTop, childRight, childBottom);
                                    cell = cellArray_[baseIndex];
                                }
                                // index walks the parents one by one in the same x-then-y order
                                // the grid uses, so it always names the parent at (x, y): for i =
                                // 1 the parent at x = 1, y = 0 is index 3.
                                cellArray_[index].setChild(mx * 2 + my, cell);
                            }
                        }
                        ++index;
                    }
                }
            }
        }

        public void clear()
        {
        }

        public bool insert(QItem<T> item)
        {
            // False when the item's center lies outside the whole area or the item extends past
            // the root's loose rect.
            var result = cellArray_[0].insert(item);
            return result;
        }

        public bool remove(QItem<T> item)
        {
            // An item not in a tree has a null cell and is rejected here.
            if (item.getCell() == null)
            {
                return false;
            }
            return item.getCell().remove(item);
        }

        public int query(float sx, float sy, float ex, float ey, QItem<T> item, Action<QItem<T>, QItem<T>> callback)
        {
            // The shared tempRect_ holds the query bounds for the whole walk down the tree.
            tempRect_.init(sx, sy, ex, ey);
            return cellArray_[0].query(tempRect_, item, callback);
        }
    }
}
