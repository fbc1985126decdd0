/*
 * Shared timing for result effects: play writes the catalog name and level. It then returns a
 * stream that emits the same data once, duration_ seconds later.
 */
using System;
using UnityEngine;
using UniRx;

namespace Common.LvUpUpgWindow.Effect
{
	/// <summary>
	/// 強化・進化・継承の演出の共通部：名前と Lv を出し、演出の長さだけ待ってから結果を流す
	/// </summary>
	public abstract class Base : MonoBehaviourEx
	{
		[SerializeField] private global::UI.UITextEx nameLbl_ = null;
		[SerializeField] private global::UI.UITextEx lvLbl_ = null;
		[SerializeField] private float duration_ = 2f;

		protected IObservable<T> play<T>(T data) where T : UserData.BaseWithLvData
		{
			if (nameLbl_ != null) { nameLbl_.text = Configs.getMessageStr(CatalogTableAccessor.Instance.get(data.Id).getName()); }
			if (lvLbl_ != null) { lvLbl_.text = data.LvData.Lv.ToString(); }
			// With the default of 2, the caller gets the data back two seconds after subscribing.
			return Observable.Timer(TimeSpan.FromSeconds(duration_)).Select(_ => data);
		}
	}
}
