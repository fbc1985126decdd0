/*
 * Toggles an armament's favourite flag on the server and updates the mark once the call returns.
 * setTgt picks the armament, and each setup call adds another click listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Common.UI
{
	/// <summary>
	/// 武装のお気に入りボタン：押すとサーバに切り替えを送り、通ったら武装の印を替えて onChanged
	/// </summary>
	[AddComponentMenu("Common/UI/FavBtn")]
	public sealed class FavBtn : MonoBehaviourEx
	{
		[SerializeField] private global::UI.UIButtonEx btn_ = null;
		[SerializeField] private GameObject favMark_ = null;

		private UserData.Arma tgt_ = null;

		public void setup(Action onChanged)
		{
			btn_.onClick.AddListener(() =>
			{
				if (tgt_ == null) { return; }
				// Kept locally so the reply updates the armament that was tapped, even if setTgt
				// changes the target in the meantime.
				var arma = tgt_;
				bool next = !arma.IsFav;
				var param = new Dictionary<string, object>
				{
					{ arma is UserData.Wep ? "weapon_number" : "equipment_number", arma.UniqueId },
					{ "is_favorite", next },
				};
				WebApi.Caller.api_armament_set_favorite(param).Subscribe(_ =>
				{
					// The local flag changes only after the server call succeeds; refresh then
					// shows the current target's state.
					arma.setFav(next);
					refresh();
					if (onChanged != null) { onChanged(); }
				});
			});
		}

		/// <summary>null で押せなくする</summary>
		public void setTgt(UserData.Arma arma)
		{
			tgt_ = arma;
			btn_.interactable = arma != null;
			refresh();
		}

		private void refresh()
		{
			if (favMark_ != null) { favMark_.SetActive(tgt_ != null && tgt_.IsFav); }
		}
	}
}
