/*
 * Helpers for immediate-mode GUI code. ColorScope saves the three GUI colors, applies any given
 * overrides and puts the saved ones back on Dispose, for use in a using block. throughOnGUIError
 * runs an action and drops exceptions raised by GUI layout.
 */
using System.Text.RegularExpressions;
using UnityEngine;

namespace Core
{
	public static class GUIHelper
	{
		static readonly Regex guiErrorRegex_g_ = new Regex(@"GUILayout|Getting control");

		public struct ColorScope
			:System.IDisposable
		{
			Color color_;
			Color contentColor_;
			Color backgroundColor_;

			public ColorScope(Color? color = null,
							Color? contentColor = null,
							Color? backgroundColor = null)
			{
				color_ = GUI.color;
				contentColor_ = GUI.contentColor;
				backgroundColor_ = GUI.backgroundColor;
				// A null argument leaves that color as it is, though Dispose still restores it.
				if (color != null)
				{
					GUI.color = (Color)color;
				}
				if (contentColor != null)
				{
					GUI.contentColor = (Color)contentColor;
				}
				if (backgroundColor != null)
				{
					GUI.backgroundColor = (Color)backgroundColor;
				}
			}
			public void Dispose()
			{
				GUI.color = color_;
				GUI.contentColor = contentColor_;
				GUI.backgroundColor = backgroundColor_;
			}
		};

		public static ColorScope colorScope(Color? color = null,
							Color? contentColor = null,
							Color? backgroundColor = null)
		{
			return new ColorScope(color, contentColor, backgroundColor);
		}

		public static void throughOnGUIError<T>(T prm, System.Action<T> act)
		{
			try
			{
				act.Invoke(prm);
			}
			catch (System.Exception e)
			{
				var msg = e.Message;
				// The regex matches anywhere in the message; any other exception is thrown on to
				// the caller.
				if (guiErrorRegex_g_.IsMatch(msg))
				{
					return;
				}
				throw e;
			}
		}
	}
}
