using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// Premise assets (premise_asset table): the effect prefabs an effect needs loaded before it. Loaded ones are
/// held until clear().
/// </summary>
public sealed class PremiseAssetProxy
{
	readonly MsgPackTable.Premise_AssetTableAccessorBase table_ = new MsgPackTable.Premise_AssetTableAccessorBase("premise_asset", false);
	readonly Dictionary<string, GameObject> effects_ = new Dictionary<string, GameObject>();

	public bool needPremiseEffect(string id)
	{
		return premiseEffects(id).Any(name => !effects_.ContainsKey(name));
	}

	/// <summary>
	/// Loads the premise effects of id not yet held; true once every one of them has loaded.
	/// </summary>
	public UniRx.IObservable<bool> loadAsyncEffect(string id)
	{
		var loads = premiseEffects(id).Where(name => !effects_.ContainsKey(name)).Distinct()
			.Select(name => SceneResources.loadAsync<GameObject>(name).Do(prefab => effects_[name] = prefab))
			.ToArray();
		if (loads.Length == 0)
		{
			return Observable.Return(true);
		}
		return Observable.WhenAll(loads).Select(prefabs => prefabs.All(p => p != null));
	}

	public void clear()
	{
		effects_.Clear();
	}

	IEnumerable<string> premiseEffects(string id)
	{
		var list = table_.getEffect(id);
		return list == null ? Enumerable.Empty<string>() : list.Where(name => !string.IsNullOrEmpty(name));
	}
}
