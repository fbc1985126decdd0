/*
 * Runs an asset database update and then asks the updated database for its uncached list, doing
 * the whole pass twice in a row when the component starts. The nested updater supplies the
 * internal manifest parameter, the external manifest parameter and a fixed list of three update
 * entries, all tied to EXTERNAL_REVISION. loadProcess builds a fresh AssetDataBase each pass,
 * waits for the update to finish, waits for createUncachedListAsync, then disposes the database.
 */
using System.Collections;
using System.Collections.Generic;
using IO;
using UniRx;
using UnityEngine;

/// <summary>
/// Asset bandle manifest test.
/// </summary>
public class AssetBundleManifestTest : MonoBehaviour
{
    /// <summary>
    /// Revision used for the external manifest and for every entry in the update list.
    /// </summary>
    const int EXTERNAL_REVISION = 99999;

	private class AssetDataBaseUpdater : AssetDataBaseUpdaterBase
	{
		///<inherit/>
		protected override AssetDataBase.UpdateParam getInternalParameter()
		{
			return new AssetDataBase.UpdateParam(Configs.AssetPathConverter.convertManifestPath(INTERNAL_NAME, Configs.InternalAssetVersion, true), Configs.InternalAssetVersion);
		}

		///<inherit/>
		protected override AssetDataBase.UpdateParam getExternalParameterList()
		{
			return new AssetDataBase.UpdateParam(Configs.AssetPathConverter.convertManifestPath(EXTERNAL_NAME, EXTERNAL_REVISION, false), EXTERNAL_REVISION);
		}

		/// <summary>
		/// Returns three entries that share one manifest name, built from INTERNAL_NAME with
		/// EXTERNAL_REVISION, and differ only in their bundle path.
		/// </summary>
		protected override List<AssetDataBase.UpdateParam> getUpdateParameterList()
		{
			var itemENManifestName = Configs.AssetPathConverter.convertManifestPath(INTERNAL_NAME, EXTERNAL_REVISION, true);

			var ret = new List<AssetDataBase.UpdateParam>();

			ret.Add(new AssetDataBase.UpdateParam(itemENManifestName, EXTERNAL_REVISION, "jp/assets/scene/2c7d3ac69ac722db7265209d1471b0db.unity3d"));
			ret.Add(new AssetDataBase.UpdateParam(itemENManifestName, EXTERNAL_REVISION, "jp/assets/scene/710d3024d07c7fd30c57bb187e64e9ec.unity3d"));
			ret.Add(new AssetDataBase.UpdateParam(itemENManifestName, EXTERNAL_REVISION, "jp/assets/scene/2a9656259dfcc65c0cbe41fe2c076530.unity3d"));

			return ret;
		}
	}

	private IEnumerator loadProcess()
	{
		IO.AssetDataBase assetDataBase = new IO.AssetDataBase();
		// A new updater per pass, so no updater state carries over into the second run.
		var              updater       = new AssetDataBaseUpdater();// imp.

		// 更新
		yield return updater.update(assetDataBase)
			.Do(r => { })// r : 0.0f ~ 1.0f
			.StartAsCoroutine();

		// パスリストを作る addms test 実施タイミングはResource.loadの前後が良い.

		Dictionary<AssetDataBase.ParameterType, List<KeyValuePair<string, AssetBundleManifestAccessor.Param>>> myList = null;

		// Runs only after the update coroutine above has finished, so the list is built from the
		// updated database; the result lands in myList through the callback.
		yield return assetDataBase
			.createUncachedListAsync(null, 0, false)
			.StartAsCoroutine(i => myList = i); // : Dictionary<AssetDataBase.ParameterType, List<KeyValuePair<string, AssetBundleManifestAccessor.Param>>>

		// Disposed only after both awaited steps are done, so neither step runs against a disposed
		// database.
		assetDataBase.Dispose();
		yield break;
	}

	IEnumerator Start()
	{
		{
			var ie = loadProcess();
			// Forwards every value the nested coroutine yields, so Unity waits on its inner waits;
			// the second block starts only once this one is exhausted.
			while(ie.MoveNext()) {yield return ie.Current;}
		}
		{
			var ie = loadProcess();
			while(ie.MoveNext()) {yield return ie.Current;}
		}
	}
}
