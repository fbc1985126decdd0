/*
 * Keeps the draggable slots in order and allows one drag at a time. beginDrag refuses while
 * another slot moves or when DragCheckCallback says no, and otherwise stops the scroll holder.
 * endDrag swaps the dragged slot with the nearest other slot only if that home is closer than its
 * own and ExchangeCheckCallback allows. It swaps their list places and homes, then snaps the slots
 * to their homes.
 */
namespace Pages.Frame.PartyTop.PartyHolder
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	/// <summary>
	/// 部隊枠の並べ替え. ドラッグした枠を一番近い枠と入れ替え、並び順 (getObjectList) を保つ.
	/// </summary>
	[AddComponentMenu("Pages/Frame/PartyTop/PartyHolder/DragMoveManager")]
	public sealed class DragMoveManager : MonoBehaviourEx
	{
		private readonly List<DragMoveObject> objects_ = new List<DragMoveObject>();
		private ScrollHolder parentHolder_;

		/// <summary>ドラッグを始めてよいか.</summary>
		public Func<DragMoveObject, bool> DragCheckCallback { get; set; }
		/// <summary>(掴んだ枠, 落とした先の枠) を入れ替えてよいか.</summary>
		public Func<GameObject, GameObject, bool> ExchangeCheckCallback { get; set; }
		/// <summary>ドラッグを離した後.</summary>
		public Action DragEndCallback { get; set; }

		public bool IsDragging { get { return objects_.Any(x => x.IsMove); } }

		public void setup()
		{
			objects_.Clear();
		}

		public void setParentHolder(ScrollHolder holder)
		{
			parentHolder_ = holder;
		}

		public void addDagObject(DragMoveObject obj)
		{
			objects_.Add(obj);
			// attach records the current position as the home, so an object must be laid out
			// before it is added.
			obj.attach(this);
		}

		public List<T> getObjectList<T>() where T : Component
		{
			return objects_.Select(x => x.Target.GetComponent<T>()).Where(x => x != null).ToList();
		}

		public void forceDragEnd()
		{
			// Copied first, because each forced end can call endDrag, which writes into objects_.
			foreach (var i in objects_.ToArray())
			{
				i.forceDragEnd();
			}
		}

		public bool beginDrag(DragMoveObject obj)
		{
			if (IsDragging || (DragCheckCallback != null && !DragCheckCallback(obj)))
			{
				return false;
			}
			if (parentHolder_ != null)
			{
				parentHolder_.haltControl();
			}
			return true;
		}

		public void endDrag(DragMoveObject obj)
		{
			var pos = obj.Target.transform.localPosition;
			var dst = objects_.Where(x => x != obj).OrderBy(x => (x.Home - pos).sqrMagnitude).FirstOrDefault();
			// Example: dropped 40 units from another home and 60 from its own, the slot swaps; at
			// 70 from the other home it returns to its own.
			if (dst != null && (dst.Home - pos).sqrMagnitude < (obj.Home - pos).sqrMagnitude &&
				(ExchangeCheckCallback == null || ExchangeCheckCallback(obj.Target, dst.Target)))
			{
				int a = objects_.IndexOf(obj), b = objects_.IndexOf(dst);
				objects_[a] = dst;
				objects_[b] = obj;
				var home = obj.Home;
				obj.Home = dst.Home;
				dst.Home = home;
				dst.Target.transform.localPosition = dst.Home;
			}
			obj.Target.transform.localPosition = obj.Home;
			if (DragEndCallback != null)
			{
				DragEndCallback();
			}
		}
	}
}
