/*
 * Small popup for choosing the invite list's sort type and order. create opens it with the current
 * choice, and setup moves two cursors onto the matching buttons and keeps new picks in its own
 * fields. Only the decide button passes the picks back through the callback before closing. Cancel
 * closes without calling back, so Body keeps its previous choice.
 */
namespace Pages.Frame.BattleRoom.InviteWin
{
	public class SortWindow : Sub.UI.SimpleWindow.SimpleWindow.BodyBase
	{
		[UnityEngine.SerializeField] private UnityEngine.RectTransform  typeCursor_;
		
		[UnityEngine.SerializeField] private UI.UIButtonEx  newerBtn_;
		[UnityEngine.SerializeField] private UI.UIButtonEx  onlineBtn_;
		[UnityEngine.SerializeField] private UI.UIButtonEx  lvBtn_;
		
		[UnityEngine.SerializeField] private UnityEngine.RectTransform  orderCursor_;
		
		[UnityEngine.SerializeField] private UI.UIButtonEx  ascendBtn_;
		[UnityEngine.SerializeField] private UI.UIButtonEx  descendBtn_;
		
		[UnityEngine.SerializeField] private UI.UIButtonEx  cancelBtn_;
		[UnityEngine.SerializeField] private UI.UIButtonEx  decideBtn_;
		
		/// <summary>
		/// Opens a 680 by 410 window, then runs setup on the created body with the current type,
		/// order and callback.
		/// </summary>
		public static void create(UnityEngine.RectTransform parent,Body.SortType type,Body.SortOrder order,System.Action<Body.SortType,Body.SortOrder> decideCallback)
		{
			Sub.UI.SimpleWindow.SimpleWindow
				.create(
					parent,
					"InviteSortWindow",
					new UnityEngine.Vector2(680f,410f),
					Sub.UI.SimpleWindow.FadingObject.FadeInAnim.ZoomOut1,
					Sub.UI.SimpleWindow.FadingObject.FadeOutAnim.ZoomOut1,
					(a)=>a.close(false,null,true),
					false,
					false,
					(ret)=>((SortWindow)ret).setup(type,order,decideCallback)
				);
		}
		
		/// <summary>
		/// The pending picks: they start as the values passed to create and change with each button
		/// tap.
		/// </summary>
		private Body.SortType   sortType_;
		private Body.SortOrder  sortOrder_;
		
		private void setup(Body.SortType type, Body.SortOrder order,System.Action<Body.SortType,Body.SortOrder> decideCallback)
		{
			sortType_=type;
			sortOrder_=order;
			
			switch(sortType_)
			{
				// SetParent with false keeps the cursor's local position, so it sits at the same
				// spot on whichever button it moves under.
				case Body.SortType.Newer : typeCursor_.SetParent(newerBtn_.rectTransform,false); break;
				case Body.SortType.Access: typeCursor_.SetParent(onlineBtn_.rectTransform,false); break;
				case Body.SortType.Level : typeCursor_.SetParent(lvBtn_.rectTransform,false); break;
			}
			switch(sortOrder_)
			{
				case Body.SortOrder.Ascending : orderCursor_.SetParent(ascendBtn_.rectTransform,false); break;
				case Body.SortOrder.Descending: orderCursor_.SetParent(descendBtn_.rectTransform,false); break;
			}

			newerBtn_.onClick.AddListener(()=>{
				typeCursor_.SetParent(newerBtn_.rectTransform,false);
				sortType_=Body.SortType.Newer;
			});
			onlineBtn_.onClick.AddListener(()=>{
				typeCursor_.SetParent(onlineBtn_.rectTransform,false);
				sortType_=Body.SortType.Access;
			});
			lvBtn_.onClick.AddListener(()=>{
				typeCursor_.SetParent(lvBtn_.rectTransform,false);
				sortType_=Body.SortType.Level;
			});
			ascendBtn_.onClick.AddListener(()=>{
				orderCursor_.SetParent(ascendBtn_.rectTransform,false);
				sortOrder_=Body.SortOrder.Ascending;
			});
			descendBtn_.onClick.AddListener(()=>{
				orderCursor_.SetParent(descendBtn_.rectTransform,false);
				sortOrder_=Body.SortOrder.Descending;
			});
			cancelBtn_.onClick.AddListener(()=>close(null,false));
			decideBtn_.onClick.AddListener(()=>{
				decideCallback(sortType_,sortOrder_);
				close(null,false);
			});
		}
	}
}
