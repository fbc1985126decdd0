using UniRx;
using UnityEngine;

namespace TexClusterForImage
{
	public sealed partial class ManagerRoot
	{
		partial void loadTextureCore(string texName, string abName, ref IObservable<Texture2D> ret)
		{
			// The bundle is named as the images name it; its path comes from the asset path converter, as SceneResources.loadAsync(name) does.
			ret = Observable.Return(abName).SelectMany(name => Configs.AssetPathConverter.convertAssetBundlePathAsync(name, true))
				.SelectMany(path => SceneResources.loadAsync<Texture2D>(path, texName));
		}
	}
}
