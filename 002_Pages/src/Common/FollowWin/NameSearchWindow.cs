using System;
using Sub.UI.SimpleWindow;
using UI;
using UnityEngine;

namespace Common.FollowWin
{
	/// <summary>
	/// Asks for a player name to search; onSearch gets the entered text when search is pressed.
	/// </summary>
	public sealed class NameSearchWindow : SimpleWindow.BodyBase
	{
		[SerializeField] InputBox input_ = null;
		[SerializeField] UIButtonEx searchBtn_ = null;
		[SerializeField] UIButtonEx cancelBtn_ = null;

		public static void create(RectTransform parent, string text, Action<string> onSearch)
		{
			SimpleWindow.create(parent, "NameSearchWindow", null, FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1,
				sw => sw.close(false, null, true), false, false,
				body => ((NameSearchWindow)body).setup(text, onSearch));
		}

		void setup(string text, Action<string> onSearch)
		{
			input_.setText(text);
			// An empty name is not searched, so the button stays off until something is typed.
			searchBtn_.interactable = !string.IsNullOrEmpty(text);
			input_.onChanged = s => searchBtn_.interactable = !string.IsNullOrEmpty(s);
			cancelBtn_.onClick.AddListener(() => close(null, false));
			searchBtn_.onClick.AddListener(() =>
			{
				onSearch(input_.Text);
				close(null, false);
			});
		}
	}
}
