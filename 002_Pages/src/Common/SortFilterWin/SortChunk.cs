/*
 * Builds a sort panel with one button per sort order plus an ascending/descending pair, and writes
 * the user's choices straight into the Setting object passed to setup, which the caller still
 * holds and can read back through getCurrentSetting. setup must run first: it stores the setting,
 * creates and wires the buttons, fills the element table and sizes the list, its parent and the
 * chunk. Setting round-trips through JSON, and copy carries choices from one Setting into another.
 * resetSelection only validates an order against the table setup built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using MiniJSON;

namespace Common.SortFilterWin
{
	public sealed class SortChunk : ChunkBase
	{
		// Unity
		[SerializeField] private RectTransform listRoot_;
		[SerializeField] private SortButton btnPrefab_;
		[SerializeField] private SelectBtn[] selectBtn_;
		
		// Unity Dependency
		private const int TITLE_HEIGHT = 40;
		/// <summary>
		/// One row of sort buttons; the list holds four buttons per row.
		/// </summary>
		private const int ORDER_BTN_HEIGHT = 65;
		private const int ASCDSC_BTNS_HEIGHT = 66;
		
		// Serialize
		public enum OrderBy
		{
			Default,
			Level,
			MasterId,
			TimeGet,
			Rarity,
			Cost,
			TimeLogin,
			TimeFriend,
			Name,
			
			Hp,
			CharLAtk,
			CharSAtk,
			
			Atk,
			Def,
			Spd,
			
			ActressP,
			
			WeaponType,
			Atr2nd,
			
			Slot,
			Evol,
			Fav,
			Quality,
			TrustP,
		}

		public class Setting
		{
			public Setting(OrderBy[] orderByList, OrderBy currentOrder, bool currentIsAsc)
			{
				OrderByList = orderByList;

				// 保存先の値に更新する
				this.currentOrder = currentOrder;
				this.currentIsAsc = currentIsAsc;
			}

			public OrderBy[] OrderByList { get; private set; }
			public OrderBy currentOrder;
			public bool currentIsAsc;
			
			public override string ToString()
			{
				return string.Format( "[Setting: currentOrder={0}, currentIsAsc={1}]", currentOrder, currentIsAsc );
			}
			
			/// <summary>シリアライズ用文字列取得</summary>
			public string serialize()
			{
				// Positions matter: the order list as ints, then the current order, then the
				// ascending flag; deserialize reads them back by the same indices.
				object[] param = {
					OrderByList.Select( i => (int)i ).ToArray(),
					(int)currentOrder,
					currentIsAsc,
				};
				return Json.Serialize(param);
			}

			public static Setting deserialize(string json)
			{
				var param = Json.Deserialize(json);
				var vals = (List<object>)param;
				// Each number is unboxed as long, then narrowed to int before the enum cast.
				var orderByList = ((List<object>)(vals[0])).Select( i => (OrderBy)(int)(long)i ).ToArray();
				var currentOrder = (OrderBy)(int)(long)vals[1];
				var currentIsAsc = (bool)vals[2];

				return new Setting( orderByList, currentOrder, currentIsAsc );
			}

			public static void copy(Setting src, Setting dst)
			{
				dst.currentIsAsc = src.currentIsAsc;
				// If dst's list lacks src's order, dst falls back to Default even when Default is
				// not in its list. Example: dst list {Level, Rarity} and src order Cost gives
				// Default.
				dst.currentOrder =
					dst.OrderByList.Contains(src.currentOrder) ?
					src.currentOrder :
					OrderBy.Default;
			}
		}

		// chank param
		private Setting setting_;

		// dynamic
		private sealed class ElemInfoMap
		{
			~ElemInfoMap()
			{
				elemInfo = null;
			}
			
			public OrderBy typeOrderBy;
			public ElemInfo elemInfo;
		}
		private sealed class ElemInfo
		{
			public ElemInfo(int id, string text)
			{
				Id = id;
				Text = text;
			}
			
			~ElemInfo()
			{
				Text = null;
			}
			
			public int Id { get; private set; }
			public string Text { get; private set; }
		}
		private Dictionary<int, ElemInfoMap> elemInfoTable_;
		private List<SortButton> sortList_;



		///////////////////////////////////////
		/// Public
		///////////////////////////////////////
		public SortChunk.Setting getCurrentSetting()
		{
			return setting_;
		}
		
		private bool hasAscDesc(OrderBy order)
		{
			// 昇順降順選択なし
			return false;
		}
		
		public bool isAscFirst(OrderBy order)
		{
			// 昇順降順選択なし。仮で昇順
			return true;
		}

		public void setup(SortChunk.Setting setting, Body parent)
		{
			if (setting == null)
			{
				throw new System.SystemException();
			}
			setting_ = setting;
			base.setup(parent);

			ElemInfoMap current = null;
			sortList_ = new List<SortButton>();
			elemInfoTable_ = new Dictionary<int, ElemInfoMap>();
			int elemIdx = 0;

			foreach (var order in setting.OrderByList)
			{
				var orderByHasAscDesc = hasAscDesc(order);
				// hasAscDesc returns false for every order, so each order yields one button and
				// elemIdx matches its position in OrderByList.
				for (int i = 0; i != (orderByHasAscDesc ? 2 : 1); ++i)
				{
					var elemInfoMap = new ElemInfoMap();
					elemInfoMap.typeOrderBy = order;
					elemInfoMap.elemInfo = new ElemInfo(elemIdx, Configs.getMessageStr("SYSTEM_MSG_SORT_FLT_WIN_SORT_" + order.ToString().ToUpper()));

					var btn = Instantiate<SortButton>(btnPrefab_, listRoot_);
					btn.setup(elemInfoMap.typeOrderBy, elemInfoMap.elemInfo.Text);
					// Only the button whose order equals the saved order starts with its frame
					// shown.
					btn.SelectionFrame.setVisible(elemInfoMap.typeOrderBy == setting.currentOrder, false);
					sortList_.Add(btn);
					
					// The handler writes into setting_, the caller's own object, and shows the
					// frame on the clicked button alone.
					btn.Btn.onClick.AddListener(
						() => {
							// chank param
							setting_.currentOrder = btn.Order;

							foreach (var elem in sortList_)
							{
								elem.SelectionFrame.setVisible(elem == btn, false);
							}
						}
					);

					if (elemInfoMap.typeOrderBy == setting.currentOrder)
					{
						current = elemInfoMap;
					}
					elemInfoTable_.Add(elemIdx, elemInfoMap);
					++elemIdx;
				}
			}
			
			if (current == null)
			{
				// Thrown after all buttons are already instantiated, when the saved order is
				// missing from OrderByList.
				throw new System.ArgumentException(string.Empty + setting.currentOrder + " is not contained in elem info", "setting.CurrentOrder");
			}
			
			for (int i = 0; i != selectBtn_.Length; ++i)
			{
				var index = i;
				// Order State
				selectBtn_[index].SelectFrame.setVisible((index == 0 && setting.currentIsAsc) || (index == 1 && !setting.currentIsAsc), false);
				// Order Btn
				selectBtn_[index].Btn.onClick.AddListener(() => {
					
					// Selecting either button shows only its own frame, and setting_.currentIsAsc
					// becomes true only for index 0.
					for (int j = 0; j != selectBtn_.Length; ++j)
					{
						var subIndex = j;
						// order state
						selectBtn_[subIndex].SelectFrame.setVisible(index == subIndex, false);
					}
					
					// chank param
					setting_.currentIsAsc = index == 0;
				});
			}

			{
				// Ceiling division into rows of four: 9 orders give (9 + 3) / 4 = 3 rows, so the
				// list is 195 high.
				listRoot_.sizeDelta = new Vector2(listRoot_.sizeDelta.x, ((setting.OrderByList.Length + 3) / 4) * ORDER_BTN_HEIGHT);
				var rect = (RectTransform)listRoot_.transform.parent;
				// The parent also holds the ascending/descending row; 195 + 66 = 261.
				rect.sizeDelta = new Vector2(rect.sizeDelta.x, listRoot_.sizeDelta.y + ASCDSC_BTNS_HEIGHT);
			}
			// The chunk adds the title on top; 261 + 40 = 301.
			rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, listRoot_.sizeDelta.y + ASCDSC_BTNS_HEIGHT + TITLE_HEIGHT);
		}

		/// <summary>表示しているソート順を変更する</summary>
		public void resetSelection(OrderBy currentOrder, bool currentIsAsc)
		{
			// NOTE:
			//   ソート順表示共通で、単一選択にしてorderしかみてないのは、
			//   (昇降で見て)ソート順に表示がなくて、昇降で変更可能のほうが好み、
			//   と考えているので、ソート順表示 == 保存値 で考えています
			var hasSetting = false;
			// Only checks that the order exists; frames, setting_ and currentIsAsc are left as
			// they are.
			foreach (var elem in elemInfoTable_.Values)
			{
				if (elem.typeOrderBy == currentOrder)
				{
					hasSetting = true;
					break;
				}
			}
			if (!hasSetting)
			{
				throw new System.ArgumentException(string.Empty + currentOrder + " is not contained in elem info", "currentOrder");
			}
		}


		///////////////////////////////////////
		/// クリーン
		///////////////////////////////////////
		private void OnDestroy()
		{
			setting_ = null;

			// The null-conditional calls cover a chunk destroyed before setup ever ran.
			elemInfoTable_?.Clear();
			elemInfoTable_ = null;

			sortList_?.Clear();
			sortList_ = null;
		}
	}
}
