using System;
using System.Collections.Generic;
using UnityEngine;

namespace BattleUI.Tutorial
{
	/// <summary>
	/// The battle tutorial's explanation windows: the script adds a set of them and waits until they are done.
	/// </summary>
	public sealed class UITutorialCtrl : MonoBehaviour
	{
		// Member order as the callers list them.
		public enum Type
		{
			ChangeTarget,
			SPSkill,
			Skill,
			ChangeUnit,
			Supporter,
		}

		private List<Type> windows_ = new List<Type>();

		public static void create( Action<UITutorialCtrl> callback )
		{
			GameObject go	= new GameObject( "UITutorialCtrl" );
			callback( go.AddComponent<UITutorialCtrl>() );
		}

		/// <summary>
		/// Shows the windows in the given order, then calls back.
		/// </summary>
		public void addWindow( Action callback, params Type[] types )
		{
			windows_.AddRange( types );
			if( null != callback ) {
				callback();
			}
		}
	}
}
