/*
 * Need and have rows for a cost. reset writes both amounts and sets both icons from an item ID or
 * an icon mode. It then records whether the held amount covers the cost and colors the held label
 * to match.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using UI;
using UI.NumericText;
using Common.ResourceIcon;

namespace Pages.Frame.QuestTop.SubPages.FrontierMap.Windows.Common
{
	[Serializable]
	public class Resource
	{

		#region serialize field

		[SerializeField]
		Line need_;

		[SerializeField]
		Line have_;

		[SerializeField]
		ResColor color_;

		#endregion

		#region property

		public bool IsEnough { get; private set; }

		#endregion

		#region public

		public void reset(long res, long cost, uint itemId)
		{
			//所持数は最大値とするかどうかは不明なので純粋値
			need_.value?.setValue((double)cost);
			have_.value?.setValue((double)res);

			// Item ID 0 stands for gold.
			if (0 == itemId) {
				need_.icon?.reset(Handler.Mode.Gold);
				have_.icon?.reset(Handler.Mode.Gold);
			} else {
				need_.icon?.reset(itemId);
				have_.icon?.reset(itemId);
			}

			// Equal amounts count as enough. For example, holding 100 against a cost of 150 gives
			// false and the not-enough color.
			IsEnough = cost <= res;
			have_.label.color = (!IsEnough) ? color_.notEnough : color_.normal;
		}

		public void reset(long res, long cost, Handler.Mode iconMode)
		{
			//所持数は最大値とするかどうかは不明なので純粋値
			need_.value?.setValue((double)cost);
			have_.value?.setValue((double)res);

			need_.icon?.reset(iconMode);
			have_.icon?.reset(iconMode);

			IsEnough = cost <= res;
			// Same enough rule and coloring as the item ID overload.
			have_.label.color = (!IsEnough) ? color_.notEnough : color_.normal;
		}

		#endregion

		#region class

		[Serializable]
		class ResColor
		{
			public Color normal;
			public Color notEnough;
		}

		[Serializable]
		class Line
		{
			public Root value;
			public UITextEx label;
			public Handler icon;
		}

		#endregion

	}
}
