using System.Collections;
using UniRx;

/// <summary>
/// Loads the master tables that the game scene reads as soon as the user's data arrives, one table a
/// frame, so the loading screen keeps moving. Tables that are not listed load on first use.
/// </summary>
public class GameTableStartup
{
	static readonly System.Action[] creators_g =
	{
		Singleton<DefinesTableAccessor>.create,
		Singleton<MessageTableAccessor>.create,
		Singleton<CatalogTableAccessor>.create,
		Singleton<ActressTableAccessor>.create,
		Singleton<Chara_BaseTableAccessor>.create,
		Singleton<Weapon_BaseTableAccessor>.create,
		Singleton<Equipment_BaseTableAccessor>.create,
		Singleton<Armament_DefaultTableAccessor>.create,
		Singleton<Accessory_BaseTableAccessor>.create,
		Singleton<Costume_BaseTableAccessor>.create,
	};

	/// <summary> Ends with one value when every listed table has been loaded. </summary>
	public IObservable<Unit> setupAsync()
	{
		return Observable.FromCoroutine(setupCoroutine);
	}

	IEnumerator setupCoroutine()
	{
		foreach (var create in creators_g)
		{
			create();
			yield return null;
		}
	}
}
